using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace EnvironmentVariables
{
    public static class Util
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Text that is, or is on the way to be, a decimal (or whole) number while it is typed.
        /// </summary>
        public static readonly Regex FLOAT_REGEX = new Regex(@"^-?\d*([.,]\d*)?$");
        public static readonly Regex INT_REGEX = new Regex(@"^-?\d*$");

        /// <summary>
        /// Reads a number written with either '.' or ',' as the decimal separator, whatever the
        /// current culture is.
        /// </summary>
        public static double SafeParse(this string value)
        {
            return double.Parse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static bool TrySafeParse(string value, bool allowNaN, out double result)
        {
            result = double.NaN;
            if (value == null || !double.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return false;
            return allowNaN || !double.IsNaN(result);
        }

        /// <summary>
        /// Sorts all arrays in place by the values of the first one, keeping them aligned.
        /// </summary>
        public static void MultiSort(params double[][] arrays)
        {
            int[] order = Enumerable.Range(0, arrays[0].Length).OrderBy(i => arrays[0][i]).ToArray();
            foreach (double[] array in arrays)
            {
                double[] copy = (double[])array.Clone();
                for (int i = 0; i < order.Length; i++)
                    array[i] = copy[order[i]];
            }
        }

        public static IEnumerable<T> Invert<T>(this T[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
                yield return values[i];
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            lock (random)
            {
                for (int i = list.Count - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    T tmp = list[i];
                    list[i] = list[j];
                    list[j] = tmp;
                }
            }
        }

        /// <summary>
        /// True for a boxed or plain number that is neither NaN nor infinite.
        /// </summary>
        public static bool IsNumber(this object value)
        {
            if (value is double d) return !double.IsNaN(d) && !double.IsInfinity(d);
            if (value is float f) return !float.IsNaN(f) && !float.IsInfinity(f);
            return value is int || value is long || value is short || value is byte || value is sbyte
                || value is uint || value is ulong || value is ushort || value is decimal;
        }
    
        public static int getNumberOfProcessors()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// Sets (or clears) bit number bit of mask.
        /// </summary>
        public static void setBSP1Flag(bool value, int bit, ref UInt64 mask)
        {
            if (value)
                mask |= 1UL << bit;
            else
                mask &= ~(1UL << bit);
        }

        /// <summary>
        /// Lets this process run only on the cores whose bits are set.
        /// </summary>
        public static void setCPUAffinity(UInt64 mask)
        {
            Process.GetCurrentProcess().ProcessorAffinity = (IntPtr)(long)mask;
        }

        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();

        /// <summary>
        /// Opens a console window for the output of a windowed program on Windows; elsewhere the
        /// program's standard streams are its console already.
        /// </summary>
        public static void AllocateConsole()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                AllocConsole();
        }
    
        /// <summary>
        /// Opens the user manual ("User Manual.pdf" in the program's folder or the one above it) in
        /// the system's viewer, when it is there.
        /// </summary>
        public static void CallHelp()
        {
            string dir = FileUtil.getStartupPath();
            string manual = new[] { dir, System.IO.Path.Combine(dir, "..") }.Select(d => System.IO.Path.Combine(d, "User Manual.pdf")).FirstOrDefault(System.IO.File.Exists);
            if (manual != null)
                Process.Start(manual);
        }
    }
}
