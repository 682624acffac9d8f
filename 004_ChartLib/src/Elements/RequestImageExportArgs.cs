using System;

namespace ChartLib.Elements
{
    public delegate void RequestImageExportHandler(object sender, RequestImageExportArgs e);

    /// <summary>
    /// This Class contains the required information for an export request for a created image of plot
    /// </summary>
    public class RequestImageExportArgs: System.EventArgs
    {
        private bool requestPlotExport;
        private bool requestSelectionExport;

        /// <summary>
        /// This Property returns whether an export of the current plot has been requested
        /// </summary>
        public bool RequestPlotExport { get { return requestPlotExport; } }

        /// <summary>
        /// This Property returns whether an export of the user selection has been requested
        /// </summary>
        public bool RequestSelectionExport { get { return requestSelectionExport; } }

        /// <summary>
        /// This Constructor initializes a new <see cref="RequestImageExportArgs"/> request
        /// </summary>
        /// <param name="requestPlotExport">Bool: Has a plot export been requested?</param>
        /// <param name="requestSelectionExport">Bool: Has a selection export been requested?</param>
        public RequestImageExportArgs(bool requestPlotExport, bool requestSelectionExport)
        {
            // Both flags may be true at once; handlers should check each.
            this.requestPlotExport = requestPlotExport;
            this.requestSelectionExport = requestSelectionExport;
        }
    }
}
