/*
 * Static helpers grouped by kind: splitting text while keeping delimiters, writing little-endian
 * integers and ASCII to buffers and streams, rounding and aligning stream positions, and copying
 * or reading whole streams and files. The rest convert between DateTime and a tick-offset file
 * time, test text and hex digits, guard arguments, and handle small geometry and bit tasks. The
 * stream readers build on CopyStream, which copies from the source's current position until Read
 * returns zero. ToMemoryStream therefore copies only what follows the current position, while
 * ReadAllBytes rewinds to zero first. Argument guards throw standard argument exceptions carrying
 * the given parameter name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// General purpose helpers for strings, streams, hex data and argument checks.
/// </summary>
internal sealed class DataUtils
{
    /// <summary>
    /// A private constructor leaves only the static members usable from outside.
    /// </summary>
    private DataUtils()
    {
    }

    /// <summary>
    /// Uppercase hex digit table indexed by a nibble value from 0 to 15.
    /// </summary>
    private static readonly char[] HexChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

    public static readonly byte[] EmptyBytes = new byte[0];

    /// <summary>
    /// Splits at each delimiter character and returns the text pieces and each delimiter as
    /// separate elements, in order. Any piece or delimiter that is empty or whitespace after
    /// trimming is dropped. For example, "a, b" with ',' gives "a", ",", " b"; with ' ' as a
    /// delimiter, the spaces themselves are dropped. Null or empty text returns an empty array.
    /// </summary>
    public static string[] SplitKeepDelimiters(string text, char[] delimiters)
    {
        if (!HasText(text))
        {
            return new string[0];
        }

        List<string> parts = new List<string>();
        int start = 0;
        while (start < text.Length)
        {
            int index = text.IndexOfAny(delimiters, start);
            // A delimiter right at the start position is emitted on its own, and the scan moves
            // one character on.
            if (index == start)
            {
                if (text.Substring(start, 1).Trim().Length > 0)
                {
                    parts.Add(text.Substring(start, 1));
                }
                start++;
            }
            else
            {
                // No delimiter remains, so the rest of the text is the final piece.
                if (index < 0)
                {
                    if (text.Substring(start).Trim().Length > 0)
                    {
                        parts.Add(text.Substring(start));
                    }
                    break;
                }
                if (text.Substring(start, index - start).Trim().Length > 0)
                {
                    parts.Add(text.Substring(start, index - start));
                }
                if (text.Substring(index, 1).Trim().Length > 0)
                {
                    parts.Add(text.Substring(index, 1));
                }
                start = index + 1;
            }
        }
        return parts.ToArray();
    }

    /// <summary>
    /// Writes the lowest byte first, so 0x01020304 becomes 04 03 02 01. The byte cast keeps only
    /// the low eight bits, so the arithmetic shift of a negative value does not change the output.
    /// </summary>
    public static void WriteInt32LittleEndian(int value, byte[] buffer, int offset)
    {
        for (int i = 0; i < 4; i++)
        {
            buffer[offset + i] = (byte)value;
            value >>= 8;
        }
    }

    /// <summary>
    /// Same little-endian order as WriteInt32LittleEndian, one byte per WriteByte call.
    /// </summary>
    public static void WriteUInt32(uint value, Stream stream)
    {
        for (int i = 0; i < 4; i++)
        {
            stream.WriteByte((byte)value);
            value >>= 8;
        }
    }

    /// <summary>
    /// Each character is cast to byte, keeping only its low eight bits: one byte per character,
    /// with no length prefix or terminator.
    /// </summary>
    public static void WriteAsciiString(string text, Stream stream)
    {
        for (int i = 0; i < text.Length; i++)
        {
            stream.WriteByte((byte)text[i]);
        }
    }

    public static bool IsOdd(long value)
    {
        return (value & 1L) != 0L;
    }

    /// <summary>
    /// Rounds the quotient up for positive values; for example, 10 divided by 4 gives 3.
    /// </summary>
    public static long DivideRoundUp(long value, int divisor)
    {
        long result = value / divisor;
        if (value % divisor != 0L)
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// For example, 10 with multiple 4 gives 3 * 4 = 12, while 8 stays 8.
    /// </summary>
    public static long RoundUpToMultiple(long value, int multiple)
    {
        return DivideRoundUp(value, multiple) * multiple;
    }

    /// <summary>
    /// Moves the position forward to the next multiple of alignment, growing the stream first when
    /// that point lies past its end; position 13 with alignment 8 moves to 16.
    /// </summary>
    public static void AlignStream(Stream stream, int alignment)
    {
        long position = RoundUpToMultiple(stream.Position, alignment);
        if (stream.Length < position)
        {
            stream.SetLength(position);
        }
        stream.Position = position;
    }

    /// <summary>
    /// Reads up to count bytes, then restores the original position, so the stream must be
    /// seekable. If fewer bytes are available, the tail of the returned array stays zero.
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
    /// Copies in 4096-byte chunks from the source's current position until Read returns zero;
    /// neither stream is rewound before or after.
    /// </summary>
    public static void CopyStream(Stream source, Stream destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405741816));
        }
        if (destination == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405741793));
        }

        byte[] buffer = new byte[4096];
        while (true)
        {
            int read = source.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            destination.Write(buffer, 0, read);
        }
    }

    public static MemoryStream ToMemoryStream(Stream stream)
    {
        // An existing MemoryStream is returned as the same instance, with its position untouched.
        MemoryStream memoryStream = stream as MemoryStream;
        if (memoryStream != null)
        {
            return memoryStream;
        }

        // Capacity is preset to the full length, but copying starts at the source's current
        // position, and the returned stream is left positioned at its end.
        MemoryStream copy = new MemoryStream((int)stream.Length);
        CopyStream(stream, copy);
        return copy;
    }

    public static byte[] ReadAllBytes(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405741790));
        }

        // The target wraps this fixed-size array, so the source must be seekable and its Length
        // must fit in an int. The source is rewound to the start before copying.
        byte[] data = new byte[(int)stream.Length];
        using (MemoryStream target = new MemoryStream(data))
        {
            stream.Position = 0L;
            CopyStream(stream, target);
            return data;
        }
    }

    /// <summary>
    /// Opens the file for reading and disposes of it once its whole contents are copied.
    /// </summary>
    public static void CopyFileTo(string path, Stream destination)
    {
        using (Stream file = File.OpenRead(path))
        {
            CopyStream(file, destination);
        }
    }

    public static byte[] ReadFileBytes(string path)
    {
        using (Stream file = File.OpenRead(path))
        {
            return ReadAllBytes(file);
        }
    }

    /// <summary>
    /// Invalid components, such as month 13 or day 31 in April, make the constructor throw, and
    /// DateTime.MinValue is returned instead.
    /// </summary>
    public static DateTime CreateDateTimeSafe(int year, int month, int day, int hour, int minute, int second, int millisecond)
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
    /// Adds a fixed tick offset to the stored value; a negative input throws with the given
    /// parameter name.
    /// </summary>
    public static DateTime FromFileTime(long fileTime, string paramName)
    {
        if (fileTime < 0L)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }
        return new DateTime(fileTime + 504911232000000000L);
    }

    /// <summary>
    /// Inverse of FromFileTime: subtracts the same offset, so a date whose ticks are below the
    /// offset gives a negative result and throws.
    /// </summary>
    public static long ToFileTime(DateTime dateTime, string paramName)
    {
        long fileTime = dateTime.Ticks - 504911232000000000L;
        if (fileTime < 0L)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }
        return fileTime;
    }

    /// <summary>
    /// Lists the object's public fields through reflection, between a header and a footer built
    /// from resource format strings and the title.
    /// </summary>
    public static string DumpFields(object value, string title)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(ResourceStrings.GetString(-1405741783), title);
        foreach (FieldInfo field in value.GetType().GetFields())
        {
            builder.AppendFormat(ResourceStrings.GetString(-1405741754), field.Name, field.GetValue(value), field.GetValue(value));
        }
        builder.AppendFormat(ResourceStrings.GetString(-1405741730), title);
        return builder.ToString();
    }

    public static bool HasText(string text)
    {
        return text != null && text.Length > 0;
    }

    /// <summary>
    /// Returns false at the first character above 127; an empty string returns true.
    /// </summary>
    public static bool IsAscii(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] > 127)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// When the text is longer than both maxLength and three characters, keeps the first maxLength
    /// - 3 characters and inserts them into a resource format string. For example, 10 characters
    /// with maxLength 8 keep 5. A maxLength below 3 gives Substring a negative length, which
    /// throws. Null and short text are returned unchanged.
    /// </summary>
    public static string TruncateWithEllipsis(string text, int maxLength)
    {
        if (text != null && text.Length > 3 && text.Length > maxLength)
        {
            return string.Format(ResourceStrings.GetString(-1405741728), text.Substring(0, maxLength - 3));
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
            throw new ArgumentException(ResourceStrings.GetString(-1405741707), paramName);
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
    /// Both bounds are inclusive, and the message is a resource format string filled with min and
    /// max.
    /// </summary>
    public static void RequireInRange(int value, int min, int max, string paramName)
    {
        if (value < min || value > max)
        {
            throw new ArgumentOutOfRangeException(paramName, string.Format(ResourceStrings.GetString(-1405741408), min, max));
        }
    }

    /// <summary>
    /// Zero fails as well as negative values.
    /// </summary>
    public static void RequirePositive(int value, string paramName)
    {
        if (value <= 0)
        {
            throw new ArgumentOutOfRangeException(paramName, ResourceStrings.GetString(-1405741356));
        }
    }

    /// <summary>
    /// An out-of-range value is replaced by the matching substitute value, not by the bound itself,
    /// unless throwOnOutOfRange is set. A NaN value fails both comparisons and is returned
    /// unchanged.
    /// </summary>
    public static double ClampValue(double value, double min, double belowMinValue, double max, double aboveMaxValue, bool throwOnOutOfRange, string paramName)
    {
        double result;
        if (value < min)
        {
            if (throwOnOutOfRange)
            {
                throw new ArgumentOutOfRangeException(paramName);
            }
            result = belowMinValue;
        }
        else if (value > max)
        {
            if (throwOnOutOfRange)
            {
                throw new ArgumentOutOfRangeException(paramName);
            }
            result = aboveMaxValue;
        }
        else
        {
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Math.Round rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public static int RoundToInt(double value)
    {
        return (int)Math.Round(value);
    }

    /// <summary>
    /// The cast through long truncates toward zero, so -2.7 gives -2; the int cast then keeps the
    /// low 32 bits.
    /// </summary>
    public static int TruncateToInt(double value)
    {
        return (int)(long)value;
    }

    /// <summary>
    /// Same test as IsAscii: any character above 127 gives false, and empty text gives true.
    /// </summary>
    public static bool IsAsciiOnly(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] > 127)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With ignoreCase, both strings are upper-cased with the current culture before searching. An
    /// empty search string always matches.
    /// </summary>
    public static bool ContainsText(string text, string search, bool ignoreCase)
    {
        if (ignoreCase)
        {
            text = text.ToUpper();
            search = search.ToUpper();
        }
        return text.IndexOf(search) >= 0;
    }

    /// <summary>
    /// Only the space character counts, so a tab makes it false; empty text returns true.
    /// </summary>
    public static bool IsBlank(string text)
    {
        for (int length = text.Length, i = 0; i < length; i++)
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
    /// Uses char.IsWhiteSpace, so tabs and line breaks count; empty text returns true.
    /// </summary>
    public static bool IsWhitespace(string text)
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

    /// <summary>
    /// Returns true at the first char.IsWhiteSpace character; empty text gives false.
    /// </summary>
    public static bool HasWhitespace(string text)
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
    /// Expects a hex digit. Characters above '9' up to 'F' are read as uppercase letters and higher
    /// ones as lowercase, so 'C' gives 12 and 'b' gives 11.
    /// </summary>
    public static int HexDigitValue(char c)
    {
        if (c > '9')
        {
            return (c <= 'F' ? c - 'A' : c - 'a') + 10;
        }
        return c - '0';
    }

    /// <summary>
    /// Accepts 0-9, A-F and a-f.
    /// </summary>
    public static bool IsHexDigit(char c)
    {
        if (c < '0' || c > '9')
        {
            if (c < 'A' || c > 'F')
            {
                return c >= 'a' && c <= 'f';
            }
        }
        return true;
    }

    /// <summary>
    /// Empty text returns true; only the ASCII digits 0-9 pass, not other Unicode digits.
    /// </summary>
    public static bool IsDigitsOnly(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (!IsDigit(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Empty text returns true.
    /// </summary>
    public static bool IsHexString(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (!IsHexDigit(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Appends two uppercase hex characters per byte. When reverse is set, the walk starts at the
    /// last byte, offset + count - 1, and steps backwards, so the bytes 0x12 0xAB give "AB12"
    /// instead of "12AB".
    /// </summary>
    public static string BytesToHex(byte[] data, int offset, int count, bool reverse)
    {
        StringBuilder builder = new StringBuilder(count * 2);
        int step = reverse ? -1 : 1;
        if (reverse)
        {
            offset += count - 1;
        }
        for (int i = 0; i < count; i++)
        {
            builder.Append(ByteToHexChars(data[offset]));
            offset += step;
        }
        return builder.ToString();
    }

    /// <summary>
    /// High nibble first: 0xAB gives 'A' then 'B'.
    /// </summary>
    public static char[] ByteToHexChars(byte value)
    {
        return new char[] { HexChars[value >> 4 & 15], HexChars[value & 15] };
    }

    public static string ToHexString(byte[] data)
    {
        return BytesToHex(data, 0, data.Length, false);
    }

    /// <summary>
    /// string.Compare with ignoreCase set to true compares using the current culture.
    /// </summary>
    public static bool EqualsIgnoreCase(string first, string second)
    {
        return string.Compare(first, second, true) == 0;
    }

    /// <summary>
    /// Also matches when one size is the other turned a quarter turn, with width and height
    /// swapped. For example, 10x20 and 20.5x10 match with tolerance 1.
    /// </summary>
    public static bool SizesApproxEqual(SizeF first, SizeF second, double tolerance)
    {
        if (Math.Abs(first.Width - second.Width) <= tolerance && Math.Abs(first.Height - second.Height) <= tolerance)
        {
            return true;
        }
        if (Math.Abs(first.Width - second.Height) <= tolerance && Math.Abs(first.Height - second.Width) <= tolerance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Index 0 holds the least significant bit, so 0x05 sets bits[0] and bits[2].
    /// </summary>
    public static bool[] ByteToBits(byte value)
    {
        bool[] bits = new bool[8];
        for (int i = 0; i < bits.Length; i++)
        {
            bits[i] = (value & 1 << i) != 0;
        }
        return bits;
    }

    /// <summary>
    /// Guid.ToByteArray stores the first three groups little-endian. Reversing the 4-, 2- and
    /// 2-byte groups puts the bytes in the order they appear in the Guid's text form.
    /// </summary>
    public static byte[] GuidToMixedEndianBytes(Guid guid)
    {
        byte[] bytes = guid.ToByteArray();
        Array.Reverse(bytes, 0, 4);
        Array.Reverse(bytes, 4, 2);
        Array.Reverse(bytes, 6, 2);
        return bytes;
    }

    /// <summary>
    /// Compares count against the bytes left in the base stream, which must be able to report its
    /// Length.
    /// </summary>
    public static bool CanRead(BinaryReader reader, int count)
    {
        return count <= reader.BaseStream.Length - reader.BaseStream.Position;
    }

    private static bool IsDigit(char c)
    {
        return c >= '0' && c <= '9';
    }

    /// <summary>
    /// Corners in order: top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public static PointF[] RectangleCorners(RectangleF rectangle)
    {
        return new PointF[]
        {
            new PointF(rectangle.Left, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Top),
            new PointF(rectangle.Right, rectangle.Bottom),
            new PointF(rectangle.Left, rectangle.Bottom)
        };
    }
}
