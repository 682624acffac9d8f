/*
 * Draws box plots on a ZedGraph pane: callers add SimpleBoxPlotDataEntry objects, and refreshChart
 * then rebuilds the whole pane from them. Each refresh clears curves and graph objects and
 * restores the boxes recorded by addBoxItem. Through processDataSet it draws whisker, cap, box and
 * outlier objects for each entry. It then adds a grey Q1 to Q3 band, a median line, optional mean
 * diamonds and an invisible scaling curve. The shared log flag switches all values to base-10
 * logs, and the bounds gathered in minX, maxX, minY and maxY go to framePlot at the end.
 */
using GuiTemplates.DataStructure.CollectionExtensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using PelbeRex.Stats;
using GuiTemplates.Controls.GradientChartLib;
using GuiTemplates.Coloring;
using GuiTemplates;
using EnvironmentVariables;

namespace ChartLib.Elements.BoxPlot
{
    /// <summary>
    /// This Class can create a simple box plot.
    /// </summary>
    public class SimpleBoxPlotPanel : AFramedChartPanel
    {
        /// <summary>
        /// Holds only valid entries, in insertion order; refreshChart sorts a copy by x for the
        /// band and median line but keeps this order for plotObjects and tooltips.
        /// </summary>
        protected List<SimpleBoxPlotDataEntry> chartData = new List<SimpleBoxPlotDataEntry>();

        /// <summary>
        /// The Zedgraph objects of the box plot.
        /// </summary>
        protected List<GraphObj> graphElements = new List<GraphObj>();

        private bool useLogScale = false;
        protected ToolStripMenuItem useLogScaleItem = new ToolStripMenuItem("Use Log Scale");
        private List<ToolStripItem> customMenuItems = new List<ToolStripItem>();

        protected double opacity = 1;


        /// <summary>
        /// One item per entry, indexed like chartData, rebuilt by each refresh that has data.
        /// </summary>
        private BoxPlotItem[] plotObjects = null;
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Reset at the start of each refresh and widened by processDataSet and the band loop.
        /// </summary>
        private double maxX = double.MinValue;
        private double maxY = double.MinValue;
        private double minX = double.MaxValue;
        private double minY = double.MaxValue;

        /// <summary>
        /// This Constructor creates a new box plot panel.
        /// </summary>
        /// <param name="opacity">double: Opacity of the plot.</param>
        /// <param name="allowComments">bool: Defines if comments are allowed.</param>
        /// <param name="logScale">bool: Defines if the log scale is used initially.</param>
        /// <param name="logToggle">bool: Defines if the log scale can be toggled via the menu.</param>
        public SimpleBoxPlotPanel(double opacity = 1, bool allowComments = true, bool logScale = false, bool logToggle = false) : base(null)
        {
            this.allowComments = allowComments;
            this.opacity = opacity;
            useLogScale = logScale;
            this.logToggle = logToggle;
            // The menu item is offered only when toggling is allowed, and its check mark starts
            // from the initial log flag.
            if (logToggle)
            {
                this.useLogScaleItem.Checked = useLogScale;
                customMenuItems.Add(useLogScaleItem);
            }
        }

        /// <summary>
        /// This method initializes the current graphPane.
        /// </summary>
        protected override void initGraphPane()
        {
            base.initGraphPane();

            this.graphPane.Title.Text = "";
            this.graphPane.Legend.IsVisible = false;

            this.setFontSize(12);

            // Removing before adding keeps a single handler attached even if initGraphPane runs
            // more than once.
            useLogScaleItem.Click -= new System.EventHandler(useLogScaleItem_Click);
            useLogScaleItem.Click += new System.EventHandler(useLogScaleItem_Click);

            toolTip.InitialDelay = 100;
            this.setAllowScrollZooming(true);
            toolTip.ShowAlways = true;
            toolTip.UseAnimation = false;
            toolTip.UseFading = false;
        }

        public string getToolTipForIndex(int index)
        {
            // The index follows chartData insertion order, not x order; an out-of-range index or a
            // call before the first refresh yields an empty string.
            if (plotObjects != null && index >= 0 && index < plotObjects.Length)
            {
                return plotObjects[index].Annotation;
            }
            return "";
        }

        private bool showOutliers = true;
        private bool showMean = true;

        /// <summary>
        /// If true then the outliers are drawn.
        /// </summary>
        public bool ShowOutliers
        {
            get { return showOutliers; }
            // Both setters redraw at once through refreshChart.
            set { showOutliers = value; refreshChart(); }
        }

