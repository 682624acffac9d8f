/*
 * Lazily creates a single controller that builds line chart frames after enabling visual styles,
 * and runs a given form as the application's message loop through Application.Run, which blocks
 * until that form closes.
 */
using ChartLib.Elements;
using System.Windows.Forms;

namespace ChartLib.Controller
{
    public class ChartController
    {
        private static ChartController instance;

        private static void Main(string[] args)
        {
        }

        private ChartController()
        {

        }

        public static ChartController getInstance()
        {
            if (instance == null)
            {
                instance = new ChartController();
            }

            return instance;
        }

        public LineChartFrame buildLineChartFrame()
        {
            Application.EnableVisualStyles();
            return new LineChartFrame();
        }

        public void show(Form f)
        {
            Application.Run(f);
        }
    }
}
