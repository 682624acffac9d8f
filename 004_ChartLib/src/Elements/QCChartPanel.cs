using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using ChartLib.Coloring;
using TagManager;
using GuiTemplates;

namespace ChartLib.Elements
{
    public class QCChartPanel : GenericBGSChartPanel
    {
        //static member to hold a single instance of the tooltip whose text we can change as needed
        private static ToolTip plottingToolTip = new TooltipTemplate(null);

        //For holding Event Tag Info
        private EventTagDataSet tagData;

        //to check what tooltip we last looked at to avoid re-writing the tooltip every time the mouse moves but doesn't exit
        private Object lastObject;

        //for generating distinct colors for the candidate series
        protected ColorGenerator q = new ColorGenerator();

        public QCChartPanel(string chartKeyName = null) : base(chartKeyName)
        {
            //Hookup mouse move event to the standard MouseMove event in graphControl
            graphControl.MouseMove -= graphControl_MouseMove;
            // Removing before adding keeps the handler from being attached twice.
            graphControl.MouseMove += graphControl_MouseMove;
        }

        private void graphControl_MouseMove(object sender, MouseEventArgs e)
        {
            // One static tooltip is shared by every panel, so its text and title change with
            // whichever panel the pointer is over.
            plottingToolTip.ShowAlways = true;

            //use tooltip to show info about event tags
            Object nearest; int ind;
            using (Graphics graphics = this.CreateGraphics())
            if (GraphPane.FindNearestObject(new PointF(e.X, e.Y),
                graphics, out nearest, out ind))
            {
                if (nearest is TextObj)
                {
                    TextObj text = (TextObj)nearest;

                    // Only labels whose Tag holds an event tag name get a tooltip; other text
                    // objects are skipped.
                    string name = (string)text.Tag;
                    if (name != null)
                    {
                        EventTagEntry eTag = TagManager.TagManager.getInstance().getEventTag(name);

                        plottingToolTip.ToolTipTitle = eTag.getName();

                        //write the tooltip again only if we have new text (i.e. the mouse moved to a new tag)
                        if (nearest != lastObject)
                        {
                            // An empty description is swapped for a single space, because the
                            // tooltip does not appear for empty text.
                            plottingToolTip.Show(eTag.Description == "" ? " " : eTag.Description, graphControl,
                                e.X + 10, e.Y + 10);
                        }

                        // Remembering the label means moving within it does not re-show the
                        // tooltip at each pointer position.
                        lastObject = nearest;
                    }
                }
            }
            else
            {
                // Leaving every object clears the remembered label, so returning to the same one
                // shows its tooltip again.
                lastObject = null;
                plottingToolTip.Hide(graphControl);
                plottingToolTip.RemoveAll();
            }
        }

        //method to render the event tags into the chart
        protected void renderEventTagsSingleRun(List<string> tags)
        {
            getZoom();

            double minX;

            // Labels stack upward in chart-fraction units from 0.05, each 0.03 higher, at 10%
            // across the chart.
            minX = .1;
            double  delta = .03, starty = 0.05;
            var colors = q.getColors(tags.Count);
            for (int i = 0; i < tags.Count; i++)
            {
                var tag = tags[i];

                var eTag = TagManager.TagManager.getInstance().getEventTag(tag);

                // Unknown tags are skipped and leave no gap, though the colour index still
                // advances.
                if (eTag != null)
                {
                    string label = eTag.PlotAnnotation;

                    ((TextObj)this.addTextItem(label, minX, starty, CoordType.ChartFraction, colors[i]))
                        .Tag = eTag.getName();

                    // A 0.01-wide dot is placed beside the start of each label in the same colour.
                    this.addEllipseItem(minX + 0.005, starty- 0.005, 0.01, 0.01, CoordType.ChartFraction, colors[i], colors[i], tag);
                    starty += delta;
                }
            }
        }

        //method to render the event tags into the chart
        protected void renderEventTags(Dictionary<string, List<double>> eventTagLocations, double minX, double maxX, double minY, double maxY)
        {
            //determine the delta's
            double xrange = maxX - minX;
            double yrange = maxY - minY;

            // For a 0-100 x range the label sits 2 units left of minX; for a 0-50 y range rows
            // start at 55 and step 1.25.
            double deltax = xrange / 50;
            double deltay = yrange / 10;
            double yoffset = yrange / 40;

            //And the starting point for the tag labels
            double ystart = maxY + deltay;

            //for each tag, make the pointpair list and line item
            var colors = q.getColors(eventTagLocations.Keys.Count);
            // Taking the keys once as an array lets the colour index and the tag line up by
            // position.
            var keys = eventTagLocations.Keys.ToArray();
            for (int i = 0; i < eventTagLocations.Count; i++)
            {
                var tag = keys[i];

                var eTag = TagManager.TagManager.getInstance().getEventTag(tag);

                if (eTag != null)
                {
                    string label = eTag.PlotAnnotation;

                    //add the text label
                    ((TextObj)this.addTextItem(label, new XDate(minX - deltax), ystart, CoordType.AxisXY2Scale, colors[i]))
                        .Tag = eTag.getName();

                    //make the plotted markers
                    PointPairList l = new PointPairList();
                    foreach (double xVal in eventTagLocations[tag])
                    {
                        l.Add(xVal, ystart);
                    }

                    // Markers are drawn as filled circles with no connecting line, one row per tag
                    // at that tag's label height.
                    LineItem squares = this.graphPane.AddCurve("", l, colors[i], SymbolType.Circle);
                    squares.Line.IsVisible = false;
                    squares.Symbol.Fill = new Fill(colors[i]);
                    squares.Symbol.IsAntiAlias = true;
                    
                    ystart += yoffset;
                }
            }
        }

        
    }
}
