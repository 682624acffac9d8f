/*
 * Formats axis values as magnitudes, scaling positive values by one factor and negative values by
 * another, so each half of an axis reads against its own maximum. Values below 10000 print with
 * one decimal, and larger ones in general format with two significant digits.
 */
using System;

namespace ChartLib.CustomAxis
{
    /// <summary>
    /// This scale can be used to map two different scales either to the same origin.
    /// </summary>
    public class MirroredRelativeAxisScale : ICustomAxisScale
    {
        private float maxPositive;
        private float maxNegative;
        private bool inPercent;

        public MirroredRelativeAxisScale(float maxPositive, float maxNegative, bool inPercent)
        {
            this.maxNegative = maxNegative;
            this.maxPositive = maxPositive;
            this.inPercent = inPercent;
        }

        public string getScaleValue(double originalValue, bool isScaleFormatEvent)
        {
            double scaledValue = calculateScaledValue(originalValue);
            if (scaledValue < 10000)
            {
                return scaledValue.ToString("F1");
            }
            else
            {
                return scaledValue.ToString("G2");
            }
        }

        public double calculateScaledValue(double originalValue)
        {
            double scaledValue = originalValue;
            if (originalValue < 0)
            {
                // With inPercent true and maxNegative 50, -20 becomes 20 / 100 * 50 = 10; zero
                // matches neither branch and stays 0.
                scaledValue = Math.Abs(originalValue) / (inPercent ? 100 : 1) * maxNegative;
            }
            else if (originalValue > 0)
            {
                scaledValue = Math.Abs(originalValue) / (inPercent ? 100 : 1) * maxPositive;
            }
            return scaledValue;
        }

        public float MaxPositive { get { return maxPositive; } }

        public float MaxNegative { get { return maxNegative; } }
    }
}
