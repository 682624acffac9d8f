/*
 * Hooks a page uses to veto leaving and to react when shown.
 */
namespace GuiTemplates.BGSGUIDesign
{
    public interface IFocusableGuiElement
    {
        bool LoosingFocus();
        void SetFocus();
    }
}
