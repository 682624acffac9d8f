/*
 * Lets a 2D float array be read and written either by row and column or by one row-major flat
 * index. Both fields share a single storage slot.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EnvironmentVariables
{
    [StructLayout(LayoutKind.Explicit)]
    public struct FloatArrayMap1D
    {
        [FieldOffset(0)]
        float[,] data;
        [FieldOffset(0)]
        private float[] data1D;

        /// <summary>
        /// Both fields sit at offset 0, so assigning data after data1D overwrites that slot, and
        /// both then refer to the passed array.
        /// </summary>
        public FloatArrayMap1D(float[,] data)
        {
            data1D = new float[data.GetLength(1)];
            this.data = data;
        }

        public float[,] OriginalData
        {
            get
            {
                return data;
            }

        }
        /// <summary>
        /// Reads the length through the overlapping 1D view instead of calling GetLength on the 2D
        /// field.
        /// </summary>
        public int Length
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data1D.Length; }
        }

        /// <summary>
        /// Maps a flat index row-major: with 4 columns, index 9 becomes row 9 / 4 = 2, column 9 % 4
        /// = 1.
        /// </summary>
        public float this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data[index / data.GetLength(1), index % data.GetLength(1)]; }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data[index / data.GetLength(1), index % data.GetLength(1)] = value; }
        }


        public float this[int index1, int index2]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return data[index1, index2]; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set { data[index1, index2] = value; }
        }
    }
}
