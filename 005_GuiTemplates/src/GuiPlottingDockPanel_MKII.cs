/*
 * Declares an empty public class with no members or behavior.
 */
namespace GuiTemplates
{
    public class GuiPlottingDockPanel_MKII
    {
    }
}
