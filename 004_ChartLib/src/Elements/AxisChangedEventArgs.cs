using System;

namespace ChartLib.Elements
{
    public delegate void AxisChangedEventHandler(object sender, AxisChangedEventArgs e);

    /// <summary>
    /// This Class contains the required information an <see cref="AFrameChartPanel"/> need to pass when the axises are changed.
    /// Additionally, it contains the information about which settings have been performed.
    /// </summary>
    public class AxisChangedEventArgs:EventArgs
    {
        /// <summary>
        /// Immutable flags and new ranges sent when a framed chart's axes or settings change.
        /// </summary>
        bool midpointChanged, gridChanged, generalPlotSettingsChanged, zoomChanged;

        /// <summary>
        /// Values stored as float, so double ranges lose precision.
        /// </summary>
        float xMax, xMin, yMax, yMin;

        /// <summary>
        /// This Constructor creates  new <see cref="AxisChangedEventArgs"/> request.
        /// </summary>
        /// <param name="xMax">Double: New x axis maximum</param>
        /// <param name="xMin">Double: New x axis minimum</param>
        /// <param name="yMax">Double: New y axis maximum</param>
        /// <param name="yMin">Double: New y axis minimum</param>
        /// <param name="gridChanged">Bool: Defines whether the grid has been changed</param>
        /// <param name="generalPlotSettingsChanged">Bool: Defines whether the plot has been subject to a general setting change, such as fonts</param>
        /// <param name="zoomChanged">Bool: Defines whether the plot has been subject to a zoom update</param>
        public AxisChangedEventArgs(float xMax, float xMin, float yMax, float yMin, bool midpointChanged, bool gridChanged, bool generalPlotSettingsChanged, bool zoomChanged)
        {
            this.gridChanged = gridChanged;
            this.midpointChanged = midpointChanged;
            this.generalPlotSettingsChanged = generalPlotSettingsChanged;
            this.zoomChanged = zoomChanged;
            this.xMax = xMax;
            this.xMin = xMin;
            this.yMax = yMax;
            this.yMin = yMin;
        }

        public bool ZoomChanged { get { return zoomChanged; } }

        /// <summary>
        /// The new unique zoom value of the y Axis, ignores the general maximum set
        /// </summary>
        public float YMax { get { return yMax; } }
        /// <summary>
        /// The new unique minimal y value of the constructed plot component, ignores the general minimum set
        /// </summary>
        public float YMin { get { return yMin; } }
        /// <summary>
        /// The new unique maximal x value of the constructed plot component, ignores the general maximum set
        /// </summary>
        public float XMax { get { return xMax; } }
        /// <summary>
        /// The new unique minimal x value of the constructed plot component, ignores the general minimum set
        /// </summary>
        public float XMin { get { return xMin; } }

        /// <summary>
        /// Returns true if the grid has been changed, false if not
        /// </summary>
        public bool GridChanged { get { return gridChanged; } }

        /// <summary>
        /// Returns true if the generall plot settings have been changed, false if not
        /// </summary>
        public bool GeneralPlotSettingsChanged { get { return generalPlotSettingsChanged; } }

        /// <summary>
        /// Returns true if the midpoint has been changed, false if not.
        /// </summary>
        public bool MidpointChanged { get { return midpointChanged; } }
    }
}
