/*
 * Contract for a selectable, weighted filter that tests objects, plus the handler signature and
 * weight levels it uses.
 */
namespace GuiTemplates.TreeFilterPanel
{
    public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);

    public interface IFilterMethod
    {
        FilterWeight Weight { get; }
        bool doesObjectPassFilter(object o);
        void initFilter();
        bool IsSelected { get; }

        void clear();
    }


    public enum FilterWeight {  LIGHT, MEDIUM, HEAVY };
}
