/*
 * Lists the two axes, X and Y, as values 0 and 1.
 */
namespace ChartLib.Elements
{
    public enum AdjustmentMode
    {
        X_Axis = 0,
        Y_Axis = 1,
    }
}
