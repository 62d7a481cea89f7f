// Stand-in for RotaryHeart.Lib.ProjectPreferences.SettingsPref: keeps section/key values in an ini file, handing on to ini-parser-netstandard.
using System.Globalization;
using IniData = IniParser.Model.IniData;
using IniFiles = RotaryHeart.Lib.IniParser.DictionaryIniParser;

namespace RotaryHeart.Lib.ProjectPreferences
{
    public static class SettingsPref
    {
        static readonly object gate = new object();
        static string loadedDataPath;
        static IniData data;

        static string FilePath
        {
            get { return UnityEngine.Application.dataPath + "/../Settings.ini"; }
        }

        // Reads the file on first use, and again whenever Application.dataPath has changed.
        static IniData Data
        {
            get
            {
                var dataPath = UnityEngine.Application.dataPath;
                if (data == null || loadedDataPath != dataPath)
                {
                    data = IniFiles.Read(FilePath);
                    loadedDataPath = dataPath;
                }
                return data;
            }
        }

        static bool TryGetValue(string section, string key, out string value)
        {
            value = null;
            var d = Data;
            if (!d.Sections.ContainsSection(section))
                return false;
            var keyData = d.Sections.GetSectionData(section).Keys.GetKeyData(key);
            if (keyData == null)
                return false;
            value = keyData.Value;
            return true;
        }

        public static int GetInt(string section, string key, int defaultValue)
        {
            lock (gate)
            {
                string value;
                int result;
                if (TryGetValue(section, key, out value)
                    && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;
                return defaultValue;
            }
        }

        public static void SetInt(string section, string key, int value)
        {
            lock (gate)
            {
                var d = Data;
                d.Sections.AddSection(section);
                d.Sections[section][key] = value.ToString(CultureInfo.InvariantCulture);
                IniFiles.Write(FilePath, d);
            }
        }

        public static string GetString(string section, string key, string defaultValue = "")
        {
            lock (gate)
            {
                string value;
                return TryGetValue(section, key, out value) ? value : defaultValue;
            }
        }

        public static bool HasKey(string section, string key)
        {
            lock (gate)
            {
                string value;
                return TryGetValue(section, key, out value);
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                IniFiles.Write(FilePath, Data);
            }
        }
    }
}
