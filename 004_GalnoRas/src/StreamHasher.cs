/*
 * Hashes the stream with MD5 from its current position to the end and returns the 16-byte digest
 * as 24 Base64 characters.
 */
using System;
using System.IO;
using System.Security.Cryptography;

internal static class StreamHasher
{
    internal static string ComputeHash(Stream stream)
    {
        string result = default;

        using (MD5 md5 = MD5.Create())
        {
            string value = Convert.ToBase64String(md5.ComputeHash(stream));
            result = value;
        }

        return result;
    }
}
