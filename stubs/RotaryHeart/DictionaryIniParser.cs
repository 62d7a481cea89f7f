// Stand-in for RotaryHeart.Lib.IniParser.DictionaryIniParser and its KeyData: reads, edits and saves one ini file (UTF-8), handing on to ini-parser-netstandard.
using System.IO;
using System.Text;
using FileIniDataParser = IniParser.FileIniDataParser;
using IniData = IniParser.Model.IniData;
using IniDataParser = IniParser.Parser.IniDataParser;

namespace RotaryHeart.Lib.IniParser
{
    using RotaryHeart.Lib.IniParser.Data;

    public class DictionaryIniParser
    {
        static readonly Encoding Utf8 = new UTF8Encoding(false);

        readonly string path;
        readonly IniData data;

        public DictionaryIniParser(string path)
        {
            this.path = path;
            data = Read(path);
        }

        public bool TryGet(string section, string key, out KeyData data)
        {
            data = null;
            if (!this.data.Sections.ContainsSection(section))
                return false;
            var keyData = this.data.Sections.GetSectionData(section).Keys.GetKeyData(key);
            if (keyData == null)
                return false;
            data = new KeyData(keyData.KeyName, keyData.Value);
            return true;
        }

        public void Set(string section, string key, string value)
        {
            data.Sections.AddSection(section);
            data.Sections[section][key] = value;
        }

        public void Save()
        {
            Write(path, data);
        }

        // Tolerant reading: a hand-edited file with repeated sections or keys keeps the last value.
        internal static IniData Read(string path)
        {
            var fullPath = Path.GetFullPath(path);
            if (!File.Exists(fullPath))
                return new IniData();
            var parser = new IniDataParser();
            parser.Configuration.AllowDuplicateKeys = true;
            parser.Configuration.OverrideDuplicateKeys = true;
            parser.Configuration.AllowDuplicateSections = true;
            parser.Configuration.SkipInvalidLines = true;
            return new FileIniDataParser(parser).ReadFile(fullPath, Utf8);
        }

        internal static void Write(string path, IniData data)
        {
            var fullPath = Path.GetFullPath(path);
            var dir = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            new FileIniDataParser().WriteFile(fullPath, data, Utf8);
        }
    }
}

namespace RotaryHeart.Lib.IniParser.Data
{
    public class KeyData
    {
        public KeyData()
        {
        }

        public KeyData(string keyName, string value)
        {
            KeyName = keyName;
            Value = value;
        }

        public string KeyName { get; set; }
        public string Value { get; set; }
    }
}
