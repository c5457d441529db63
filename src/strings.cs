/*
 * Loads the interface text for one locale from an embedded binary resource into a label-to-text
 * dictionary, and serves lookups with up to two placeholder substitutions. The constructor must
 * build the locale list before choosing the current locale, because FindLocale searches only that
 * list. The chosen locale then names the resource that LoadAll reads. The locale comes from the
 * Language element of the options XML file, else from the system culture, else en_UK, and
 * ChangeLocale swaps it and reloads.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace Automation_Launcher
{
    /*
     * Principle of operation:
     * The strings.bin uses 2 byte Unicode.
     * The strings that are loaded are used as a look-up table for the labels.
     * Thus we only have to duplicate the strings with exisiting labels, instead
     * of duplicating the entire file.
     * 
     */
    public class Strings
    {
        private Locale m_CurrentLocale;

        /// <summary>
        /// Maps each label to its text; several labels may share one text because labels refer to a
        /// shared string table by index.
        /// </summary>
        private Dictionary<string, string> m_Strings = new Dictionary<string, string>();
        private string m_WildCardString = "$"; // Least common wild card string
        private string m_MissingString = "_missing_";

        private string m_WildCard0 = "$0$";
        private string m_WildCard1 = "$1$";

        private List<Locale> m_AvailableLocales = new List<Locale>();

        public Strings()
        {
            InitAllLocales();
            GetCurrentLocale();

            LoadAll(GetStringResourceName());

            // Built after LoadAll because the resource may replace m_WildCardString; with "$" this
            // gives "$0$" and "$1$".
            m_WildCard0 = m_WildCardString + "0" + m_WildCardString;
            m_WildCard1 = m_WildCardString + "1" + m_WildCardString;
        }

        /// <summary>
        /// Returns the text for key, or the missing-string prefix followed by the key (e.g.
        /// "_missing_Title" with the default prefix), so absent labels show up in the UI instead of
        /// throwing.
        /// </summary>
        public string Get(string key)
        {
            string t_value = "";
            if (m_Strings.TryGetValue(key, out t_value))
            {
                return t_value;
            }
            return m_MissingString + key;
        }

        /// <summary>
        /// Replaces every first placeholder with token; e.g. "Open $0$" with "file.txt" gives "Open
        /// file.txt".
        /// </summary>
        public string Get(string key, string token)
        {
            string t_value = "";
            if (m_Strings.TryGetValue(key, out t_value))
            {
                return t_value.Replace(m_WildCard0, token);
            }
            return m_MissingString + key;
        }

        /// <summary>
        /// Substitutes token0 first and token1 second, so a token0 that itself contains the second
        /// placeholder is also replaced.
        /// </summary>
        public string Get(string key, string token0, string token1)
        {
            string t_value = "";
            if (m_Strings.TryGetValue(key, out t_value))
            {
                return t_value.Replace(m_WildCard0, token0).Replace(m_WildCard1, token1);
            }
            return m_MissingString + key;
        }

        /// <summary>
        /// Pairs a resource-name suffix with a .NET culture name; they differ only by underscore
        /// versus hyphen, except en_UK with en-GB and jp_JP with ja-JP (e.g. de_DE with de-DE).
        /// </summary>
        public class Locale
        {
            private string m_NameFromResource;
            private string m_SystemName;

            private string m_NativeName;

            private string m_LanguageCode;

            public string NameFromResource { get { return m_NameFromResource; } }
            public string SystemName { get { return m_SystemName; } }
            public string NativeName { get { return m_NativeName; } }
            public string LanguageCode { get { return m_LanguageCode; } }

            public Locale(CultureInfo cInfo)
            {
                m_SystemName = cInfo.Name;
                if (m_SystemName == "en-GB")
                {
                    m_NameFromResource = "en_UK";
                }
                else if (m_SystemName == "ja-JP")
                {
                    m_NameFromResource = "jp_JP";
                }
                else
                {
                    m_NameFromResource = m_SystemName.Replace("-", "_");
                }

                Init(cInfo);
            }

            /// <summary>
            /// CultureInfo.GetCultureInfo throws for a name it does not recognise, so a resource
            /// with an unknown suffix makes construction fail.
            /// </summary>
            public Locale(string nameFromResource)
            {
                m_NameFromResource = nameFromResource;
                m_SystemName = nameFromResource.Replace("_", "-");
                if (m_SystemName == "en-UK")
                {
                    m_SystemName = "en-GB";
                }
                else if (m_SystemName == "jp-JP")
                {
                    m_SystemName = "ja-JP";
                }
                CultureInfo cInfo = CultureInfo.GetCultureInfo(m_SystemName);

                Init(cInfo);
            }

            /// <summary>
            /// NativeName is set only for the six listed cultures and stays null otherwise;
            /// LanguageCode, e.g. "de", drives the partial match in FindLocale.
            /// </summary>
            private void Init(CultureInfo cInfo)
            {
                switch (m_SystemName)
                {
                    case "en-GB":
                        m_NativeName = "English";
                        break;
                    case "ja-JP":
                        m_NativeName = "日本語";
                        break;
                    case "de-DE":
                        m_NativeName = "Deutsch";
                        break;
                    case "es-ES":
                        m_NativeName = "Español";
                        break;
                    case "fr-FR":
                        m_NativeName = "Français";
                        break;
                    case "pl-PL":
                        m_NativeName = "Polski";
                        break;
                }

                m_LanguageCode = cInfo.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// Each item's image key is built from the culture, e.g. "200px-Flag_de-DE.svg.png", and
        /// its Tag holds the Locale for ChangeLocale. The reference comparison matches because
        /// FindLocale returns instances from m_AvailableLocales.
        /// </summary>
        public void PopulateUI(ListView listView)
        {
            if (m_AvailableLocales.Count == 0)
            {
                InitAllLocales();
                GetCurrentLocale();
            }

            foreach (Locale locale in m_AvailableLocales)
            {
                ListViewItem lvi = new ListViewItem(locale.NativeName, "200px-Flag_" + locale.SystemName + ".svg.png");
                lvi.Tag = locale;
                listView.Items.Add(lvi);

                if (Object.ReferenceEquals(m_CurrentLocale, locale))
                {
                    lvi.Selected = true;
                }
            }
        }

        /// <summary>
        /// Skips the reload when the same instance is passed again.
        /// </summary>
        public void ChangeLocale(Locale newLocale)
        {
            if (Object.ReferenceEquals(newLocale, m_CurrentLocale))
            {
                return;
            }
            m_CurrentLocale = newLocale;
            LoadAll(GetStringResourceName());

            m_WildCard0 = m_WildCardString + "0" + m_WildCardString;
            m_WildCard1 = m_WildCardString + "1" + m_WildCardString;
        }


        /// <summary>
        /// Layout: an Int32 version, a UInt32 table size, the wildcard and missing-string prefix,
        /// then string records up to the 0xFFFFFFFF marker, then label records to the end. A
        /// missing resource or an out-of-range index is shown in a message box and keeps whatever
        /// was loaded so far.
        /// </summary>
        private void LoadAll(string name)
        {
            try
            {
                Stream stream = new MemoryStream((byte[])Automation_Launcher.Properties.Resources.ResourceManager.GetObject(name));
                using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode))
                {
                    int magicVersion = reader.ReadInt32();
                    uint stringCount = reader.ReadUInt32();
                    m_WildCardString = LoadSpecialString(reader);
                    m_MissingString = LoadSpecialString(reader);

                    string[] strings = new string[stringCount];
                    // The empty body is intended: LoadString does the reading and returns the
                    // marker to end the table.
                    while (!HasReachedEndOfFile(reader) && LoadString(reader, strings) != 0xFFFFFFFF)
                    {
                    }

                    while (!HasReachedEndOfFile(reader))
                    {
                        LoadLabel(reader, strings);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Reads a UInt32 character count followed by that many UTF-16 characters.
        /// </summary>
        private string LoadSpecialString(BinaryReader reader)
        {
            uint stringLen = reader.ReadUInt32();
            char[] c = reader.ReadChars((int)stringLen);
            return new string(c);
        }

        /// <summary>
        /// Stores one entry at the index given by its hash field, which must be below the declared
        /// count. Returns the marker before reading further so the caller can stop.
        /// </summary>
        private uint LoadString(BinaryReader reader, string[] strings)
        {
            uint hash = reader.ReadUInt32();
            if (hash == 0xFFFFFFFF)
            {
                return 0xFFFFFFFF;
            }
            uint stringLen = reader.ReadUInt32();
            char[] c = reader.ReadChars((int)stringLen);
            strings[hash] = new string(c);
            return hash;
        }

        /// <summary>
        /// A later label with the same name overwrites the earlier one, and an index with no string
        /// record stores null.
        /// </summary>
        private uint LoadLabel(BinaryReader reader, string[] strings)
        {
            uint hash = reader.ReadUInt32();
            uint labelLen = reader.ReadUInt32();
            char[] c = reader.ReadChars((int)labelLen);
            string label = new string(c);
            m_Strings[label] = strings[hash];


            return hash;
        }

        private bool HasReachedEndOfFile(BinaryReader reader)
        {
            return (reader.BaseStream.Position >= reader.BaseStream.Length) ||
                (reader.BaseStream.Position == -1);
        }

        /// <summary>
        /// E.g. locale en_UK gives "KeeStringsen_UK", matching the resource keys InitAllLocales
        /// scans.
        /// </summary>
        public string GetStringResourceName()
        {
            return "KeeStrings" + m_CurrentLocale.NameFromResource;
        }

        /// <summary>
        /// Only the first Language element is used; a corrupt file leaves the locale unset, so the
        /// system culture takes over.
        /// </summary>
        private void GetCurrentLocale()
        {
            string displayPath = Optionsform.GetFilePath();

            if (File.Exists(displayPath))
            {
                XmlTextReader myReader = new XmlTextReader(displayPath);
                try
                {
                    // Turns off resolution of external DTDs and entities in the settings file.
                    myReader.XmlResolver = null;
                    while (myReader.Read())
                    {
                        if (myReader.IsStartElement("Language"))
                        {
                            m_CurrentLocale = FindLocale(myReader.ReadElementContentAsString());

                            break;
                        }
                    }
                    myReader.Close();
                    myReader = null;
                }
                catch (Exception)
                {
                    // If this happens then the file is corrupt, and the string set will
                    // default to system locale
                    myReader.Close();
                }
            }

            // If there is no valid display settings, then fall back on system locale
            if (m_CurrentLocale == null)
            {
                Locale sysLocale = new Locale(CultureInfo.CurrentCulture);
                m_CurrentLocale = FindLocale(sysLocale.NameFromResource);
            }
        }

        /// <summary>
        /// The guard stops repeated calls from the constructor and PopulateUI from adding
        /// duplicates. Each resource key starting with the prefix becomes one locale, e.g.
        /// "KeeStringsfr_FR" gives fr_FR.
        /// </summary>
        private void InitAllLocales()
        {
            if (m_AvailableLocales.Count > 0)
            {
                return;
            }

            string prefix = "KeeStrings";
            ResourceSet rs = Automation_Launcher.Properties.Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            System.Collections.IDictionaryEnumerator ide = rs.GetEnumerator();
            while (ide.MoveNext())
            {
                string resourceName = ide.Key.ToString();
                if (resourceName.StartsWith(prefix))
                {
                    string nameFromResource = resourceName.Replace(prefix, "");
                    m_AvailableLocales.Add(new Locale(nameFromResource));
                }
            }
        }

        /// <summary>
        /// Tries an exact suffix match, then a language-code prefix (e.g. "de_AT" matches the first
        /// locale whose code is "de"), then en_UK. Returns null if none applies.
        /// </summary>
        private Locale FindLocale(string nameFromResource)
        {

            foreach (Locale loc in m_AvailableLocales)
            {
                if (loc.NameFromResource == nameFromResource)
                {
                    return loc; // Found exact match
                }
            }
            // Try to find partial match, such as German where regioal code does not exist
            foreach (Locale loc in m_AvailableLocales)
            {
                if (nameFromResource.StartsWith(loc.LanguageCode))
                {
                    return loc;
                }
            }
            // Fall back on English
            foreach (Locale loc in m_AvailableLocales)
            {
                if (loc.NameFromResource == "en_UK")
                {
                    return loc;
                }
            }
            return null;
        }
    }
}
