using System;
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace GuiTemplates 
{
    public class GridViewWithTimeDelayTemplate : GridViewTemplate
    {
        private Timer timer = new Timer();
        private uint delay = 800;
        private bool enableDelay = true;

        public GridViewWithTimeDelayTemplate() : this(800)
        {
        }

        /// <summary>
        /// Sets the interval and hooks the tick handler; the default constructor comes here too.
        /// </summary>
        public GridViewWithTimeDelayTemplate(uint delayInMS) : base()
        {
            delay = delayInMS;
            timer.Tag = delay;
            timer.Interval = 100;
            timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Tag holds the remaining milliseconds. Each 100 ms tick subtracts the interval, and
            // at zero or below the timer stops and the filter change is raised.
            if ((int)timer.Tag <= 0)
            {
                timer.Stop();
                base.OnFilterChanged(sender, null);
            }
            else
            {
                timer.Tag = (int)timer.Tag - timer.Interval;
            }
        }

        /// <summary>
        /// Each filter change restarts the countdown, so the filter is applied once, after the
        /// changes pause.
        /// </summary>
        protected override void OnFilterChanged(object sender, EventArgs e)
        {
            if (enableDelay)
            {
                timer.Tag = (int)delay;
                timer.Start();
            }
            else
            {
                base.OnFilterChanged(sender, e);
            }
        }

        public uint Delay { get { return delay; } set { delay = value; } }

        public bool EnableDelay { get { return enableDelay; } set { enableDelay = value; } }
    }
}
