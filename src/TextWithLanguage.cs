/*
 * Shows localized text on a UI Text or TextMesh, in the editor as well as in play. When section or
 * key is missing, Refresh takes the section from the window and the displayed text as the key.
 * GetTxt then looks the string up through LanguageSystem, and Refresh writes the result to both
 * targets, upper-cased if isUpper is set.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextWithLanguage : MonoBehaviour
{
    public UIWindow window;

    public Text text;
    public TextMesh textMesh;
    public bool isUpper = true;
    public string section = "";
    public string value = "";
    // The window text that the key was made from, kept as the default of later lookups.
    private string windowText;

    private void OnEnable()
    {
        Refresh();
    }
    internal void Refresh()
    {
        bool takeFromWindow = false;
        if (section == "" || value == "")
        {
            if (window)
            {
                takeFromWindow = true;
                section = window.section;
                value = text != null ? text.text : textMesh.text;
            }
            else
            {
                return;
            }
        }



        string txt = GetTxt(takeFromWindow);

        if (text != null)
        {
            if (isUpper)
            {
                text.text = txt.ToUpper();
            }
            else
                text.text = txt;
        }

        if (textMesh != null)
        {
            if (isUpper)
            {
                textMesh.text = txt.ToUpper();
            }
            else
                textMesh.text = txt;
        }
    }
    public virtual string GetTxt(bool autoLanguage)
    {
        string resultStr;
        if (autoLanguage)
        {
            // Example: "Start" and "Game" on two lines give the key "start game" and a default
            // with the break written as a literal \n, kept in windowText. value then holds the
            // key, so a later Refresh skips the window unless section is empty.
            string fromString = value.ToLower();
            fromString = fromString.Replace("\n", " ");

            value = windowText = value.Replace("\n", "\\n");
            resultStr = LanguageSystem.GetString(section, fromString, value);
            resultStr = resultStr.Replace("\\n", "\n");
            value = fromString;
        }
        else
        {
            resultStr = LanguageSystem.GetString(section, value, windowText ?? value);
        }

        return resultStr;
    }
}
