using System;
using System.Windows.Forms;
using ZedGraph;
using System.Drawing.Drawing2D;
using CustomDataStructures.UniversalLinkedList;

namespace ChartLib.Elements.Histograms {
    /// <summary>
    /// Signature for the HistogramChartPostProcess event of a histogram element.
    /// </summary>
    /// <param name="sender">The element which is calling this event handler.</param>
    /// <param name="e">An event argument encapsulating the graphs of the element.</param>
    public delegate void HistogramChartPostProcessHandler(Object sender, HistogramChartPostProcessEventArgs e);
}
