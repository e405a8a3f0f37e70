/*
 * Classifies single bytes: IsWhitespace accepts 0, tab (9), line feed (10), carriage return (13)
 * and space (32), and IsDigitChar accepts only '0' to '9', which are bytes 48 to 57.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor;

internal static class CharClassifier
{
    public static readonly byte DigitZero = Convert.ToByte('0');
    /// <exclude/>
    public static bool IsWhitespace(byte value)
    {
        return (value <= 10 && (value == 0 || (value == (byte)9 || value == (byte)10))) || value == (byte)13 || value == (byte)32;
    }

    public static bool IsDigitChar(byte value)
    {
        return char.IsDigit(Convert.ToChar(value));
    }
}
