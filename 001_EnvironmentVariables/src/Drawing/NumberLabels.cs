using System;
using System.Globalization;

namespace EnvironmentVariables.Drawing
{
    public static class NumberLabels
    {
        /// <summary>
        /// A number as drawn in labels: up to three decimals, or in exponent form when very large
        /// or very small.
        /// </summary>
        public static string ToFormattedString(this double value)
        {
            double abs = Math.Abs(value);
            string format = abs >= 1e5 || (abs > 0 && abs < 1e-3) ? "0.##E+0" : "0.###";
            return value.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
