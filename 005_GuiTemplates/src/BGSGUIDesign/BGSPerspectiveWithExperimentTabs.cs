/*
 * Lets pages share which experiment tab is selected, by index.
 */
namespace GuiTemplates.BGSGUIDesign
{
    public interface BGSPerspectiveWithExperimentTabs
    {
        void setSelectedExperimentPageIndex(int index);
        int getSelectedExperimentPageIndex();
    }
}
