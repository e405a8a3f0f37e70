/*
 * Converts between bytes and pairs of hex digit characters, and tests single characters for being
 * hex digits. Encoding writes the high nibble's character at startingIndex and the low nibble's at
 * startingIndex + 1, with the apk casing value ORed into the computed pair. Decoding maps each
 * character through the M() table, where 255 marks a non-hex character, and stops at the first
 * pair containing one. The upper and lower variants check ASCII ranges directly instead of using
 * the table.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;

internal static partial class HexConverter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToBytesBuffer(byte value, Span<byte> buffer, int startingIndex, apk casing)
    {
        // The high nibble moves up to bits 8 to 11 while the low nibble stays in bits 0 to 3, so
        // the upper and lower bytes of num3 end up holding the two characters.
        uint num = ((uint)value & 0xF0u) << 4;
        uint num2 = num + ((uint)value & 0xFu) - 35209u;
        uint num3 = (uint)((-(int)num2 & 0x7070) >> 4) + num2 + 47545u | (uint)casing;
        buffer[startingIndex + 1] = (byte)num3;
        buffer[startingIndex] = (byte)(num3 >> 8);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToCharsBuffer(byte value, Span<char> buffer, int startingIndex, apk casing)
    {
        uint num = ((uint)value & 0xF0u) << 4;
        uint num2 = num + ((uint)value & 0xFu) - 35209u;
        uint num3 = (uint)((-(int)num2 & 0x7070) >> 4) + num2 + 47545u | (uint)casing;
        buffer[startingIndex + 1] = (char)(num3 & 0xFF);
        buffer[startingIndex] = (char)(num3 >> 8);
    }

    /// <summary>
    /// chars must hold twice as many elements as bytes, because byte i fills positions 2i and 2i +
    /// 1.
    /// </summary>
    public static void EncodeToUtf16(ReadOnlySpan<byte> bytes, Span<char> chars, apk casing)
    {
        for (int i = 0; i < bytes.Length; i++)
        {
            HexConverter.ToCharsBuffer(bytes[i], chars, i * 2, casing);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static char ToCharUpper(int value)
    {
        value &= 0xF;
        // Adding 48 maps 0 to 9 onto '0' to '9'. Values 10 to 15 land past '9', and the extra 7
        // moves them onto 'A' to 'F', so 11 becomes 59 and then 66, 'B'.
        value += 48;
        if (value > 57)
        {
            value += 7;
        }
        return (char)value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static char ToCharLower(int value)
    {
        value &= 0xF;
        value += 48;
        if (value > 57)
        {
            // Adding 39 instead of 7 lands on 'a' to 'f'; for example, 11 gives 59 + 39 = 98, 'b'.
            value += 39;
        }
        return (char)value;
    }

    public static bool TryDecodeFromUtf16(ReadOnlySpan<char> chars, Span<byte> bytes, out int charsProcessed)
    {
        return HexConverter.TryDecodeFromUtf16Core(chars, bytes, out charsProcessed);
    }

    private static bool TryDecodeFromUtf16Core(ReadOnlySpan<char> chars, Span<byte> bytes, out int charsProcessed)
    {
        int num = 0;
        int i = 0;
        int byteLo = 0;
        int byteHi = 0;
        // Each output byte consumes two characters, high digit first, so chars needs at least 2 *
        // bytes.Length elements; "1F" gives 1 << 4 | 15 = 0x1F. An empty bytes span skips the loop
        // and returns true with zero characters processed.
        while (i < bytes.Length)
        {
            byteLo = HexConverter.FromChar(chars[num + 1]);
            byteHi = HexConverter.FromChar(chars[num]);
            // Valid digits are 0 to 15, so the OR equals 255 only when at least one of the two
            // characters is invalid.
            if ((byteLo | byteHi) == 255)
            {
                break;
            }

            bytes[i++] = (byte)((byteHi << 4) | byteLo);
            num += 2;
        }

        // When the second character of the failing pair is invalid, the count advances one past
        // the first character of that pair.
        if (byteLo == 255)
        {
            num++;
        }

        charsProcessed = num;
        return (byteLo | byteHi) != 255;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FromChar(int c)
    {
        if (c < HexConverter.M().Length)
        {
            return HexConverter.M()[c];
        }

        return 255;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FromUpperChar(int c)
    {
        if (c <= 71)
        {
            return HexConverter.M()[c];
        }

        return 255;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FromLowerChar(int c)
    {
        // Casting the difference to uint turns characters below '0' into huge values, so one
        // comparison checks both ends; 'c' (99) gives 99 - 97 + 10 = 12.
        if ((uint)(c - 48) <= 9u)
        {
            return c - 48;
        }
        if ((uint)(c - 97) <= 5u)
        {
            return c - 97 + 10;
        }
        return 255;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsHexChar(int c)
    {
        if (IntPtr.Size == 8)
        {
            // The final AND is negative only when offset is below 64, so characters before '0', or
            // 64 or more past it, are rejected. Inside that range the answer is the sign bit of
            // the constant shifted left by offset; other pointer sizes use the table instead.
            ulong offset = (uint)(c - 48);
            long num = -17875860044349952L << (int)offset;
            ulong num2 = offset - 64;
            return (num & (long)num2) < 0;
        }
        return HexConverter.FromChar(c) != 255;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsHexUpperChar(int c)
    {
        if ((uint)(c - 48) > 9u)
        {
            return (uint)(c - 65) <= 5u;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsHexLowerChar(int c)
    {
        if ((uint)(c - 48) > 9u)
        {
            return (uint)(c - 97) <= 5u;
        }
        return true;
    }
}
