/*
 * Appends postText to the looked-up string; Refresh upper-cases both together when isUpper is set.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextWithLanguagePrefix : TextWithLanguage
{
    public string postText = "PostText";

    public override string GetTxt(bool autoLanguage)
    {
        return base.GetTxt(autoLanguage) + postText;
    }
}
