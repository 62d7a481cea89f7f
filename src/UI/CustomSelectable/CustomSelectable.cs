/*
 * Empty Selectable subclass; it adds nothing to the UI base class.
 */
namespace UI.CustomSelectable
{
    public class CustomSelectable : UnityEngine.UI.Selectable
    {
    }
}