        public bool ShowMean
        {
            get { return showMean; }
            set { showMean = value; refreshChart(); }
        }

        /// <summary>
        /// Adds the provided entry to the plot.
        /// </summary>
        public void addChartData(SimpleBoxPlotDataEntry entry)
        {
            // Entries with fewer than two values or a null float array are dropped without notice.
            if (entry.IsValid)
            {
                chartData.Add(entry);
            }
        }

        /// <summary>
        /// Extensions of the box item to record them for future refreshes.
        /// </summary>
        public override BoxObj addBoxItem(double x, double y, double width, double height, CoordType coordType, Color lineColor, Color fillColor, DashStyle dashStyle)
        {
            BoxObj graphObject = base.addBoxItem(x, y, width, height, coordType, lineColor, fillColor, dashStyle);

            // Recorded so refreshChart can put these boxes back after clearing the pane's object
            // list.
            graphElements.Add(graphObject);

            return graphObject;
        }

        int maxXAxisLabelLength = 14;
        public int MaxXAxisLabelLength
        {
            get { return maxXAxisLabelLength; }
            set { maxXAxisLabelLength = value; }
        }

        bool allowComments = true;
        bool logToggle = true;
        /// <summary>
        /// Clears the chart.
        /// </summary>
        public void clear()
        {
            // Only the entries are dropped; recorded boxes stay, and the pane keeps its objects
            // until the next refreshChart.
            chartData.Clear();
        }
        private void useLogScaleItem_Click(object sender, EventArgs e)
        {
            // The check mark leads: the flag copies it, then the chart redraws.
            this.useLogScaleItem.Checked = !useLogScaleItem.Checked;
            useLogScale = useLogScaleItem.Checked;
            refreshChart();
        }

        public void setCustomMenuStripItems(IEnumerable<ToolStripItem> items)
        {
            // A null list leaves the menu empty, without the log toggle.
            customMenuItems.Clear();

            if (items != null)
            {
                customMenuItems.AddRange(items);
                if (logToggle)
                {
                    this.useLogScaleItem.Checked = useLogScale;
                    customMenuItems.Add(useLogScaleItem);
                }
            }
        }

        protected override List<ToolStripItem> getDerivedPlotSpecificMenuItems()
        {
            return customMenuItems;
        }

