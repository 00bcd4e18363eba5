/*
 * Turns text into base64 AES cipher text and back for the game's data files, with a key and IV
 * fixed once from one passphrase. Each call builds a fresh Aes object with that same pair, so
 * whatever Encrypt writes, Decrypt reads back.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// AES encryption of the game's data files, as base64. The same text always gives the same
    /// cipher text, so a data file is rewritten only when its content changes.
    /// </summary>
    public static class AES
    {
        private const string PASSPHRASE = "garage-data-files";
        /// <summary>
        /// The 32-byte SHA-256 digest becomes the key, so this is AES-256. The IV is the first 16
        /// bytes of a second digest taken over a prefixed passphrase.
        /// </summary>
        private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));
        private static readonly byte[] _iv = SHA256.HashData(Encoding.UTF8.GetBytes("iv:" + PASSPHRASE))[..16];

        public static string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.IV = _iv;
                using (var output = new MemoryStream())
                {
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    // The output is read only after the CryptoStream's using block ends, because
                    // closing that stream writes the last, padded block. With the default PKCS7
                    // padding, 5 bytes of text become 16 bytes, which is 24 base64 characters.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            // Trim drops surrounding whitespace, such as a trailing newline. Text that is not
            // base64 throws FormatException.
            var data = Convert.FromBase64String(cipherText.Trim());
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.IV = _iv;
                using (var input = new MemoryStream(data))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
