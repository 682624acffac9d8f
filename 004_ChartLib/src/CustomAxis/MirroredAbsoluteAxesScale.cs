using System;

namespace ChartLib.CustomAxis
{
    /// <summary>
    /// This class provides the behavior of a linear scale, but uses the absolute value rather than the sign.
    /// </summary>
    public class MirroredAbsoluteAxesScale : ICustomAxisScale
    {
        /// <summary>
        /// Signs are dropped, so -5 and 5 both label as 5.0; from 10000 up uses two significant
        /// digits.
        /// </summary>
        public string getScaleValue(double originalValue, bool isScaleFormatEvent)
        {
            double value = Math.Abs(originalValue);
            if (value < 10000)
            {
                return value.ToString("F1");
            }
            else
            {
                return value.ToString("G2");
            }
        }
    }
}
