/*
 * Contract for charts to save and restore named boolean settings under a chart key.
 */
using System.Collections.Generic;

namespace ChartLib.Elements
{
    public interface IStoreableChart
    {
        string getChartKey();
        void loadChartSettings(Dictionary<string, bool> settings);
        Dictionary<string, bool> getChartSettings();
    }
}
