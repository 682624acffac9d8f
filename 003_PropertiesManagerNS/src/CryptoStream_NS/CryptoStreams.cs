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
        public CryptoReader(byte[] key, byte[] iv, string path)
            : base(new CryptoStream(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read), Aes.Create().CreateDecryptor(key, iv), CryptoStreamMode.Read), new UTF8Encoding(false))
        {
        }
    }
}
