using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Fensanix
{
    /// <summary>
    /// Reads the licence file and decrypts its text for RfidFactory's licence check.
    /// </summary>
    internal static class EncryptionUtils
    {
        /// <summary>
        /// Returns the file's text, or "" when there is no such file (no licence).
        /// </summary>
        internal static string readFile(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            return File.ReadAllText(path);
        }

        /// <summary>
        /// The text is Base64 of a 16-byte IV followed by AES-256-CBC cipher text, keyed with the
        /// SHA-256 of the key string. Empty text decrypts to "".
        /// </summary>
        internal static string decrypt(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText.Trim());
            if (data.Length == 0)
            {
                return "";
            }
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
