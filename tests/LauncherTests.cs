/*
 * Tests the launcher window, the Options dialog, Strings, NumericTextBox and Xtea against the real
 * DisplaySettings.xml in the user's folder. The constructor moves any existing file aside and sets
 * the en-GB culture; Dispose deletes whatever a test wrote and restores the saved bytes and the
 * culture. Parallel runs are turned off because every test shares that file and the thread
 * culture. Private controls and click handlers are reached by reflection through Field and Click.
 * CloseMessageBoxes dismisses message boxes that would otherwise block a test. One test re-runs
 * this assembly as a program on a virtual 1024x768 display, where Main opens the dialog and prints
 * what it saw.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Automation_Launcher.Tests
{
    // The tests share the user's DisplaySettings.xml: each starts without one and puts back what was there.
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the path is known before the file
        /// is moved aside.
        /// </summary>
        private readonly string m_SettingsPath = Optionsform.GetFilePath();
        /// <summary>
        /// Stays null when no settings file existed, so Dispose only deletes.
        /// </summary>
        private readonly byte[] m_UsersSettings;
        /// <summary>
        /// Captured before the constructor switches the culture to en-GB.
        /// </summary>
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;

        public LauncherTests()
        {
            if (File.Exists(m_SettingsPath))
            {
                m_UsersSettings = File.ReadAllBytes(m_SettingsPath);
                // Every test starts without a settings file, so the dialog comes up with its
                // defaults.
                File.Delete(m_SettingsPath);
            }
            SetCulture("en-GB");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = m_Culture;
            // File.Delete does not throw when the file is absent, so this is safe after tests that
            // wrote nothing.
            File.Delete(m_SettingsPath);
            if (m_UsersSettings != null)
            {
                File.WriteAllBytes(m_SettingsPath, m_UsersSettings);
            }
        }

        private static void SetCulture(string name)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
        }

        private static T Field<T>(object form, string name)
        {
            // Looks up private instance fields on the runtime type; a misspelt name yields a null
            // FieldInfo, and the test then fails with a NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(object form, string handler)
        {
            // Calls the handler directly with a null sender, just as a click would, without
            // needing the button to be visible.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void StartLabelsTheWindowInTheSystemLanguageElseEnglish()
        {
            // fr-FR and de-AT must find the French and German tables; ja-JP has no table and has
            // to fall back to English.
            SetCulture("fr-FR");
            using (var window = new AutomationLauncherWindow())
            {
                Assert.Equal("Lanceur", window.Text);
            }
            SetCulture("de-AT");
            using (var window = new AutomationLauncherWindow())
            {
                Assert.Equal("Startprogramm", window.Text);
            }
            SetCulture("ja-JP");
            using (var window = new AutomationLauncherWindow())
            {
                Assert.Equal("Launcher", window.Text);
            }
        }

        [Fact]
        public void CorruptSettingsAreIgnored()
        {
            // Truncated XML: the window must still come up in English, and LoadSettings must
            // report failure rather than throw.
            File.WriteAllText(m_SettingsPath, "<DisplaySettings><Language>de_DE</Lang");
            using (var window = new AutomationLauncherWindow())
            using (Optionsform options = window.CreateOptionsDialog())
            {
                Assert.Equal("Launcher", window.Text);
                Assert.False(options.LoadSettings());
            }
        }

        [Fact]
        public void OptionsListLanguagesAndResolutionsAndMatchTheSize()
        {
            using (var window = new AutomationLauncherWindow())
            using (Optionsform options = window.CreateOptionsDialog())
            {
                ListViewItem[] languages = Field<ListView>(options, "lvLanguage").Items.Cast<ListViewItem>().ToArray();
                // Sorted with ordinal comparison, so the dialog's own order does not matter; each
                // item's ImageKey must name an image in ilFlags.
                Assert.Equal(new[] { "Deutsch", "English", "Español", "Français", "Polski" }, languages.Select(item => item.Text).OrderBy(text => text, StringComparer.Ordinal));
                Assert.All(languages, item => Assert.True(Field<ImageList>(options, "ilFlags").Images.ContainsKey(item.ImageKey)));
                Assert.Equal(new[] { "English" }, languages.Where(item => item.Selected).Select(item => item.Text));

                var resolutions = Field<ListBox>(options, "lbResolutions");
                string[] sizes = resolutions.Items.Cast<string>().ToArray();
                // The adapter reports each size at several refresh rates and formats, yet every
                // size may appear only once.
                Assert.Equal(sizes.Distinct(), sizes);
                Assert.Contains("1280 x 720", sizes);
                Assert.DoesNotContain("1024 x 768", sizes);
                Size screen = Screen.PrimaryScreen.Bounds.Size;
                // The primary screen's size is preselected.
                Assert.Equal(screen.Width + " x " + screen.Height, resolutions.SelectedItem);

                var width = Field<NumericTextBox>(options, "tbWidth");
                var height = Field<NumericTextBox>(options, "tbHeight");
                // Choosing an entry fills both boxes. Typing a size that matches an entry selects
                // it, and typing one that matches none clears the selection to -1.
                resolutions.SelectedItem = "1280 x 720";
                Assert.Equal("1280 x 720", width.Text + " x " + height.Text);
                width.Text = "1366";
                height.Text = "768";
                Assert.Equal("1366 x 768", resolutions.SelectedItem);
                height.Text = "700";
                Assert.Equal(-1, resolutions.SelectedIndex);
            }
        }

        [Fact]
        public void ApplyAndOkSaveTheSettingsAndCancelDoesNot()
        {
            using (var window = new AutomationLauncherWindow())
            {
                using (Optionsform options = window.CreateOptionsDialog())
                {
                    // Shown so that Visible can be checked; Cancel must hide the dialog without
                    // writing a file.
                    options.Show();
                    Click(options, "btCancel_Click");
                    Assert.False(options.Visible);
                    Assert.False(File.Exists(m_SettingsPath));
                }
                using (Optionsform options = window.CreateOptionsDialog())
                {
                    options.Show();
                    Field<ListView>(options, "lvLanguage").SelectedItems.Clear();
                    // With no language selected, OK shows one message box with an empty caption,
                    // leaves the dialog open and writes nothing.
                    Assert.Equal("", CloseMessageBoxes(() => Click(options, "btOk_Click")));
                    Assert.True(options.Visible);
                    Assert.False(File.Exists(m_SettingsPath));
                }
                using (Optionsform options = window.CreateOptionsDialog())
                {
                    options.Show();
                    // Empty size boxes are saved as 1280 by 720; the expected string also fixes
                    // the order of the saved elements.
                    Field<NumericTextBox>(options, "tbWidth").Text = "";
                    Field<NumericTextBox>(options, "tbHeight").Text = "";
                    Field<ListBox>(options, "lbWindowType").SelectedIndex = 2;
                    Field<CheckBox>(options, "cbSSAO").Checked = false;
                    Field<HScrollBar>(options, "sbViewport").Value = 2;
                    CloseMessageBoxes(() => Click(options, "btApply_Click"));
                    var saved = new XmlDocument();
                    saved.Load(m_SettingsPath);
                    Assert.Equal(
                        "Width=1280 Height=720 WindowType=2 SSAO=false FXAA=true MULTIPLAYERENGINEGFX=true ViewportRes=2 Language=en_UK",
                        string.Join(" ", saved.DocumentElement.ChildNodes.Cast<XmlNode>().Select(node => node.Name + "=" + node.InnerText)));
                }
                // Deleted so that the last case shows that OK on its own writes the file.
                File.Delete(m_SettingsPath);
                using (Optionsform options = window.CreateOptionsDialog())
                {
                    options.Show();
                    // Not wrapped in CloseMessageBoxes: with default values OK must save and close
                    // without showing any message box.
                    Click(options, "btOk_Click");
                    Assert.False(options.Visible);
                    Assert.True(File.Exists(m_SettingsPath));
                }
            }
        }

        [Fact]
        public void SavedLanguageRelabelsTheWindowsAndComesBackAtTheNextStart()
        {
            using (var window = new AutomationLauncherWindow())
            using (Optionsform options = window.CreateOptionsDialog())
            {
                options.Show();
                foreach (ListViewItem item in Field<ListView>(options, "lvLanguage").Items)
                {
                    // Setting Selected on every item leaves Deutsch as the only selection.
                    item.Selected = item.Text == "Deutsch";
                }
                Field<NumericTextBox>(options, "tbWidth").Text = "1600";
                Field<NumericTextBox>(options, "tbHeight").Text = "900";
                Field<ListBox>(options, "lbWindowType").SelectedIndex = 1;
                Field<CheckBox>(options, "cbSSAO").Checked = false;
                Field<CheckBox>(options, "cbFXAA").Checked = false;
                Field<HScrollBar>(options, "sbViewport").Value = 0;
                Click(options, "btApply_Click");
                // Apply relabels both the dialog and the launcher window it refers back to.
                Assert.Equal("Optionen", options.Text);
                Assert.Equal("Startprogramm", window.Text);
            }
            // A fresh window and dialog must read the saved file back: the language and every
            // display value.
            using (var window = new AutomationLauncherWindow())
            using (Optionsform options = window.CreateOptionsDialog())
            {
                Assert.Equal("Startprogramm", window.Text);
                Assert.Equal("Optionen", options.Text);
                Assert.Equal("1600 x 900", Field<NumericTextBox>(options, "tbWidth").Text + " x " + Field<NumericTextBox>(options, "tbHeight").Text);
                Assert.Equal(1, Field<ListBox>(options, "lbWindowType").SelectedIndex);
                Assert.False(Field<CheckBox>(options, "cbSSAO").Checked);
                Assert.False(Field<CheckBox>(options, "cbFXAA").Checked);
                Assert.Equal(0, Field<HScrollBar>(options, "sbViewport").Value);
            }
        }

        [Fact]
        public void WithoutAResolutionOf1280x720TheDialogWarnsAndOffersItWindowed()
        {
            // xvfb-run -a picks a free display number, and -s passes the server a single 1024x768,
            // 24-bit screen; mono runs this test assembly as a program, entering Main.
            var start = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1024x768x24\" mono \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Automation_Launcher.Tests.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process child = Process.Start(start))
            {
                // The wait is 120000 ms, two minutes; if the child is still running after that,
                // the test fails.
                Assert.True(child.WaitForExit(120000), "the dialog did not come up on a 1024x768 screen");
                // Expected output: HasAnyValidResolutions is False, the warning's caption, a list
                // holding only 1280 x 720, and window type index 0.
                Assert.Equal("False|No suitable resolution|1280 x 720|0", child.StandardOutput.ReadToEnd().Trim());
            }
        }

        // The child process of the test above: it opens the dialog and closes the warning that it shows.
        private static void Main()
        {
            // The child process does not inherit the test's thread culture, so it sets en-GB
            // itself to get the English caption.
            SetCulture("en-GB");
            using (var window = new AutomationLauncherWindow())
            {
                Optionsform options = null;
                // Creating the dialog shows the warning, so creation runs inside
                // CloseMessageBoxes; the lambda assigns options for use afterwards.
                string warning = CloseMessageBoxes(() => options = window.CreateOptionsDialog());
                Console.WriteLine(string.Join("|", Optionsform.HasAnyValidResolutions(), warning,
                    string.Join(",", Field<ListBox>(options, "lbResolutions").Items.Cast<string>()),
                    Field<ListBox>(options, "lbWindowType").SelectedIndex));
                // Disposed by hand because it was created inside the lambda, outside a using
                // block.
                options.Dispose();
            }
        }

        // Runs an action, closing each message box that it shows; gives the last one's caption, or null.
        private static string CloseMessageBoxes(Action action)
        {
            string caption = null;
            // A Windows Forms Timer ticks through the message loop; a modal message box runs its
            // own loop, so Tick still fires while action is blocked in it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Copied with ToArray because closing a form changes OpenForms during the
                    // loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // Any other open form is taken to be a message box; when several are
                        // closed, caption keeps the text of the last one.
                        if (!(form is AutomationLauncherWindow) && !(form is Optionsform))
                        {
                            caption = form.Text;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                // When action returns, disposing the timer stops it.
                action();
            }
            return caption;
        }

        [Fact]
        public void VerifyReportsMissingAndChangedFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            File.WriteAllText(Path.Combine(folder, "game.exe"), "abc");
            File.WriteAllText(Path.Combine(folder, "data", "cars.pak"), "abc");
            string manifest = Path.Combine(folder, "manifest.md5");
            // The first line uses two spaces and a lowercase digest; the second uses an uppercase
            // digest, the '*' marker and a subfolder. Both files hold the same text, so both lines
            // carry the same digest.
            File.WriteAllText(manifest, "900150983cd24fb0d6963f7d28e17f72  game.exe\n900150983CD24FB0D6963F7D28E17F72 *data/cars.pak\n");
            using (var window = new AutomationLauncherWindow())
            {
                Assert.Equal("All 2 installed files are intact.", window.VerifyFiles(manifest));
                // The content is changed but keeps its length, so only the hash can detect the
                // change; the other file is removed.
                File.WriteAllText(Path.Combine(folder, "game.exe"), "abd");
                File.Delete(Path.Combine(folder, "data", "cars.pak"));
                Assert.Equal("2 of 2 installed files are missing or changed:\nChanged: game.exe\nMissing: data/cars.pak", window.VerifyFiles(manifest));
                File.Delete(manifest);
                Assert.Equal("No list of installed files was found at " + manifest + ".", window.VerifyFiles(manifest));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StringsFillTokensAndMarkMissingKeys()
        {
            var strings = new Strings();
            Assert.Equal("Verify/Repair", strings.Get("Button_Verify"));
            Assert.Equal("Missing: a.pak", strings.Get("Launcher_Label_Missing", "a.pak"));
            Assert.Equal("1 of 3 installed files are missing or changed:", strings.Get("Launcher_Msg_VerifyFailed", "1", "3"));
            // A missing key comes back as its name with a "_missing_" prefix, whatever arguments
            // are passed; under pl-PL the prefix is "_brak_".
            Assert.Equal("_missing_No_Key", strings.Get("No_Key"));
            Assert.Equal("_missing_No_Key", strings.Get("No_Key", "a"));
            Assert.Equal("_missing_No_Key", strings.Get("No_Key", "a", "b"));
            SetCulture("pl-PL");
            Assert.Equal("_brak_No_Key", new Strings().Get("No_Key"));
        }

        [Fact]
        public void GraphicsChecksAnswerFromTheAdapterAndTheSettingsFile()
        {
            Assert.True(Optionsform.IsPixelShader3());
            Assert.True(Optionsform.HasAnyValidResolutions());
            // UserFileExists is false with no file and false for a root other than
            // DisplaySettings; an empty DisplaySettings root is enough to make it true.
            Assert.False(Optionsform.UserFileExists());
            File.WriteAllText(m_SettingsPath, "<a/>");
            Assert.False(Optionsform.UserFileExists());
            File.WriteAllText(m_SettingsPath, "<DisplaySettings/>");
            Assert.True(Optionsform.UserFileExists());
        }

        [Fact]
        public void NumericTextBoxRefusesAllButNumberKeys()
        {
            var box = new NumericTextBox();
            MethodInfo onKeyPress = typeof(NumericTextBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<char, bool> refused = key =>
            {
                var e = new KeyPressEventArgs(key);
                onKeyPress.Invoke(box, new object[] { e });
                return e.Handled;
            };
            // Digits, '.', ',', '-' and backspace pass; space, letters and '+' are refused until
            // AllowSpace is set.
            Assert.Equal(" a+", string.Concat("07.,-\b a+".Where(refused)));
            box.AllowSpace = true;
            Assert.Equal("a", string.Concat("7 a".Where(refused)));
            // With the en-GB culture, the ',' is read as a group separator, giving 1280; empty
            // text reads as 0.
            box.Text = "1,280.0";
            Assert.Equal(1280, box.IntValue);
            box.Text = "";
            Assert.Equal(0, box.IntValue);
            Assert.Equal(0m, box.DecimalValue);
        }

        [Fact]
        public void XteaEncryptsDecryptsAndHashes()
        {
            byte[] block = new byte[8];
            int length = 8;
            Assert.True(Xtea.Encrypt(ref block, ref length, 0, new uint[4]));
            Assert.Equal("d8d4e9ded91e13f7", string.Concat(block.Select(b => b.ToString("x2"))));

            uint[] key = { 1, 2, 3, 4 };
            byte[] buffer = { 5, 0, (byte)'h', (byte)'e', (byte)'l', (byte)'l', (byte)'o', 0 };
            // Seven bytes are padded up to the eight-byte block, and Decrypt restores the length
            // to 7, with "hello" back at offset 2.
            length = 7;
            Assert.True(Xtea.Encrypt(ref buffer, ref length, 0, key));
            Assert.Equal(8, length);
            Assert.True(Xtea.Decrypt(ref buffer, ref length, 0, key));
            Assert.Equal(7, length);
            Assert.Equal("hello", Encoding.ASCII.GetString(buffer, 2, 5));
            // Decrypting the plaintext again fails, and a null key makes Encrypt fail.
            Assert.False(Xtea.Decrypt(ref buffer, ref length, 0, key));
            Assert.False(Xtea.Encrypt(ref buffer, ref length, 0, null));
            // A seven-byte array is too short for one block, so Encrypt replaces it with an
            // eight-byte one.
            byte[] unpadded = new byte[7];
            length = 7;
            Assert.True(Xtea.Encrypt(ref unpadded, ref length, 0, key));
            Assert.Equal(8, unpadded.Length);

            byte[] stored = Xtea.CryptString("password1", key);
            Assert.Equal("password1", Xtea.DecryptString(stored, key));
            // Decrypting the same array twice gives the same text; the overload without a key also
            // round-trips.
            Assert.Equal("password1", Xtea.DecryptString(stored, key));
            Assert.Equal("password1", Xtea.DecryptString(Xtea.CryptString("password1")));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Xtea.GetMD5HashFromFile(file));
            using (FileStream stream = File.Create(file))
            {
                // The length 2,147,483,648 is one more than int.MaxValue, so the file must be
                // hashed past the range of an int.
                stream.SetLength(int.MaxValue + 1L);
            }
            Assert.Equal("a981130cf2b7e09f4686dc273cf7187e", Xtea.GetMD5HashFromFile(file));
            File.Delete(file);
        }
    }
}
