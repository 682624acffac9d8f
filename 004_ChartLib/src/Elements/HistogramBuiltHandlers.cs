/*
 * Declares two event delegate types that both carry HistogramBuiltEventArgs.
 */
namespace ChartLib.Elements
{
    public delegate void HistogramBuiltHandler(object sender, HistogramBuiltEventArgs e);

    public delegate void SimpleHistogramBuiltHandler(object sender, HistogramBuiltEventArgs e);
}
