/*
 * Handler signatures for filter-changed and node-processed events in generic tree filtering.
 */
namespace GuiTemplates.GenericTreeFiltering
{
    public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);

    public delegate void NodeProcessedEventHandler(object sender, NodeProcessedEventArgs e);
}
