/*
 * Keeps the current language in static state and resolves it to a Menu.ini file under the
 * languages folder beside the data folder. GetString looks up keys in that file through a parser
 * that is built on first use. The language is read once from saved project preferences, unless
 * ChangeLanguage sets it first. ChangeLanguage and ForceLoad rebuild the parser. Keys that are
 * missing are written into the file with their fallback value.
 */
using System.IO;
using UnityEngine;
using RotaryHeart.Lib.IniParser;
using RotaryHeart.Lib.IniParser.Data;

public class LanguageSystem : MonoBehaviour
{
    public static string language = "English";
    /// <summary>
    /// Stays false until the saved language is read or a language is chosen, and GetLanguage reads
    /// the saved value only while it is false.
    /// </summary>
    public static bool loadedSettings = false;
    
    static RotaryHeart.Lib.IniParser.DictionaryIniParser assetParser;
    static bool forceNoLanguage;
    static bool ArabicMode;
    public static bool HasSavedLanguage()
    {
        return RotaryHeart.Lib.ProjectPreferences.SettingsPref.HasKey ("Language", "Language");
    }
    public static void GetSavedLanguage()
    {
        loadedSettings = true;
        language = RotaryHeart.Lib.ProjectPreferences.SettingsPref.GetString ("Language", "Language");
        CheckArabic ();
    }
    public static string InCorrectIfArabicTitle (string result)
    {
        // Both listed strings map to the second string here, and CorrectIfArabicTitle maps both to
        // the first string; any other input comes back unchanged.
        if (result == "ﻰﺑﺮﻋ")
            return "عربى";
        else if (result == "عربى")
            return "عربى";
        return result;
    }
    public static string CorrectIfArabicTitle(string result)
    {
        if (result == "ﻰﺑﺮﻋ")
            return "ﻰﺑﺮﻋ";
        else if (result == "عربى")
            return "ﻰﺑﺮﻋ";
        return result;
    }
    static void CheckArabic()
    {
        ArabicMode = false;
        // Either listed string turns on ArabicMode, which makes GetString pass every result
        // through the Arabic fixer.
        if (language == "عربى")
        {
            ArabicMode = true;
        }
        if (language == "ﻰﺑﺮﻋ")
        {
            ArabicMode = true;
        }
    }
    public static string GetLanguagePathWithLanguage (string file = "")
    {
        var root = Application.dataPath + "/..";
        // With the default empty file name, the result is the language folder with a trailing
        // slash, for example ending in "[Languages]/English/".
        return root + "/assets/[Languages]/" + GetLanguage () + "/" + file;
    }
    public static string GetLanguagePath ()
    {
        var root = Application.dataPath + "/..";
        return root + "/assets/[Languages]/";
    }
    public static void ChangeLanguage (string v)
    {
        // The name is mapped first so that CheckArabic recognizes either form before ForceLoad
        // reopens the file.
        v = InCorrectIfArabicTitle(v);
        // The chosen language stands: the saved one is not read over it later.
        loadedSettings = true;
        language = v;
        CheckArabic();
        Debug.Log("current.language" + v);
        ForceLoad();
    }
    public static string GetPath(string language)
    {
        var root = Application.dataPath + "/..";
        return root + "/assets/[Languages]/" + language + "/" + "Menu.ini";
    }
    public static string GetLanguageStatic ()
    {
        return GetLanguage ();
    }

    public static string GetLanguage ()
    {
        if (!loadedSettings)
        {
            GetSavedLanguage();
        }
        if (forceNoLanguage)
            return "None";
        // For example, "French" with no French/Menu.ini returns "English", while the language
        // field still holds "French".
        if (File.Exists(GetPath(language)))
        {
            return language;
        }
        else
        {
            return "English";
        }
    }

    public static string GetString (string section, string key, string defaultValue = null)
    {
        if (forceNoLanguage)
            return defaultValue;
        // Newlines are stored in the file as a literal backslash-n, so keys are converted before
        // lookup and values are converted back after it.
        key = key.Replace("\n", "\\n");
        KeyData getData;
        string result;
        if (Parser.TryGet (section, key, out getData))
        {
            result = getData.Value;
        }
        else
        {
            // The fallback is defaultValue or, without one, the key itself; it is logged and saved
            // into the file, so later calls find it.
            if (defaultValue == null)
                result = key;
            else
                result = defaultValue;
            Debug.LogError("no translation:" + section + " " + key + " " + result);
            Parser.Set(section, key, result);
            Parser.Save();
        }
        var resultNew = result.Replace("\\n", "\n");
        if (ArabicMode)
            return TranslateToArabic(resultNew);
        return resultNew;
    }

    public static string AssetPath
    {
        get
        {
            return GetPath(GetLanguage());
        }
    }
    static DictionaryIniParser Parser
    {
        get
        {
            // The parser is built lazily on first use; ForceLoad replaces it when the language
            // changes.
            if (assetParser == null)
            {
                ForceLoad();
            }
            return assetParser;
        }
    }
    public static void ForceLoad()
    {
        // AssetPath goes through GetLanguage, so a language with no Menu.ini resolves to the
        // English file, and that is the file created here.
        Directory.CreateDirectory(Path.GetDirectoryName(AssetPath));
        if (!File.Exists(AssetPath))
        {
            // The empty using block creates the file and closes it at once, so the parser can open
            // it.
            using (File.Create(AssetPath)) ;
        }
        assetParser = new DictionaryIniParser(AssetPath);
    }
    public static string TranslateToArabic(string text)
    {
        return ArabicSupport.ArabicFixer.Fix(text, false, false);
    }
}
