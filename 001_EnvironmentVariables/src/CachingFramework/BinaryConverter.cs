/*
 * Converts values to bytes and reads them back from streams. The toByte overloads and write
 * produce the bytes, and the read* methods rebuild each value from exactly as many bytes as its
 * type takes. Every read goes through the loop in read, which keeps calling Stream.Read until the
 * block is full. Numbers use BitConverter's machine byte order and strings use UTF-8, so a reader
 * must ask for values in the same order they were written.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace CachingFramework
{
    /// <summary>
    /// Binary read/write of primitives, strings, arrays and serializable objects. Lengths are
    /// written by the callers as ints before variable-sized blocks.
    /// </summary>
    public static class BinaryConverter
    {
        public const int DOUBLESIZE = sizeof(double);

        public static byte[] toByte(this int value) { return BitConverter.GetBytes(value); }
        public static byte[] toByte(this double value) { return BitConverter.GetBytes(value); }
        public static byte[] toByte(this bool value) { return BitConverter.GetBytes(value); }
        public static byte[] toByte(this string value) { return Encoding.UTF8.GetBytes(value); }

        public static byte[] toByte(this double[] values)
        {
            // The byte length is the element count times DOUBLESIZE; e.g. 3 doubles give 24 bytes,
            // which BlockCopy copies raw.
            byte[] bytes = new byte[values.Length * DOUBLESIZE];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static void write(this Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads exactly length bytes into b (made anew) and returns it.
        /// </summary>
        public static byte[] read(this Stream stream, ref byte[] b, int length)
        {
            b = new byte[length];
            int done = 0;
            while (done < length)
            {
                // Read may return fewer bytes than asked, so the loop resumes at offset done; a
                // return of 0 means the stream ended before the block was full.
                int n = stream.Read(b, done, length - done);
                if (n <= 0)
                    throw new EndOfStreamException();
                done += n;
            }
            return b;
        }

        private static byte[] read(Stream stream, int length)
        {
            byte[] b = null;
            return read(stream, ref b, length);
        }

        public static int readInt(this Stream stream) { return BitConverter.ToInt32(read(stream, sizeof(int)), 0); }
        public static double readDouble(this Stream stream) { return BitConverter.ToDouble(read(stream, DOUBLESIZE), 0); }
        public static bool readBool(this Stream stream) { return BitConverter.ToBoolean(read(stream, sizeof(bool)), 0); }
        public static string readString(this Stream stream, int byteLength) { return Encoding.UTF8.GetString(read(stream, byteLength)); }

        public static double[] readDoubleArray(this Stream stream, int byteLength)
        {
            // byteLength is expected to be a multiple of DOUBLESIZE; e.g. 24 bytes give an array
            // of 3 doubles.
            double[] values = new double[byteLength / DOUBLESIZE];
            Buffer.BlockCopy(read(stream, byteLength), 0, values, 0, byteLength);
            return values;
        }

        public static byte[] objectToByte(this object value)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, value);
                return ms.ToArray();
            }
        }

        public static object readObject(this byte[] bytes, Type type)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                object value = new BinaryFormatter().Deserialize(ms);
                // A null result is returned without a type check; otherwise the object must be of
                // the given type or derived from it.
                if (value != null && !type.IsInstanceOfType(value))
                    throw new InvalidCastException(value.GetType() + " is not a " + type);
                return value;
            }
        }
    }
}
