using System;

internal static class Base64UrlCodec
{
    public static byte[] DecodeBase64Url(string d)
    {
        d = d.Replace('-', '+').Replace('_', '/');
        // Restores padding from length mod 4: a remainder of 2 adds "==" and 3 adds "=", so "ab"
        // becomes "ab==". A remainder of 1 gets no padding, and FromBase64String throws
        // FormatException.
        switch (d.Length % 4)
        {
            case 2:
                d += "==";
                break;
            case 3:
                d += "=";
                break;
        }
        return Convert.FromBase64String(d);
    }
}
