/*
 * Swaps a UI Image's sprite for the current language each time the component is enabled, falling
 * back to a default sprite when no entry matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageImageReplace : MonoBehaviour
{
    public Image image;

    public Sprite defaultSprite;

    public LanguageImage [] languageImages;

    public bool mute;

    [System.Serializable]
    public class LanguageImage
    {
        public Sprite sprite;
        public string language;
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        if (mute) {
            return;
        }

        image.sprite = defaultSprite;

        // No entry stops the loop, so if several entries name the same language, the last one in
        // the array wins.
        foreach (LanguageImage languageImage in languageImages) {
            if (languageImage.language == LanguageSystem.GetLanguageStatic ()) {
                image.sprite = languageImage.sprite;
            }
        }
    }
}
