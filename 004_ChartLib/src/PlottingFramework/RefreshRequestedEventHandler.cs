namespace ChartLib.PlottingFramework {
    /// <summary>
    /// Handles an refresh request event.
    /// </summary>
    /// <param name="sender">The element for which the refresh has been requested.</param>
    /// <param name="e">Parameters for event processing.</param>
    public delegate void RefreshRequestedEventHandler(object sender, RefreshRequestedEventArgs e);
}
