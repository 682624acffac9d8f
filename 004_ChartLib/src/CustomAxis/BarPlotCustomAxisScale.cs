/*
 * Maps exact axis values to fixed labels, copying the given dictionary at construction so later
 * changes to it have no effect; a value without an entry is shown as its default ToString text.
 */
using System.Collections.Generic;

namespace ChartLib.CustomAxis
{
    /// <summary>
    /// This class maps axis values to custom labels.
    /// </summary>
    public class BarPlotCustomAxisScale : ICustomAxisScale
    {
        private Dictionary<double, string> axisLabelMap = new Dictionary<double, string>();

        public BarPlotCustomAxisScale(Dictionary<double, string> map)
        {
            foreach (KeyValuePair<double, string> entry in map)
            {
                axisLabelMap[entry.Key] = entry.Value;
            }
        }

        public string getScaleValue(double originalValue, bool isScaleFormatEvent)
        {
            string retVal = null;
            // The lookup needs an exact double match, so 2.0000001 does not find a label stored
            // for 2.
            if (!axisLabelMap.TryGetValue(originalValue, out retVal))
            {
                return originalValue.ToString();
            }
            else
            {
                return retVal;
            }
        }

    }
}
