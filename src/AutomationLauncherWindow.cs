/*
 * Runs the launcher's main window, which shows an Options button, opens the settings dialog and
 * checks installed files against an MD5 manifest. The window title and the button caption come
 * from a Strings table built in the constructor. The Options dialog gets that same Strings object
 * and a reference back to this window. VerifyFiles reads the manifest line by line, hashes each
 * listed file with Xtea.GetMD5HashFromFile and builds a report from Strings entries;
 * GetManifestInfo shows that report for manifest.md5 in the program folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Automation_Launcher
{
    public class AutomationLauncherWindow : Form
    {
        /// <summary>
        /// Each constructor overwrites this, so it holds the window constructed last.
        /// </summary>
        public static AutomationLauncherWindow Instance;

        private Strings m_Strings;
        private Button btOptions;

        public AutomationLauncherWindow()
        {
            Instance = this;
            // Must run before ResetText, which writes btOptions.Text; btOptions is null until
            // InitializeComponent creates it.
            InitializeComponent();
            m_Strings = new Strings();
            ResetText();
        }

        /// <summary>
        /// The user's folder that DisplaySettings.xml lives in, created when missing.
        /// </summary>
        /// <returns>The folder's path, ending in a separator</returns>
        public static string GetUserPath()
        {
            // The folder is named Automation_Launcher, inside the user's Personal folder;
            // CreateDirectory does nothing when the folder already exists.
            string userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Automation_Launcher");
            Directory.CreateDirectory(userPath);
            return userPath + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Hides Control.ResetText rather than overriding it, so a call through a Control or Form
        /// reference runs the base method instead. Calling it again relabels the window.
        /// </summary>
        public new void ResetText()
        {
            Text = m_Strings.Get("Heading_Launcher");
            btOptions.Text = m_Strings.Get("Button_Options");
        }

        public Optionsform CreateOptionsDialog()
        {
            var options = new Optionsform();
            options.m_Strings = m_Strings;
            options.m_AutomationLauncherWindow = this;
            // ResetText adds the window types that PopulateResolutions and LoadSettings select from.
            options.ResetText();
            options.PopulateLanguage();
            options.PopulateResolutions();
            options.LoadSettings();
            return options;
        }

        private void btOptions_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it once the dialog returns.
            using (Optionsform options = CreateOptionsDialog())
            {
                options.ShowDialog(this);
            }
        }

        public void GetManifestInfo()
        {
            string manifestPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "manifest.md5");
            MessageBox.Show(this, VerifyFiles(manifestPath), m_Strings.Get("Heading_Verify"));
        }

        /// <summary>
        /// Checks the files that a manifest lists, a line each: the file's MD5, then its path
        /// relative to the manifest's folder, as md5sum prints them.
        /// </summary>
        /// <returns>The report for the user</returns>
        public string VerifyFiles(string manifestPath)
        {
            if (!File.Exists(manifestPath))
            {
                return m_Strings.Get("Launcher_Msg_VerifyNoManifest", manifestPath);
            }
            string folder = Path.GetDirectoryName(manifestPath);
            var faults = new List<string>();
            int count = 0;
            foreach (string line in File.ReadAllLines(manifestPath))
            {
                // Empty lines are skipped and left out of the count.
                if (line.Length == 0)
                {
                    continue;
                }
                count++;
                // The first 32 characters are the hex digest. For example,
                // "900150983cd24fb0d6963f7d28e17f72 *data/cars.pak" gives relativePath
                // "data/cars.pak" once the spaces and md5sum's '*' binary marker are trimmed.
                string hash = line.Substring(0, 32);
                string relativePath = line.Substring(32).TrimStart(' ', '*');
                string filePath = Path.Combine(folder, relativePath);
                // A file that exists is compared by hash against the lowercased manifest digest,
                // so digests written in upper case also match.
                if (!File.Exists(filePath))
                {
                    faults.Add(m_Strings.Get("Launcher_Label_Missing", relativePath));
                }
                else if (Xtea.GetMD5HashFromFile(filePath) != hash.ToLowerInvariant())
                {
                    faults.Add(m_Strings.Get("Launcher_Label_Changed", relativePath));
                }
            }
            if (faults.Count == 0)
            {
                return m_Strings.Get("Launcher_Msg_VerifyIntact", count.ToString());
            }
            // For example, 2 faults in 2 lines give "2 of 2 installed files are missing or
            // changed:" followed by one line per fault, in manifest order.
            return m_Strings.Get("Launcher_Msg_VerifyFailed", faults.Count.ToString(), count.ToString()) + "\n" + string.Join("\n", faults);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btOptions = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btOptions
            // 
            this.btOptions.Location = new System.Drawing.Point(92, 38);
            this.btOptions.Name = "btOptions";
            this.btOptions.Size = new System.Drawing.Size(115, 45);
            this.btOptions.TabIndex = 0;
            this.btOptions.UseVisualStyleBackColor = true;
            this.btOptions.Click += new System.EventHandler(this.btOptions_Click);
            // 
            // AutomationLauncherWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 120);
            this.Controls.Add(this.btOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AutomationLauncherWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