        /// <summary>
        /// Refreshes the chart with the new values.
        /// </summary>
        public override void refreshChart()
        {
            // The object list is rebuilt from scratch each time, so objects from an earlier
            // refresh do not pile up.
            this.graphPane.CurveList.Clear();

            this.graphPane.GraphObjList.Clear();
            this.graphPane.GraphObjList.AddRange(graphElements);
            maxX = double.MinValue;
            maxY = double.MinValue;
            minX = double.MaxValue;
            minY = double.MaxValue;

            int cD = 0;

            int count = chartData.Count;

            // With no data the pane stays cleared and framePlot is not called.
            if (count == 0)
            {
                return; //break here as there is nothing left to do here
            }

            plotObjects = new BoxPlotItem[chartData.Count];

            //adding the different datasets
            double[] xValues = new double[chartData.Count];
            double[] mean = new double[chartData.Count];
            // A local copy is turned off for this refresh if any entry's mean is NaN, for example
            // one built from summary values, without changing the ShowMean setting.
            bool showMean = this.showMean;

            var orderedData = chartData.OrderBy(x => x.x).ToList();
            int entries = orderedData.Count();

            var xAxisValues = orderedData.Select(x => x.x).ToList();
            // The x span of all entries; 1% of it is the width of the whisker caps, so x from 1 to
            // 5 gives caps 0.04 wide.
            double diff = xAxisValues.Count > 0 ? xAxisValues.Max() - xAxisValues.Min() : 0;

            foreach (SimpleBoxPlotDataEntry entry in chartData)
            {
                plotObjects[cD] = processDataSet(entry, diff / 100);
                xValues[cD] = entry.x;
                mean[cD] = entry.Mean(useLogScale);
                showMean = showMean && !double.IsNaN(mean[cD]);
                cD++;
            }

            //adding the trendline
            double[] trendLineXValue = new double[2 * entries];
            double[] trendLineYValue = new double[2 * entries];
            double[] medianyVal = new double[entries];

            // The overall data min and max, outliers included, feed the invisible scaling curve so
            // the autoscaled y axis covers every value.
            double min = orderedData.Min(d => d.Min(useLogScale));
            double max = orderedData.Max(d => d.Max(useLogScale));

            for (int i = 0; i < entries; i++)
            {
                trendLineXValue[i] = orderedData[i].x;

                minX = Math.Min(trendLineXValue[i], minX);
                maxX = Math.Max(trendLineXValue[i], maxX);

                trendLineYValue[i] = orderedData[i].Q3(useLogScale);

                // Q1 and Q3 widen the y bounds on top of the whisker bounds set in processDataSet.
                minY = Math.Min(orderedData[i].Q1(useLogScale), minY);
                maxY = Math.Max(orderedData[i].Q3(useLogScale), maxY);

                medianyVal[i] = orderedData[i].Median(useLogScale);
            }
            // The band polygon walks Q3 left to right, then Q1 right to left: for x 1, 2, 3 the
            // points are (1,Q3) (2,Q3) (3,Q3) (3,Q1) (2,Q1) (1,Q1), which closes it around the
            // boxes.
            for (int i = entries - 1; i >= 0; i--)
            {
                trendLineXValue[entries + i] = orderedData[entries - 1 - i].x;
                trendLineYValue[entries + i] = orderedData[entries - 1 - i].Q1(useLogScale);
            }

            PolyObj poly = addPolynom(trendLineXValue, trendLineYValue, CoordType.AxisXYScale, TemplateColors.TELVOTRO_GREY, TemplateColors.TELVOTRO_GREY, System.Drawing.Drawing2D.DashStyle.Solid);
            poly.ZOrder = ZOrder.F_BehindGrid;

            // The scaling curve reaches 10% of the x range beyond the outer entries so the first
            // and last boxes are not cut at the edges; its zero width and transparent color keep
            // it out of sight.
            double dx = (maxX - minX) * 0.1;
            var invisibleCurveForScale = graphPane.AddCurve("", new double[] { minX - dx, maxX + dx }, new double[] { min, max }, Color.Transparent);
            invisibleCurveForScale.Line.Width = 0f;

            // The first half of the band x values is the sorted x list, so the median line runs
            // left to right through the medians.
            LineItem medianLine = graphPane.AddCurve("", trendLineXValue.Take(entries).ToArray(), medianyVal, Color.Black, SymbolType.None);
            medianLine.Line.IsVisible = true;
            medianLine.Line.Style = DashStyle.Solid;
            medianLine.Line.Width = 1;

            if (showMean)
            {
                // Only diamond symbols are shown; with the line hidden, the unsorted order of
                // xValues does not matter.
                ZedGraph.LineItem meanLine = graphPane.AddCurve("", xValues, mean, TemplateColors.TELVOTRO_RED, SymbolType.Diamond);
                meanLine.Symbol.Size = 7.2f;
                meanLine.Line.IsVisible = false;
            }

            // The stored label stays plain and only the shown title gets the Log10 prefix, so
            // switching back restores it.
            if (useLogScale && !string.IsNullOrEmpty(yAxisLabel))
            {
                this.graphPane.YAxis.Title.Text = "Log10 (" + yAxisLabel + ")";
            }
            else if (!string.IsNullOrEmpty(yAxisLabel))
            {
                this.graphPane.YAxis.Title.Text = yAxisLabel;
            }

            this.framePlot(maxX, minX, maxY, minY);
        }

        public ZedGraphControl getGraphControl()
        {
            return graphControl;
        }

        public bool AllowLogToggle
        {
            get
            {
                return logToggle;
            }
            set
            {
                logToggle = value;
                // Removing first keeps at most one copy of the log item in the menu.
                customMenuItems.Remove(useLogScaleItem);
                if (logToggle)
                {
                    customMenuItems.Add(useLogScaleItem);

                }
            }
        }

        /// <summary>
        /// Does not redraw; call refreshChart afterwards.
        /// </summary>
        public bool UseLogScale { get { return useLogScale; } set { useLogScale = value; useLogScaleItem.Checked = value; } }

        public bool ShowTrendLine { get; set; }

        public string Title { get { return graphPane.Title.Text; } set { graphPane.Title.Text = value; } }

