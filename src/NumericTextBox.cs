using System.Globalization;
using System.Windows.Forms;

namespace Automation_Launcher
{
    /// <summary>
    /// A TextBox that filters typed characters in OnKeyPress and reads its text as an int or a
    /// decimal.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        bool allowSpace = false;

        // Restricts the entry of characters to digits, the decimal and group separators,
        // the negative sign, editing keystrokes (backspace) and optionally spaces.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The KeyPress event is raised first, so a handler that sets Handled keeps that
            // rejection, because this method only ever sets Handled to true.
            base.OnKeyPress(e);

            // The separators are read from the current culture on every keystroke, so a culture
            // change takes effect at the next key.
            NumberFormatInfo numberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator = numberFormatInfo.NumberGroupSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            if (char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator) || keyInput.Equals(negativeSign))
            {
                // Separators and the negative sign are OK
            }
            else if (e.KeyChar == '\b')
            {
                // Backspace key is OK
            }
            else if (allowSpace && e.KeyChar == ' ')
            {
            }
            else
            {
                // Consume this invalid key
                e.Handled = true;
            }
        }
        public int IntValue
        {
            get
            {
                // An empty box reads as 0; the group and decimal separators that OnKeyPress lets in are parsed.
                return Text.Length == 0 ? 0 : int.Parse(Text, NumberStyles.Number);
            }
        }

        public decimal DecimalValue
        {
            get
            {
                // An empty box reads as 0. decimal.Parse uses the current culture and
                // NumberStyles.Number, so under en-US "1,234.5" gives 1234.5. Only single keys are
                // filtered, not their order, so text such as "1-2" reaches Parse and throws
                // FormatException.
                return Text.Length == 0 ? 0 : decimal.Parse(Text);
            }
        }

        public bool AllowSpace
        {
            set { allowSpace = value; }
            get { return allowSpace; }
        }
    }
}
