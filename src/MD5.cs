/*
 * Returns the MD5 hash of a string's UTF-8 bytes as lowercase hexadecimal text.
 */
using System.Text;
using System.Security.Cryptography;


public class MD5  
{
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // PadLeft keeps the leading zero, so byte 0x0A becomes "0a" rather than "a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // MD5 always yields 16 bytes, which already give 32 characters, so this padding never
        // changes the result.
        return hashString.PadLeft(32, '0');
    }
}
