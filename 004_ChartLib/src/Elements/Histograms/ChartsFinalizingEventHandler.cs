using System;
using ZedGraph;

namespace ChartLib.Elements.Histograms {
    /// <summary>
    /// Signature for the ChartsFinalizing event of a histogram element.
    /// </summary>
    /// <param name="sender">The element which is calling this event handler.</param>
    /// <param name="e">An event argument encapsulating the graphs of the element.</param>
    public delegate void ChartsFinalizingEventHandler(Object sender, ChartsFinalizingArgs e);
}
