/*
 * Static helpers for splitting text into tokens, writing little-endian integers and
 * byte-per-character text, aligning, peeking and copying streams, converting dates by a fixed tick
 * offset, checking arguments, testing strings, formatting hex and a few geometry checks. Most
 * methods stand alone, but some build on others: AlignPosition uses ComputeAlignedOffset, which
 * uses DivideRoundUp. ToMemoryStream, ReadAllBytes and the file methods all copy through
 * CopyStream. Both BytesToHex overloads go through ByteToHexChars and the HexChars table. Messages
 * and format strings come from ResourceStrings2 by numeric key, and no method writes to the static
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

#pragma warning disable 1591

internal sealed class ConversionUtilities
{
    private static readonly char[] TokenSeparators;

    private static readonly char[] TokenSeparatorsWithParentheses;

    /// <summary>
    /// Uppercase digits indexed by a 4-bit value, so the hex output from ByteToHexChars and
    /// BytesToHex is always uppercase.
    /// </summary>
    private static readonly char[] HexChars = new char[16]
    {
        '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
        'A', 'B', 'C', 'D', 'E', 'F'
    };

    public static readonly byte[] MagicBytes;

    /// <summary>
    /// Keeps each separator as its own one-character token, next to the text between separators.
    /// Tokens that are empty or only whitespace are dropped, but kept tokens are not trimmed. For
    /// example, "a+b" with separator '+' gives "a", "+" and "b", while a space separator is dropped
    /// because it trims to nothing.
    /// </summary>
    public static string[] SplitTokens(string source, char[] separators)
    {
        string token = null;
        // A null or empty source returns an empty array rather than null.
        if (!HasText(source))
        {
            return new string[0];
        }
        List<string> list = new List<string>();
        int index;
        for (index = 0; index < source.Length; index++)
        {
            int separatorIndex;
            if ((separatorIndex = source.IndexOfAny(separators, index)) == index)
            {
                token = source.Substring(index, 1);
                if (token.Trim().Length > 0)
                {
                    list.Add(token);
                }
                continue;
            }
            // No separator remains, so the rest of the string is the final token and the scan
            // ends.
            if (separatorIndex == -1)
            {
                if ((token = source.Substring(index)).Trim().Length <= 0)
                {
                    break;
                }
                list.Add(token);
                break;
            }
            token = source.Substring(index, separatorIndex - index);
            if (token.Trim().Length > 0)
            {
                list.Add(token);
            }
            if ((token = source.Substring(separatorIndex, 1)).Trim().Length > 0)
            {
                list.Add(token);
            }
            // Setting index to the separator position means the loop's increment resumes scanning
            // just past it. In "a+b" the index jumps to 1 and then 2, where IndexOfAny returns -1
            // and "b" becomes the last token.
            index = separatorIndex;
        }
        return list.ToArray();
    }

    /// <summary>
    /// Writes the low byte first: 0x01020304 becomes 04 03 02 01 at buffer[offset..offset+3], so
    /// the buffer needs four bytes from offset. The arithmetic shift on a negative value does not
    /// matter, because only four bytes are taken.
    /// </summary>
    public static void WriteInt32LittleEndian(int value, byte[] buffer, int offset)
    {
        int i = 0;
        do
        {
            buffer[offset + i] = (byte)value;
            value >>= 8;
            i++;
        }
        while (i < 4);
    }

    /// <summary>
    /// Same little-endian layout as WriteInt32LittleEndian, written byte by byte at the stream's
    /// current position.
    /// </summary>
    public static void WriteUInt32(uint value, Stream stream)
    {
        for (int i = 0; i < 4; i++)
        {
            stream.WriteByte((byte)value);
            value >>= 8;
        }
    }

    public static void WriteAsciiString(string text, Stream stream)
    {
        for (int i = 0; i < text.Length; i++)
        {
            stream.WriteByte((byte)text[i]);
        }
    }

    public static bool IsOdd(long value)
    {
        return (value & 1) != 0;
    }

    /// <summary>
    /// Rounds toward positive for positive values: 10 / 4 gives 3. For negative values the
    /// increment moves away from zero, so -10 / 4 gives -2.
    /// </summary>
    public static long DivideRoundUp(long value, int divisor)
    {
        long quotient = value / divisor;
        if (value % divisor != 0)
        {
            quotient++;
        }
        return quotient;
    }

    /// <summary>
    /// Rounds value up to the next multiple of alignment: 10 with alignment 4 gives 3 * 4 = 12, and
    /// 8 stays 8.
    /// </summary>
    public static long ComputeAlignedOffset(long value, int alignment)
    {
        return DivideRoundUp(value, alignment) * alignment;
    }

    /// <summary>
    /// Moves the position forward to the next alignment boundary. The stream needs to support
    /// seeking, and it must also be writable when the boundary lies past the end.
    /// </summary>
    public static void AlignPosition(Stream stream, int alignment)
    {
        long offset = ComputeAlignedOffset(stream.Position, alignment);
        // When the boundary lies beyond the current end, the stream is lengthened first so the new
        // position falls inside its data.
        if (stream.Length < offset)
        {
            stream.SetLength(offset);
        }
        stream.Position = offset;
    }

    /// <summary>
    /// Reads up to count bytes and then restores the original position, so later reads start where
    /// they would have without the peek. Any bytes the read does not fill stay zero.
    /// </summary>
    public static byte[] PeekBytes(Stream stream, int count)
    {
        long position = stream.Position;
        byte[] buffer = new byte[count];
        stream.Read(buffer, 0, buffer.Length);
        stream.Position = position;
        return buffer;
    }

    /// <summary>
    /// Copies from each stream's current position in 4096-byte chunks until Read returns 0, leaving
    /// both positions at the end of what was copied.
    /// </summary>
    public static void CopyStream(Stream source, Stream destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923527646));
        }
        if (destination == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923527625));
        }
        byte[] buffer = new byte[4096];
        int count;
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, count);
        }
    }

    /// <summary>
    /// A MemoryStream is returned as the same instance, not a copy. Any other stream is copied from
    /// its current position into a new MemoryStream sized by Length, which is left positioned at
    /// its end.
    /// </summary>
    public static MemoryStream ToMemoryStream(Stream stream)
    {
        if (stream is MemoryStream result)
        {
            return result;
        }
        MemoryStream memoryStream = new MemoryStream((int)stream.Length);
        CopyStream(stream, memoryStream);
        return memoryStream;
    }

    public static byte[] ReadAllBytes(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923527620));
        }
        // The array is wrapped by a fixed-size MemoryStream, so CopyStream fills it directly and
        // no second copy is needed. The source must report Length and allow seeking.
        byte[] bytes = new byte[(int)stream.Length];
        MemoryStream memoryStream = new MemoryStream(bytes);
        try
        {
            // Rewinding means the whole stream is read, whatever its position was before the call.
            stream.Position = 0L;
            CopyStream(stream, memoryStream);
            return bytes;
        }
        finally
        {
            memoryStream.Dispose();
        }
    }

    public static void CopyFileTo(string path, Stream destination)
    {
        using Stream stream = File.OpenRead(path);
        CopyStream(stream, destination);
    }

    public static byte[] ReadFileBytes(string path)
    {
        byte[] result = null;
        using (Stream stream = File.OpenRead(path))
        {
            result = ReadAllBytes(stream);
        }
        return result;
    }

    /// <summary>
    /// Invalid combinations, such as day 31 in a 30-day month, return DateTime.MinValue instead of
    /// throwing.
    /// </summary>
    public static DateTime SafeDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        try
        {
            return new DateTime(year, month, day, hour, minute, second, millisecond);
        }
        catch (Exception)
        {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Treats ticks as relative to a fixed base: 0 gives a DateTime whose Ticks is
    /// 504911232000000000. DateTimeToTicks reverses this, so a round trip of 5 gives 5 again.
    /// </summary>
    public static DateTime DateTimeFromTicks(long ticks, string paramName)
    {
        if (ticks < 0)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }
        return new DateTime(ticks + 504911232000000000L);
    }

    public static long DateTimeToTicks(DateTime dateTime, string paramName)
    {
        // Dates earlier than the base give a negative difference, which is rejected.
        long ticks = dateTime.Ticks - 504911232000000000L;
        if (ticks < 0)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }
        return ticks;
    }

    /// <summary>
    /// Builds a header line, one line per public field of the target's runtime type (name, type and
    /// current value) and a footer line, using format strings from ResourceStrings2.
    /// </summary>
    public static string DumpFields(object target, string title)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923527679), title);
        FieldInfo[] fields = target.GetType().GetFields();
        foreach (FieldInfo fieldInfo in fields)
        {
            stringBuilder.AppendFormat(ResourceStrings2.GetString(-923527664), fieldInfo.Name, fieldInfo.FieldType, fieldInfo.GetValue(target));
        }
        stringBuilder.AppendFormat(ResourceStrings2.GetString(-923527192), title);
        return stringBuilder.ToString();
    }

    public static bool HasText(string text)
    {
        // For null, the lifted comparison null > 0 is false, so null and "" both return false.
        return text?.Length > 0;
    }

    public static bool IsAscii(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] > '\u007f')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Keeps the first maxLength - 3 characters and passes them through a format string, so length
    /// 10 with maxLength 6 keeps 3 characters. Null, short strings and maxLength below 3 are
    /// returned unchanged.
    /// </summary>
    public static string TruncateWithEllipsis(string text, int maxLength)
    {
        if (text?.Length > maxLength && maxLength >= 3)
        {
            return string.Format(ResourceStrings2.GetString(-923527174), text.Substring(0, maxLength - 3));
        }
        return text;
    }

    public static string NullToEmpty(string text)
    {
        if (text == null)
        {
            return string.Empty;
        }
        return text;
    }

    public static void RequireNonEmpty(string value, string paramName)
    {
        if (!HasText(value))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923527219), paramName);
        }
    }

    public static void RequireNotNull(object value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }
    }

    /// <summary>
    /// Both bounds are inclusive, so value == min and value == max pass.
    /// </summary>
    public static void RequireInRange(int value, int min, int max, string paramName)
    {
        if (value < min || value > max)
        {
            throw new ArgumentOutOfRangeException(paramName, string.Format(ResourceStrings2.GetString(-923527238), min, max));
        }
    }

    public static void RequirePositive(int value, string paramName)
    {
        if (value <= 0)
        {
            throw new ArgumentOutOfRangeException(paramName, ResourceStrings2.GetString(-923527314));
        }
    }

    /// <summary>
    /// An out-of-range value either throws or is replaced by the caller's minResult or maxResult,
    /// which need not equal the bounds. NaN fails both comparisons and is returned unchanged.
    /// </summary>
    public static double ClampDouble(double value, double min, double minResult, double max, double maxResult, bool throwOnError, string paramName)
    {
        if (value < min)
        {
            if (throwOnError)
            {
                throw new ArgumentOutOfRangeException(paramName);
            }
            return minResult;
        }
        if (value > max)
        {
            if (throwOnError)
            {
                throw new ArgumentOutOfRangeException(paramName);
            }
            return maxResult;
        }
        return value;
    }

    public static int RoundToInt(double value)
    {
        // Math.Round defaults to rounding halves to even: 2.5 gives 2 and 3.5 gives 4.
        return (int)Math.Round(value);
    }

    public static int TruncateToInt(double value)
    {
        // Truncates toward zero through long (-2.7 gives -2), and the cast to int then keeps the
        // low 32 bits.
        return (int)(long)value;
    }

    public static bool IsPlainAscii(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] > '\u007f')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With ignoreCase, both strings are uppercased using the current culture before the search. An
    /// empty value always matches, because IndexOf("") returns 0.
    /// </summary>
    public static bool ContainsText(string text, string value, bool ignoreCase)
    {
        if (ignoreCase)
        {
            text = text.ToUpper();
            value = value.ToUpper();
        }
        return text.IndexOf(value) >= 0;
    }

    /// <summary>
    /// Accepts only the space character, not tabs or other whitespace. An empty string returns
    /// true.
    /// </summary>
    public static bool IsAllSpaces(string text)
    {
        int length = text.Length;
        for (int i = 0; i < length; i++)
        {
            if (text[i] != ' ')
            {
                return false;
            }
        }
        return true;
    }

    public static char[] ToCharArray(StringBuilder builder)
    {
        char[] chars = new char[builder.Length];
        builder.CopyTo(0, chars, 0, builder.Length);
        return chars;
    }

    /// <summary>
    /// Unlike IsAllSpaces, this uses char.IsWhiteSpace, so tabs and line breaks count too. An empty
    /// string returns true.
    /// </summary>
    public static bool IsAllWhitespace(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    public static bool ContainsWhitespace(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (char.IsWhiteSpace(text[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Expects a character that IsHexDigit accepts. Digits map by '0', characters up to 'F' by 'A',
    /// and all others by 'a', so 'b' gives 98 - 97 + 10 = 11.
    /// </summary>
    public static int HexDigitValue(char c)
    {
        if (c <= '9')
        {
            return c - 48;
        }
        if (c <= 'F')
        {
            return c - 65 + 10;
        }
        return c - 97 + 10;
    }

    public static bool IsHexDigit(char c)
    {
        if (c >= '0' && c <= '9')
        {
            return true;
        }
        if ((c < 'A' || c > 'F') && (c < 'a' || c > 'f'))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Accepts only ASCII '0'-'9', not other Unicode digits. An empty string returns true.
    /// </summary>
    public static bool IsNumericString(string text)
    {
        foreach (char ch in text)
        {
            if (!IsDecimalDigit(ch))
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsHexString(string text)
    {
        foreach (char ch in text)
        {
            if (!IsHexDigit(ch))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With reverse, reading starts at the last byte of the range and steps back. For bytes 0x12,
    /// 0xAB that gives "AB12" instead of "12AB".
    /// </summary>
    public static string BytesToHex(byte[] bytes, int offset, int count, bool reverse)
    {
        StringBuilder stringBuilder = new StringBuilder(count * 2);
        int step = (reverse ? (-1) : 1);
        if (reverse)
        {
            offset += count - 1;
        }
        for (int i = 0; i < count; i++)
        {
            stringBuilder.Append(ByteToHexChars(bytes[offset]));
            offset += step;
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The high nibble comes first: 0xAB gives 'A', 'B'.
    /// </summary>
    public static char[] ByteToHexChars(byte value)
    {
        return new char[2]
        {
            HexChars[(value >> 4) & 0xF],
            HexChars[value & 0xF]
        };
    }

    public static string BytesToHex(byte[] bytes)
    {
        return BytesToHex(bytes, 0, bytes.Length, reverse: false);
    }

    /// <summary>
    /// The comparison uses the current culture, and two null strings count as equal.
    /// </summary>
    public static bool EqualsIgnoreCase(string first, string second)
    {
        return string.Compare(first, second, ignoreCase: true) == 0;
    }

    /// <summary>
    /// Also matches when one point's coordinates are swapped, so (1,2) and (2,1) match with
    /// tolerance 0. The tolerance test is inclusive.
    /// </summary>
    public static bool PointsWithinTolerance(FloatPoint first, FloatPoint second, double tolerance)
    {
        if ((Math.Abs(first.GetX() - second.GetX()) <= tolerance && Math.Abs(first.GetY() - second.GetY()) <= tolerance) || (Math.Abs(first.GetX() - second.GetY()) <= tolerance && Math.Abs(first.GetY() - second.GetX()) <= tolerance))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Index 0 holds the least significant bit: 0x05 sets entries 0 and 2.
    /// </summary>
    public static bool[] ByteToBits(byte value)
    {
        bool[] bits = new bool[8];
        for (int i = 0; i < bits.Length; i++)
        {
            bits[i] = (value & (1 << i)) != 0;
        }
        return bits;
    }

    /// <summary>
    /// ToByteArray stores the first three groups little-endian. Reversing the 4-, 2- and 2-byte
    /// groups makes the array follow the order of the Guid's hex string form.
    /// </summary>
    public static byte[] GuidToBigEndianBytes(Guid guid)
    {
        byte[] bytes = guid.ToByteArray();
        Array.Reverse(bytes, 0, 4);
        Array.Reverse(bytes, 4, 2);
        Array.Reverse(bytes, 6, 2);
        return bytes;
    }

    /// <summary>
    /// Compares count with the bytes left between the current position and the end, using the base
    /// stream's Length.
    /// </summary>
    public static bool CanReadBytes(BinaryReader reader, int count)
    {
        long required = count;
        long length = reader.BaseStream.Length;
        return required <= length - reader.BaseStream.Position;
    }

    private static bool IsDecimalDigit(char c)
    {
        if (c >= '0' && c <= '9')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the corners in the order (left, top), (right, top), (right, bottom), (left, bottom),
    /// going around the rectangle.
    /// </summary>
    public static Offset2D[] GetCornerPoints(FloatRect rect)
    {
        return new Offset2D[4]
        {
            new Offset2D(rect.GetLeft(), rect.GetTop()),
            new Offset2D(rect.GetRight(), rect.GetTop()),
            new Offset2D(rect.GetRight(), rect.GetBottom()),
            new Offset2D(rect.GetLeft(), rect.GetBottom())
        };
    }
}
