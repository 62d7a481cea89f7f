/*
 * Writes up to four strings into slots, each shown on a UI Text and two TextMeshes at once, and
 * swaps an icon sprite. ChangeText routes each string through ChangeTextUIMesh. That method
 * upper-cases the string when upperCaseOnly is set, and with removeWhenEmpty it shows or hides the
 * slot's objects by whether the string is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextGroup : MonoBehaviour
{
    public Text firstText;
    public Text secondText;
    public Text thirdText;
    public Text fourthText;
    public Image iconImage;
    public RawImage iconImageRaw;

    public TextMesh firstTextMesh;
    public TextMesh secondTextMesh;
    public TextMesh thirdTextMesh;
    public TextMesh fourthTextMesh;
    public TextMesh firstTextMesh2;
    public TextMesh secondTextMesh2;
    public TextMesh thirdTextMesh2;
    public TextMesh fourthTextMesh2;

    public SpriteRenderer iconSprite;
    public bool removeWhenEmpty;
    public bool upperCaseOnly = true;
    /// <summary>
    /// third and fourth default to empty, so a two-string call leaves those slots' text as it was
    /// and hides them only when removeWhenEmpty is set.
    /// </summary>
    public void ChangeText(string first, string second, string third = "", string fourth = "")
    {
        ChangeTextUIMesh(firstText, firstTextMesh, firstTextMesh2, first);
        ChangeTextUIMesh(secondText, secondTextMesh, secondTextMesh2, second);
        ChangeTextUIMesh(thirdText, thirdTextMesh, thirdTextMesh2, third);
        ChangeTextUIMesh(fourthText, fourthTextMesh, fourthTextMesh2, fourth);
    }

    private void ChangeTextUIMesh(Text textUI, TextMesh textMesh, TextMesh textMesh2, string text)
    {
        // An empty string writes nothing, so the previous text stays.
        bool hasString = text != "";

        if (hasString)
        {
            if (upperCaseOnly) text = text.ToUpper();
            if (textUI != null) textUI.text = text;
            if (textMesh != null) textMesh.text = text;
            if (textMesh2 != null) textMesh2.text = text;
        }

        if (removeWhenEmpty)
        {
            if (textUI != null) SetGameObject(textUI.gameObject, hasString);
            if (textMesh != null) SetGameObject(textMesh.gameObject, hasString);
            if (textMesh2 != null) SetGameObject(textMesh2.gameObject, hasString);
        }
    }

    /// <summary>
    /// The checks avoid redundant SetActive calls. An object that is inactive only because a parent
    /// is inactive still gets SetActive(true) on itself, and one that is active itself under an
    /// inactive parent still gets SetActive(false).
    /// </summary>
    public void SetGameObject(GameObject target, bool active)
    {
        if (active)
        {
            if (!target.activeInHierarchy)
            {
                target.SetActive(true);
            }
        }
        else
        {
            if (target.activeSelf)
            {
                target.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the sprite on whichever of iconSprite and iconImage is assigned.
    /// </summary>
    public void ChangeIcon(Sprite sprite)
    {
        if (iconSprite)
        {
            iconSprite.sprite = sprite;
        }

        if (iconImage)
        {
            iconImage.sprite = sprite;
        }
    }
}
