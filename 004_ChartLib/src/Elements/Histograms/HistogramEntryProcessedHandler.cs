namespace ChartLib.Elements.Histograms {
    /// <summary>
    /// Signature for the HistogramEntryProcessed event of a histogram element.
    /// </summary>
    /// <param name="sender">The element which is calling this event handler.</param>
    /// <param name="e">An event argument encapsulating the entry for which the event has occurred.</param>
    public delegate void HistogramEntryProcessedHandler(object sender, HistogramEntryProcessedEventArgs e);
}
