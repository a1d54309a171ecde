// Stands in for SmartLocalization's LanguageManager: string tables read from Resources/Localization/<code>.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> table = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        public void ChangeLanguage(string languageCode)
        {
            string path = AppContext.BaseDirectory + "/Resources/Localization/" + languageCode + ".txt";
            if (!File.Exists(path))
                return;
            table = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    table[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
            }
        }

        public string GetTextValue(string key)
        {
            string value;
            return table.TryGetValue(key, out value) ? value : null;
        }
    }
}
