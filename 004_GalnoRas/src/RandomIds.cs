/*
 * Produces random letter-and-digit strings from a shared Random, and short identifiers based on a
 * GUID.
 */
using System;

internal static class RandomIds
{
    private static readonly System.Random random = new System.Random();

    public static string RandomString()
    {
        return RandomString(8);
    }

    public static string RandomString(int length)
    {
        string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxy";
        char[] chars = new char[length];
        for (int i = 0; i < chars.Length; i++)
        {
            // Each position is drawn independently, so a string can repeat characters and separate
            // calls can return the same string.
            chars[i] = alphabet[random.Next(alphabet.Length)];
        }

        return new string(chars);
    }

    public static string UniqueId()
    {
        System.Guid id = System.Guid.Empty;
        while (System.Guid.Empty == id)
        {
            id = System.Guid.NewGuid();
        }

        // Sixteen GUID bytes encode to 24 Base64 characters ending in ==. Dropping the padding
        // leaves 22 characters, with + and / both mapped to _.
        return Convert.ToBase64String(id.ToByteArray()).Replace('+', '_').Replace('/', '_').Replace("=", string.Empty);
    }
}
