using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CryptoStream_NS
{
    /// <summary>
    /// Writes UTF-8 text to a file encrypted with AES (CBC, PKCS7) under the given 32-byte key and
    /// 16-byte initialisation vector.
    /// </summary>
    public class CryptoWriter : StreamWriter
    {
        public CryptoWriter(byte[] key, byte[] iv, string path)
            : base(new CryptoStream(new FileStream(path, FileMode.Create, FileAccess.Write), Aes.Create().CreateEncryptor(key, iv), CryptoStreamMode.Write), new UTF8Encoding(false))
        {
        }
    }

    /// <summary>
    /// Reads the text of a file written by CryptoWriter with the same key and vector.
    /// </summary>
    public class CryptoReader : StreamReader
    {
        private readonly FileStream file;

        public CryptoReader(byte[] key, byte[] iv, string path) : this(key, iv, new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
        }

        private CryptoReader(byte[] key, byte[] iv, FileStream file)
            : base(new CryptoStream(file, Aes.Create().CreateDecryptor(key, iv), CryptoStreamMode.Read), new UTF8Encoding(false))
        {
            this.file = file;
        }

        /// <summary>
        /// Closing a stream over a file that CryptoWriter did not write fails on its last block;
        /// closing ignores that and closes the file.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
            file.Dispose();
        }
    }
}
