// Stand-in for UnityEngine.UI's graphics: Text, Image, RawImage, Shadow, Outline and ScrollRect hold their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic { }

    public class BaseMeshEffect : UIBehaviour { }

    /// <summary>
    /// Shadow and Outline carry no effectColor or effectDistance here, unlike Unity's, and alter no
    /// mesh.
    /// </summary>
    public class Shadow : BaseMeshEffect { }

    public class Outline : Shadow { }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public Vector2 normalizedPosition;
    }
}
