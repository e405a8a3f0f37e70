/*
 * Decodes base64url text by turning '-' and '_' back into '+' and '/' and restoring the padding;
 * for example, a length of 6 gets "==".
 */
using System;

internal static class Base64UrlCodec
{
    public static byte[] DecodeBase64Url(string text)
    {
        text = text.Replace('-', '+').Replace('_', '/');
        switch (text.Length % 4)
        {
            case 2:
                text += "==";
                break;
            case 3:
                text += "=";
                break;
        }
        return Convert.FromBase64String(text);
    }
}
