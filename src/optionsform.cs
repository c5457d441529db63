/*
 * Options dialog for display and language settings. PopulateResolutions fills the list from the
 * first Direct3D adapter's X8R8G8B8 modes of at least 1280x720. It keeps m_Resolutions in the same
 * order as the list, so a row index picks its size. The width and height boxes and the list keep
 * each other in step through their change handlers. LoadSettings and SaveSettings read and write
 * DisplaySettings.xml in the user path, and saving also switches the locale and relabels this form
 * and the main window. Before the populate, load and save methods run, m_Strings must be set and
 * ResetText must have run so the window-type list holds its three rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.DirectX.Direct3D;

namespace Automation_Launcher
{
    public class Optionsform : Form
    {
        /// <summary>
        /// Holds only width and height, so modes that differ only in format or refresh rate compare
        /// equal through Equals, which List.Contains uses via IEquatable.
        /// </summary>
        private class SResolution : IEquatable<SResolution>
        {
            public int Width;
            public int Height;

            public SResolution(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public SResolution(DisplayMode mode)
            {
                Width = mode.Width;
                Height = mode.Height;
            }

            public bool Equals(SResolution other)
            {
                return other.Width == Width && other.Height == Height;
            }
        }

        /// <summary>
        /// Sorted set on a SortedDictionary whose values are all true; adding an item already
        /// present throws ArgumentException, as the dictionary's Add does.
        /// </summary>
        private class Set<T> : SortedDictionary<T, bool>
        {
            public void Add(T item)
            {
                Add(item, true);
            }
        }

        /// <summary>
        /// Rebuilt by each PopulateResolutions call; entry i matches row i of lbResolutions.
        /// </summary>
        private List<SResolution> m_Resolutions;
        /// <summary>
        /// Assigned from outside; every label, message and the language list come through it.
        /// </summary>
        public Strings m_Strings;
        public AutomationLauncherWindow m_AutomationLauncherWindow;
        private IContainer components;
        private ListBox lbResolutions;
        private NumericTextBox tbWidth;
        private NumericTextBox tbHeight;
        private Label lblMulti;
        private GroupBox gbGraphics;
        private Label lblViewport;
        private HScrollBar sbViewport;
        private Label lblResolution;
        private CheckBox cbSSAO;
        private ListView lvLanguage;
        private ImageList ilFlags;
        private Button btOk;
        private Button btApply;
        private Button btCancel;
        private CheckBox cbFXAA;
        private ListBox lbWindowType;
        private Button btVerify;

        public Optionsform()
        {
            InitializeComponent();
        }

        private void Optionsform_Load(object sender, EventArgs e)
        {
        }

        
        public void PopulateLanguage()
        {
            m_Strings.PopulateUI(lvLanguage);
        }

        /// <summary>
        /// Checks the hardware device caps of adapter 0; any exception counts as false.
        /// </summary>
        public static bool IsPixelShader3()
        {
            try
            {
                var caps = Manager.GetDeviceCaps(0, DeviceType.Hardware);
                if (caps.PixelShaderVersion.Major >= 3)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }


        //the graphics resolution dialog needs to know if there is anything it can actually show.
        public static bool HasAnyValidResolutions()
        {
            // Uses the same filter as PopulateResolutions, so true means that list gets at least
            // one real mode instead of the fallback.
            AdapterInformation adapter;
            try
            {
                adapter = Manager.Adapters[0];
                foreach (DisplayMode mode in adapter.SupportedDisplayModes)
                {
                    if (mode.Format == Format.X8R8G8B8
                        && mode.Height >= 720
                        && mode.Width >= 1280)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public void PopulateResolutions()
        {
            m_Resolutions = new List<SResolution>();
            lbResolutions.Items.Clear();
            try
            {
                AdapterInformation adapter = Manager.Adapters[0];
                foreach (DisplayMode mode in adapter.SupportedDisplayModes)
                {
                    // The Contains check merges modes by size, so two 1920x1080 modes at different
                    // refresh rates give one row.
                    if (mode.Format == Format.X8R8G8B8
                        && mode.Height >= 720
                        && mode.Width >= 1280
                        && !m_Resolutions.Contains(new SResolution(mode)))
                    {
                        m_Resolutions.Add(new SResolution(mode));
                    }
                }
                // With no usable mode, 1280x720 is added and window type index 0, the windowed
                // entry in ResetText's order, is chosen; this needs lbWindowType already filled,
                // or the assignment throws and the catch below shows it.
                if (m_Resolutions.Count == 0)
                {
                    //this is an error. give the user a warning to cover whatever happens later.
                    MessageBox.Show(this,
                                    m_Strings.Get("Launcher_WarningText_NoResMinSettings"),
                                    m_Strings.Get("Launcher_WarningHeading_NoResMinSettings"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);

                    //since there's no monitor mode that is decent, just create the minimum as a windowed resolution.
                    m_Resolutions.Add(new SResolution(1280, 720));
                    //disable full-screen mode
                    lbWindowType.SelectedIndex = 0;
                }
                // Rows are added in list order, so row i is m_Resolutions[i], which
                // lbResolutions_SelectedIndexChanged relies on.
                foreach (SResolution resolution in m_Resolutions)
                {
                    lbResolutions.Items.Add(string.Format("{0} x {1}", resolution.Width, resolution.Height));
                    // Selecting the row of the current desktop size raises SelectedIndexChanged,
                    // which copies that size into the text boxes; if no row matches, nothing is
                    // selected.
                    if (resolution.Width == adapter.CurrentDisplayMode.Width)
                    {
                        if (resolution.Height == adapter.CurrentDisplayMode.Height)
                        {
                            lbResolutions.SetSelected(lbResolutions.Items.Count - 1, true);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public static string GetFilePath()
        {
            // The file name is appended directly, with no separator added here.
            return AutomationLauncherWindow.GetUserPath() + "DisplaySettings.xml";
        }

        /// <summary>
        /// Determines if a named user file exists and has any data in it.
        /// This function is static so that we can use it from a place where there is no
        /// OptionsForm object.
        /// </summary>
        /// <returns>True if the file exists and has some bytes in it</returns>
        public static bool UserFileExists()
        {
            string filePath = GetFilePath();
            var fi = new FileInfo(filePath);
            // A file of 4 bytes or fewer counts as absent.
            return (fi.Exists && (fi.Length > 4));
        }

        public bool LoadSettings()
        {
            string filePath = GetFilePath();
            // Windowed is the default and stays when the file has no WindowType or another value;
            // this throws outside the try if ResetText has not filled the list.
            lbWindowType.SelectedIndex = 0;

            if (UserFileExists())
            {
                var objXmlTextReader = new XmlTextReader(filePath);
                // A null resolver stops the reader from loading any external resource the file
                // refers to.
                objXmlTextReader.XmlResolver = null;
                try
                {
                    // loadNode holds the name of the latest start element, and the next text node
                    // is applied to it.
                    string loadNode = "";
                    while (objXmlTextReader.Read())
                    {
                        switch (objXmlTextReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                loadNode = objXmlTextReader.Name;
                                break;
                            case XmlNodeType.Text:
                                // Elements not listed here, such as Language and
                                // MULTIPLAYERENGINEGFX, are skipped, so the language is not
                                // restored by this method.
                                switch (loadNode)
                                {
                                    case "Width":
                                        // Setting the text raises TextChanged, so the list
                                        // selection follows the loaded size once m_Resolutions is
                                        // filled.
                                        tbWidth.Text = objXmlTextReader.Value;
                                        break;
                                    case "Height":
                                        tbHeight.Text = objXmlTextReader.Value;
                                        break;
                                    case "WindowType":
                                        {
                                            if (objXmlTextReader.Value == "0")
                                            {
                                                lbWindowType.SelectedIndex = 0;
                                            }
                                            else if (objXmlTextReader.Value == "1")
                                            {
                                                lbWindowType.SelectedIndex = 1;
                                            }
                                            else if (objXmlTextReader.Value == "2")
                                            {
                                                lbWindowType.SelectedIndex = 2;
                                            }
                                        }
                                        break;
                                    case "SSAO":
                                        // Matches the lowercase "true" that
                                        // XmlWriter.WriteValue(bool) writes; any other text
                                        // unchecks the box.
                                        cbSSAO.Checked = objXmlTextReader.Value == "true";
                                        break;
                                    case "FXAA":
                                        cbFXAA.Checked = objXmlTextReader.Value == "true";
                                        break;
                                    case "ViewportRes":
                                        // A non-number or a value outside the scroll bar's 0 to 2
                                        // throws into the catch, which returns false; settings
                                        // applied from earlier nodes stay.
                                        sbViewport.Value = int.Parse(objXmlTextReader.Value);
                                        break;
                                }
                                break;
                            case XmlNodeType.Attribute:
                                break;
                            case XmlNodeType.EndElement:
                                break;
                        }
                    }
                    objXmlTextReader.Close();
                    objXmlTextReader = null;
                }
                catch
                {
                    objXmlTextReader.Close();
                    objXmlTextReader = null;
                    return false;
                }
            }
            else
            {
                // No file returns false, and the controls keep their defaults.
                return false;
            }

            return true;
        }

        private bool SaveSettings()
        {
            // The selected item's Tag holds the Strings.Locale, so a selection is required.
            if (lvLanguage.SelectedItems.Count == 0)
            {
                MessageBox.Show(m_Strings.Get("Launcher_Label_SelectLanguage"));
                return false;
            }
            // The locale changes first, so both forms are relabelled and every message below
            // appears in the new language.
            m_Strings.ChangeLocale((Strings.Locale) lvLanguage.SelectedItems[0].Tag);
            ResetText();
            m_AutomationLauncherWindow.ResetText();

            // 2 is the scroll bar's Maximum, the highest quality setting.
            if (sbViewport.Value == 2)
            {
                MessageBox.Show(
                    m_Strings.Get("Launcher_Msg_HighQuality"),
                    m_Strings.Get("Launcher_Heading_Caution"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            string filePath = GetFilePath();
            try
            {
                // A failed delete is reported, but writing is still attempted.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not remove DisplaySettings.xml before replacing it. Please report the following error to support@studio.example\n" + ex);
            }
            try
            {
                var xmlWriter = new XmlTextWriter(filePath, Encoding.UTF8);
                // Indented output with zero indentation puts each element on its own line with no
                // leading characters.
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 0;
                xmlWriter.IndentChar = '\n';
                xmlWriter.WriteStartElement("DisplaySettings");

                xmlWriter.WriteStartElement("Width");
                // Empty boxes are saved as 1280 and 720, and the controls are set to match.
                if(tbWidth.Text == "")
                    tbWidth.Text = "1280";
                xmlWriter.WriteValue(tbWidth.Text);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Height");
                if (tbHeight.Text == "")
                    tbHeight.Text = "720";
                xmlWriter.WriteValue(tbHeight.Text);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("WindowType");
                // No selection is saved as 0, the windowed entry.
                if(lbWindowType.SelectedIndex == -1)
                    lbWindowType.SelectedIndex = 0;
                xmlWriter.WriteValue(lbWindowType.SelectedIndex);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("SSAO");
                xmlWriter.WriteValue(cbSSAO.Checked);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("FXAA");
                xmlWriter.WriteValue(cbFXAA.Checked);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("MULTIPLAYERENGINEGFX");
                // Always written as true; LoadSettings does not read it back.
                xmlWriter.WriteValue(true);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("ViewportRes");
                xmlWriter.WriteValue(sbViewport.Value);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Language");
                xmlWriter.WriteValue(((Strings.Locale) lvLanguage.SelectedItems[0].Tag).NameFromResource);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.Flush();
                xmlWriter.Close();
                xmlWriter = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(m_Strings.Get("Launcher_Error_CantSaveSettings") + "\n\n" + ex.ToString(), m_Strings.Get("Launcher_Heading_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning false keeps the dialog open when called from btOk_Click.
                return false;
            }
            return true;
        }

        /// <summary>
        /// new hides Control.ResetText, so only calls made through an Optionsform reference reach
        /// this; SaveSettings calls it after a locale change.
        /// </summary>
        public new void ResetText()
        {
            Text = m_Strings.Get("Heading_Options");
            gbGraphics.Text = m_Strings.Get("Heading_Graphics");
            lblResolution.Text = m_Strings.Get("Heading_Resolutions");
            lblViewport.Text = m_Strings.Get("Label_ViewportQuality");

            // Items.Clear drops the selection, so the index is saved and restored; -1 comes back
            // as no selection.
            int i = lbWindowType.SelectedIndex;
            lbWindowType.Items.Clear();
            lbWindowType.Items.Add(m_Strings.Get("Option_Windowed"));
            lbWindowType.Items.Add(m_Strings.Get("Option_BorderlessWindow"));
            lbWindowType.Items.Add(m_Strings.Get("Option_FullScreen"));
            lbWindowType.SelectedIndex = i;
            cbSSAO.Text = m_Strings.Get("Option_SSAO");
            btOk.Text = m_Strings.Get("Button_OK");
            btApply.Text = m_Strings.Get("Button_Save");
            btCancel.Text = m_Strings.Get("Button_Cancel");
            btVerify.Text = m_Strings.Get("Button_Verify");
        }

        private void lbResolutions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when the selection is cleared, for example by tbWidth_TextChanged.
            if (lbResolutions.SelectedIndex == -1)
            {
                return;
            }
            SResolution resolution = m_Resolutions[lbResolutions.SelectedIndex];
            // Setting the width fires tbWidth_TextChanged with the old height, which may clear the
            // selection; setting the height then finds and reselects the row.
            tbWidth.Text = resolution.Width.ToString();
            tbHeight.Text = resolution.Height.ToString();

        }

        private void tbWidth_TextChanged(object sender, EventArgs e)
        {
            try{
            // This handler is shared by both boxes; int.Parse with its default style rejects empty
            // text or group separators, and that exception, like a null m_Resolutions, is
            // swallowed and leaves the selection as it was.
            int width = int.Parse(tbWidth.Text);
            int height = int.Parse(tbHeight.Text);

            // Each non-matching row before a match clears the selection, so the loop ends with the
            // matching row selected or none; for 1600x900 at row 2, rows 0 and 1 set -1 and then
            // row 2 is selected. An empty list leaves the selection unchanged.
            for (int i = 0; i < m_Resolutions.Count; ++i)
            { // Autoselect resolution
                if (m_Resolutions[i].Width == width && m_Resolutions[i].Height == height)
                {
                    lbResolutions.SelectedIndex = i;
                    break;
                }
                lbResolutions.SelectedIndex = -1;
            }
            }catch(Exception){}
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            // Apply saves and keeps the dialog open whether or not the save succeeds.
            SaveSettings();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            if (SaveSettings())
            {
                Close();
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void sbViewport_ValueChanged(object sender, EventArgs e)
        {
        }

        private void cbEngineGraphics_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btVerify_Click(object sender, EventArgs e)
        {
            // The form is hidden, not closed, so the instance survives while the main window,
            // reached through its static Instance, handles the verify step.
            Hide();
            AutomationLauncherWindow.Instance.GetManifestInfo();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if true, dispose managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are disposed only when called from Dispose(), not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
	    private void InitializeComponent()
	    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Optionsform));
            this.lbResolutions = new System.Windows.Forms.ListBox();
            this.lblMulti = new System.Windows.Forms.Label();
            this.gbGraphics = new System.Windows.Forms.GroupBox();
            this.lbWindowType = new System.Windows.Forms.ListBox();
            this.cbFXAA = new System.Windows.Forms.CheckBox();
            this.lblResolution = new System.Windows.Forms.Label();
            this.cbSSAO = new System.Windows.Forms.CheckBox();
            this.lblViewport = new System.Windows.Forms.Label();
            this.sbViewport = new System.Windows.Forms.HScrollBar();
            this.tbHeight = new Automation_Launcher.NumericTextBox();
            this.tbWidth = new Automation_Launcher.NumericTextBox();
            this.lvLanguage = new System.Windows.Forms.ListView();
            this.ilFlags = new System.Windows.Forms.ImageList(this.components);
            this.btOk = new System.Windows.Forms.Button();
            this.btApply = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btVerify = new System.Windows.Forms.Button();
            this.gbGraphics.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbResolutions
            // 
            this.lbResolutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbResolutions.FormattingEnabled = true;
            this.lbResolutions.Location = new System.Drawing.Point(6, 45);
            this.lbResolutions.Name = "lbResolutions";
            this.lbResolutions.Size = new System.Drawing.Size(218, 290);
            this.lbResolutions.TabIndex = 0;
            this.lbResolutions.SelectedIndexChanged += new System.EventHandler(this.lbResolutions_SelectedIndexChanged);
            // 
            // lblMulti
            // 
            this.lblMulti.AutoSize = true;
            this.lblMulti.Location = new System.Drawing.Point(107, 347);
            this.lblMulti.Name = "lblMulti";
            this.lblMulti.Size = new System.Drawing.Size(12, 13);
            this.lblMulti.TabIndex = 3;
            this.lblMulti.Text = "x";
            // 
            // gbGraphics
            // 
            this.gbGraphics.Controls.Add(this.lbWindowType);
            this.gbGraphics.Controls.Add(this.cbFXAA);
            this.gbGraphics.Controls.Add(this.lblResolution);
            this.gbGraphics.Controls.Add(this.cbSSAO);
            this.gbGraphics.Controls.Add(this.lblViewport);
            this.gbGraphics.Controls.Add(this.sbViewport);
            this.gbGraphics.Controls.Add(this.lbResolutions);
            this.gbGraphics.Controls.Add(this.tbHeight);
            this.gbGraphics.Controls.Add(this.lblMulti);
            this.gbGraphics.Controls.Add(this.tbWidth);
            this.gbGraphics.Location = new System.Drawing.Point(495, 12);
            this.gbGraphics.Name = "gbGraphics";
            this.gbGraphics.Size = new System.Drawing.Size(232, 548);
            this.gbGraphics.TabIndex = 4;
            this.gbGraphics.TabStop = false;
            this.gbGraphics.Text = "Graphics";
            // 
            // lbWindowType
            // 
            this.lbWindowType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbWindowType.FormattingEnabled = true;
            this.lbWindowType.Location = new System.Drawing.Point(6, 372);
            this.lbWindowType.Name = "lbWindowType";
            this.lbWindowType.Size = new System.Drawing.Size(218, 56);
            this.lbWindowType.TabIndex = 11;
            // 
            // cbFXAA
            // 
            this.cbFXAA.AutoSize = true;
            this.cbFXAA.Checked = true;
            this.cbFXAA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFXAA.Location = new System.Drawing.Point(10, 499);
            this.cbFXAA.Name = "cbFXAA";
            this.cbFXAA.Size = new System.Drawing.Size(53, 17);
            this.cbFXAA.TabIndex = 9;
            this.cbFXAA.Text = "FXAA";
            this.cbFXAA.UseVisualStyleBackColor = true;
            // 
            // lblResolution
            // 
            this.lblResolution.AutoSize = true;
            this.lblResolution.Location = new System.Drawing.Point(8, 29);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(57, 13);
            this.lblResolution.TabIndex = 8;
            this.lblResolution.Text = "Resolution";
            // 
            // cbSSAO
            // 
            this.cbSSAO.AutoSize = true;
            this.cbSSAO.Checked = true;
            this.cbSSAO.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSSAO.Location = new System.Drawing.Point(9, 477);
            this.cbSSAO.Name = "cbSSAO";
            this.cbSSAO.Size = new System.Drawing.Size(187, 17);
            this.cbSSAO.TabIndex = 6;
            this.cbSSAO.Text = "Screen Space Ambient Occulision";
            this.cbSSAO.UseVisualStyleBackColor = true;
            // 
            // lblViewport
            // 
            this.lblViewport.AutoSize = true;
            this.lblViewport.Location = new System.Drawing.Point(8, 435);
            this.lblViewport.Name = "lblViewport";
            this.lblViewport.Size = new System.Drawing.Size(83, 13);
            this.lblViewport.TabIndex = 5;
            this.lblViewport.Text = "Viewport Quality";
            // 
            // sbViewport
            // 
            this.sbViewport.LargeChange = 1;
            this.sbViewport.Location = new System.Drawing.Point(6, 448);
            this.sbViewport.Maximum = 2;
            this.sbViewport.Name = "sbViewport";
            this.sbViewport.Size = new System.Drawing.Size(218, 26);
            this.sbViewport.TabIndex = 4;
            this.sbViewport.Value = 1;
            this.sbViewport.ValueChanged += new System.EventHandler(this.sbViewport_ValueChanged);
            // 
            // tbHeight
            // 
            this.tbHeight.AllowSpace = false;
            this.tbHeight.Location = new System.Drawing.Point(129, 341);
            this.tbHeight.Name = "tbHeight";
            this.tbHeight.Size = new System.Drawing.Size(95, 20);
            this.tbHeight.TabIndex = 2;
            this.tbHeight.TextChanged += new System.EventHandler(this.tbWidth_TextChanged);
            // 
            // tbWidth
            // 
            this.tbWidth.AllowSpace = false;
            this.tbWidth.Location = new System.Drawing.Point(6, 341);
            this.tbWidth.Name = "tbWidth";
            this.tbWidth.Size = new System.Drawing.Size(94, 20);
            this.tbWidth.TabIndex = 1;
            this.tbWidth.TextChanged += new System.EventHandler(this.tbWidth_TextChanged);
            // 
            // lvLanguage
            // 
            this.lvLanguage.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvLanguage.BackColor = System.Drawing.SystemColors.Window;
            this.lvLanguage.HideSelection = false;
            this.lvLanguage.LargeImageList = this.ilFlags;
            this.lvLanguage.Location = new System.Drawing.Point(3, 27);
            this.lvLanguage.MultiSelect = false;
            this.lvLanguage.Name = "lvLanguage";
            this.lvLanguage.Size = new System.Drawing.Size(486, 478);
            this.lvLanguage.TabIndex = 5;
            this.lvLanguage.UseCompatibleStateImageBehavior = false;
            // 
            // ilFlags
            // 
            this.ilFlags.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFlags.ImageStream")));
            this.ilFlags.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFlags.Images.SetKeyName(0, "200px-Flag_en-GB.svg.png");
            this.ilFlags.Images.SetKeyName(1, "200px-Flag_de-DE.svg.png");
            this.ilFlags.Images.SetKeyName(2, "200px-Flag_es-ES.svg.png");
            this.ilFlags.Images.SetKeyName(3, "200px-Flag_fr-FR.svg.png");
            this.ilFlags.Images.SetKeyName(4, "200px-Flag_pl-PL.svg.png");
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(3, 514);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(115, 45);
            this.btOk.TabIndex = 6;
            this.btOk.Text = "Ok";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btApply
            // 
            this.btApply.Location = new System.Drawing.Point(124, 515);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(115, 45);
            this.btApply.TabIndex = 7;
            this.btApply.Text = "Apply";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(374, 515);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(115, 45);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btVerify
            // 
            this.btVerify.Location = new System.Drawing.Point(245, 514);
            this.btVerify.Name = "btVerify";
            this.btVerify.Size = new System.Drawing.Size(115, 45);
            this.btVerify.TabIndex = 9;
            this.btVerify.Text = "Verify/Repair";
            this.btVerify.UseVisualStyleBackColor = true;
            this.btVerify.Click += new System.EventHandler(this.btVerify_Click);
            // 
            // Optionsform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(739, 572);
            this.Controls.Add(this.btVerify);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.lvLanguage);
            this.Controls.Add(this.gbGraphics);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Optionsform";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.Optionsform_Load);
            this.gbGraphics.ResumeLayout(false);
            this.gbGraphics.PerformLayout();
            this.ResumeLayout(false);

	    }

	    #endregion
    }
}
