using System;
using System.IO;

// Small string, number, byte-order and stream helpers of the library.
internal static class IoUtil
{
    internal static bool IsNotNullOrEmpty(string value)
    {
        return !string.IsNullOrEmpty(value);
    }

    internal static void RequireNotEmpty(string value, string paramName)
    {
        if (string.IsNullOrEmpty(value))
            throw new ArgumentException(paramName, paramName);
    }

    internal static bool ContainsText(string text, string value, bool ignoreCase)
    {
        return text != null && text.IndexOf(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
    }

    internal static bool EqualsIgnoreCase(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    internal static bool IsHexDigit(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
    }

    internal static int HexDigitValue(char c)
    {
        return c <= '9' ? c - '0' : (c | 0x20) - 'a' + 10;
    }

    internal static bool IsOdd(int value)
    {
        return (value & 1) != 0;
    }

    internal static int RoundToInt(double value)
    {
        return (int)Math.Round(value, MidpointRounding.AwayFromZero);
    }

    internal static int RoundUpToMultiple(int value, int multiple)
    {
        return (value + multiple - 1) / multiple * multiple;
    }

    internal static short ReverseByteOrderShort(short value)
    {
        return (short)ReverseByteOrderUShort((ushort)value);
    }

    internal static ushort ReverseByteOrderUShort(ushort value)
    {
        return (ushort)((value >> 8) | (value << 8));
    }

    internal static int ReverseByteOrderInt(int value)
    {
        return (int)ReverseByteOrderUInt((uint)value);
    }

    internal static uint ReverseByteOrderUInt(uint value)
    {
        return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
    }

    internal static void CopyStream(Stream source, Stream destination)
    {
        source.CopyTo(destination);
    }

    /// <summary>
    /// Writes zero bytes until the stream position is a multiple of alignment.
    /// </summary>
    internal static void AlignStream(Stream stream, int alignment)
    {
        while (stream.Position % alignment != 0)
            stream.WriteByte(0);
    }
}
