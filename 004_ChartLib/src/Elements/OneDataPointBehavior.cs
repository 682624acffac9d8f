/*
 * Chooses whether a single data point renders as a point or a bar.
 */
namespace ChartLib.Elements
{
    public enum OneDataPointBehavior
    {
        ShowPoint = 0,
        ShowBar = 1,
    }
}
