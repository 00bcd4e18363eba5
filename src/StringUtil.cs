/*
 * Extension methods that turn a string into Base64 DES ciphertext and back, using the static key
 * and IV. Decrypt reverses Crypt only when both use the same key, IV and UTF-16 text encoding.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Utils with string methods.
/// </summary>
public static class StringUtil
{
    static byte[] key = { 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80 };
    static byte[] iv = { 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80 };

    public static string Crypt(this string text)
    {
        var des = DES.Create();
        var ct = des.CreateEncryptor(key, iv);

        // Encoding.Unicode is UTF-16, so "ab" gives 4 bytes. Padding fills one 8-byte DES block,
        // which becomes 12 Base64 characters.
        var b = System.Text.Encoding.Unicode.GetBytes(text);
        var encText = ct.TransformFinalBlock(b, 0, b.Length);

        return Convert.ToBase64String(encText);
    }

    public static string Decrypt(this string text)
    {
        var des = DES.Create();
        var ct = des.CreateDecryptor(key, iv);

        // Text that is not Base64 throws FormatException here, and data that does not decrypt
        // cleanly throws from TransformFinalBlock.
        var b = Convert.FromBase64String(text);
        var decText = ct.TransformFinalBlock(b, 0, b.Length);

        return System.Text.Encoding.Unicode.GetString(decText);
    }
}
