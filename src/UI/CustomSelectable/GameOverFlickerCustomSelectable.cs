/*
 * Makes a text label pulse when directional navigation runs on this selectable. Each directional
 * lookup override sets the label's scale to its peak, and LateUpdate eases it back to normal size
 * every frame.
 */
using UnityEngine;

namespace UI.CustomSelectable
{
    public class GameOverFlickerCustomSelectable : CustomSelectable
    {
        public UnityEngine.UI.Text flickerText;

        private float scale = 1f;
        /// <summary>
        /// Peak scale set on every directional lookup.
        /// </summary>
        private float scaleMax = 1.2f;

        public void LateUpdate()
        {
            // Closes deltaTime*5 of the gap to 1 each frame. At 60 fps that is about 0.083, so 1.2
            // becomes about 1.183 after one frame.
            scale = Mathf.Lerp(scale, 1f, Time.deltaTime * 5f);
            flickerText.gameObject.transform.localScale = Vector3.one * scale;
        }

        public override UnityEngine.UI.Selectable FindSelectableOnUp()
        {
            scale = scaleMax;
            return base.FindSelectableOnUp();
        }

        public override UnityEngine.UI.Selectable FindSelectableOnDown()
        {
            scale = scaleMax;
            return base.FindSelectableOnDown();
        }

        public override UnityEngine.UI.Selectable FindSelectableOnLeft()
        {
            scale = scaleMax;
            return base.FindSelectableOnLeft();
        }

        public override UnityEngine.UI.Selectable FindSelectableOnRight()
        {
            scale = scaleMax;
            return base.FindSelectableOnRight();
        }
    }
}