        /// <summary>
        /// Returns null for an invalid entry. The box and median line are added with IsVisible
        /// false and handed to the BoxPlotItem together with the whisker and cap lines.
        /// </summary>
        internal BoxPlotItem processDataSet(SimpleBoxPlotDataEntry entry, double width)
        {
            if (entry.IsValid)
            {
                //the first item is a box that holds all the data
                double xValue = entry.x;

                minX = Math.Min(minX, xValue);
                maxX = Math.Max(maxX, xValue);

                double max = entry.getUpperWhiskers(UseLogScale);
                double min = entry.getLowerWhiskers(UseLogScale);

                // NaN or infinite whisker values are left out of the y bounds.
                maxY = (!double.IsNaN(max) && !double.IsInfinity(max)) ? Math.Max(maxY, max) : maxY;
                minY = (!double.IsNaN(min) && !double.IsInfinity(min)) ? Math.Min(minY, min) : minY;

                //now all the single values
                LineObj line = new LineObj(entry.BoxBorderColor, xValue, entry.Median(UseLogScale), xValue + 0.8, entry.Median(UseLogScale));
                line.Line.Width = 2;
                line.IsClippedToChartRect = true;
                line.ZOrder = ZOrder.E_BehindCurves;
                line.IsVisible = false;
                this.graphPane.GraphObjList.Add(line);
                //the q3-q1 box part
                BoxObj BoxObject = new BoxObj(xValue, entry.Q3(UseLogScale), 0.8, entry.Q3(UseLogScale) - entry.Q1(UseLogScale), entry.BoxBorderColor, entry.BoxFillColor);
                BoxObject.IsClippedToChartRect = true;
                BoxObject.ZOrder = ZOrder.E_BehindCurves;
                BoxObject.IsVisible = false;
                this.graphPane.GraphObjList.Add(BoxObject);

                //the line with the dashes
                LineObj lineTMP = new LineObj(xValue, entry.getLowerWhiskers(UseLogScale), xValue, entry.getUpperWhiskers(UseLogScale));
                lineTMP.Line.Style = DashStyle.Dash;
                lineTMP.IsClippedToChartRect = true;
                lineTMP.ZOrder = ZOrder.F_BehindGrid;
                this.graphPane.GraphObjList.Add(lineTMP);

                //the two small lines as boundaries
                LineObj lineStart = new LineObj(xValue - 0.5 * width, entry.getLowerWhiskers(UseLogScale), xValue + 0.5 * width, entry.getLowerWhiskers(UseLogScale));
                lineStart.IsClippedToChartRect = true;
                lineStart.ZOrder = ZOrder.E_BehindCurves;
                this.graphPane.GraphObjList.Add(lineStart);

                LineObj lineEnd = new LineObj(xValue - 0.5 * width, entry.getUpperWhiskers(UseLogScale), xValue + 0.5 * width, entry.getUpperWhiskers(UseLogScale));
                lineEnd.IsClippedToChartRect = true;
                lineEnd.ZOrder = ZOrder.E_BehindCurves;
                this.graphPane.GraphObjList.Add(lineEnd);

                if (showOutliers)
                {
                    addExtremeValues(entry.getMaxValues(UseLogScale), xValue);
                    addExtremeValues(entry.getMinValues(UseLogScale), xValue);
                }


                BoxPlotItem item = new BoxPlotItem(BoxObject, line, lineTMP, lineStart, lineEnd, entry.Label, entry.Comment);
                // The tooltip text appends Q1, median, Q3 and mean in the current scale to the
                // annotation the BoxPlotItem starts with.
                item.Annotation = item.Annotation + "Q1: \t" + entry.Q1(UseLogScale).autoDoubleToString();
                item.Annotation = item.Annotation + "\nMedian:\t" + entry.Median(UseLogScale).autoDoubleToString();
                item.Annotation = item.Annotation + "\nQ3: \t" + entry.Q3(UseLogScale).autoDoubleToString();
                item.Annotation = item.Annotation + "\nMean: \t" + entry.Mean(UseLogScale).autoDoubleToString();
                return item;
            }
            return null;
        }

        private void addExtremeValues(double[] values, double x)
        {
            if (values != null && values.Length > 0)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Each outlier is drawn as an "o" text mark at its value, in a fixed-width
                    // font without border or fill.
                    TextObj tObj = new TextObj("o", x, values[i]);
                    tObj.ZOrder = ZOrder.E_BehindCurves;
                    tObj.IsClippedToChartRect = true;
                    tObj.FontSpec.Family = "Courier New";
                    tObj.FontSpec.Border.IsVisible = false;
                    tObj.FontSpec.Fill.IsVisible = false;
                    this.graphPane.GraphObjList.Add(tObj);
                }
            }
        }
    }
}
