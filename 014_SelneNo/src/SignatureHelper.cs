/*
 * Computes HMAC-SHA512 signatures keyed by the UTF-8 bytes of a string and returns them as
 * URL-safe Base64 without padding. It also signs a URL by appending a user parameter and then the
 * signature of the extended URL.
 */
using System;
using System.Security.Cryptography;
using System.Text;

internal sealed class SignatureHelper
{
    public static string ComputeSignature(string text, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        // Only this overload lowercases its input, so texts that differ only in case get the same
        // signature.
        byte[] bytes = encoding.GetBytes(text.ToLower());
        using (HMACSHA512 hmacsha = new HMACSHA512(keyBytes))
        {
            // A 64-byte hash gives 88 Base64 characters ending in "==", so the trimmed result is
            // 86 characters.
            return Convert.ToBase64String(hmacsha.ComputeHash(bytes)).Replace('+', '-').Replace('/', '_').TrimEnd(new char[] { '=' });
        }
    }

    public static string ComputeSignatureBytes(byte[] data, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        byte[] buffer = data;
        using (HMACSHA512 hmacsha = new HMACSHA512(keyBytes))
        {
            return Convert.ToBase64String(hmacsha.ComputeHash(buffer)).Replace('+', '-').Replace('/', '_').TrimEnd(new char[] { '=' });
        }
    }

    public static string AppendSignedQuery(string url, string user, string key)
    {
        char ch;
        if (url.IndexOf('?') == -1)
        {
            ch = '?';
        }
        else
        {
            ch = '&';
        }
        url = url + string.Format(StringDecoder.DecodeString(312650061), ch, StringDecoder.DecodeString(312649612), user);
        // The signature is computed over the URL that already carries the user parameter.
        return (url + string.Format(StringDecoder.DecodeString(312650074), StringDecoder.DecodeString(312649724), SignatureHelper.ComputeSignature(url, key)));
    }

    private static string StripByteOrderMark(string text)
    {
        string str = text;
        if (str[0] == 0xfeff)
        {
            text = text.Remove(0, 1);
        }
        return text;
    }
}
