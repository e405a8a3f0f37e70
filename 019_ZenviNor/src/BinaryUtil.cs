/// <summary>
/// Static helpers for byte and stream I/O, little-endian integer writes, hex conversion, string
/// tests, argument checks and tick offsets between a fixed epoch and DateTime. ReadStreamBytes,
/// ToMemoryStream, CopyFileTo, ReadFileBytes and ReadResourceBytes all funnel through CopyStream's
/// 4096-byte loop. The read-only static tables of separators and hex digits are shared across
/// calls. The methods keep no other state, so calls need no particular order.
/// </summary>
internal sealed class BinaryUtil
{
    /// <summary>
    /// Returned by GetLocaleSeparators when the current decimal separator is a comma.
    /// </summary>
    private static readonly char[] CommaDecimalSeparators;

    /// <summary>
    /// Returned by GetLocaleSeparators for any other decimal separator.
    /// </summary>
    private static readonly char[] DefaultSeparators;

    /// <summary>
    /// Indexed by a nibble value 0–15 in ByteToHexChars, so it needs at least 16 entries.
    /// </summary>
    private static readonly char[] HexDigits;

    /// <summary>
    /// GetCachedBytes hands out this array itself, not a copy, so a caller that writes into it
    /// changes what every later caller sees.
    /// </summary>
    private static readonly byte[] CachedBytes;

    public static byte[] GetCachedBytes()
    {
        return BinaryUtil.CachedBytes;
    }

    /// <summary>
    /// Splits text into runs and single-character delimiter tokens, dropping any piece that is
    /// whitespace only but keeping other pieces untrimmed. For "a, b" split on ',' it yields "a",
    /// ",", " b": the run before the comma, the comma itself, then the rest once no delimiter
    /// remains. Null or empty text gives an empty array.
    /// </summary>
    public static string[] SplitWithDelimiters(string text, char[] delimiters)
    {
        if (!BinaryUtil.IsNonEmpty(text))
        {
            return new string[0];
        }
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        int i = 0;
        while (i < text.Length)
        {
            int delimiterIndex = text.IndexOfAny(delimiters, i);
            // The text at i starts with a delimiter, which is emitted unless it is whitespace, so
            // a space delimiter splits without producing a token.
            if (delimiterIndex == i)
            {
                bool isVisible = text.Substring(i, 1).Trim().Length > 0;
                if (isVisible)
                {
                    list.Add(text.Substring(i, 1));
                }
                i++;
            }
            else
            {
                // No delimiter remains, so the tail is the last token and the loop ends.
                if (0 > delimiterIndex)
                {
                    bool restIsVisible = text.Substring(i).Trim().Length > 0;
                    if (!restIsVisible)
                    {
                        break;
                    }
                    list.Add(text.Substring(i));
                    break;
                }
                else
                {
                    bool partIsVisible = text.Substring(i, delimiterIndex - i).Trim().Length > 0;
                    if (partIsVisible)
                    {
                        list.Add(text.Substring(i, delimiterIndex - i));
                    }
                    bool delimiterIsVisible = text.Substring(delimiterIndex, 1).Trim().Length > 0;
                    if (delimiterIsVisible)
                    {
                        list.Add(text.Substring(delimiterIndex, 1));
                    }
                    // Resume right after the delimiter; adjacent delimiters then come back through
                    // the first branch.
                    i = delimiterIndex + 1;
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Writes the four bytes least significant first: 0x01020304 at offset 0 fills buffer[0..3]
    /// with 04 03 02 01. The buffer needs room up to offset + 3.
    /// </summary>
    public static void WriteInt32ToBuffer(int value, byte[] buffer, int offset)
    {
        int i = 0;
        while (i < 4)
        {
            buffer[offset + i] = (byte)value;
            value >>= 8;
            i++;
        }
    }

    /// <summary>
    /// Same little-endian order as WriteInt32ToBuffer, written straight to the stream.
    /// </summary>
    public static void WriteUInt32ToStream(uint value, System.IO.Stream stream)
    {
        for (int i = 0; i < 4; i++)
        {
            stream.WriteByte((byte)value);
            value >>= 8;
        }
    }

    /// <summary>
    /// Each char is cast to a byte, keeping only its low eight bits, with no length prefix or
    /// terminator.
    /// </summary>
    public static void WriteAsciiString(string text, System.IO.Stream stream)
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
    /// For a non-negative value this is the ceiling of value / divisor: 10 and 4 give 2 with a
    /// remainder, so 3. A zero divisor throws DivideByZeroException.
    /// </summary>
    public static int CeilingDivide(long value, int divisor)
    {
        long num = value / divisor;
        bool hasRemainder = value % divisor != 0L;
        if (hasRemainder)
        {
            num += 1L;
        }
        return (int)num;
    }

    /// <summary>
    /// Rounds up to the next multiple, e.g. 10 with alignment 4 becomes 3 * 4 = 12; an exact
    /// multiple comes back unchanged.
    /// </summary>
    public static int AlignToMultiple(long value, int alignment)
    {
        return BinaryUtil.CeilingDivide(value, alignment) * alignment;
    }

    public static void AlignStreamPosition(System.IO.Stream stream, int alignment)
    {
        // Position 5 with alignment 4 gives (5 + 3) / 4 * 4 = 8; an already aligned position stays
        // where it is.
        long alignedPosition = (stream.Position + alignment - 1) / alignment * alignment;
        // Extending the stream first lets the new position sit inside it; the stream must support
        // seeking and SetLength.
        bool isTooShort = stream.Length < (long)alignedPosition;
        if (isTooShort)
        {
            stream.SetLength((long)alignedPosition);
        }
        stream.Position = (long)alignedPosition;
    }

    /// <summary>
    /// Reads ahead and then restores the position, so the stream must be seekable. A single Read
    /// may return fewer than count bytes, leaving the tail of the array zero.
    /// </summary>
    public static byte[] PeekBytes(System.IO.Stream stream, int count)
    {
        long position = stream.Position;
        byte[] array = new byte[count];
        stream.Read(array, 0, array.Length);
        stream.Position = position;
        return array;
    }

    /// <summary>
    /// Copies from the source's current position until Read returns zero, without rewinding,
    /// flushing or closing either stream.
    /// </summary>
    public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
    {
        bool sourceMissing = source == null;
        if (sourceMissing)
        {
            throw new System.ArgumentNullException("destination");
        }
        bool destinationMissing = destination == null;
        if (destinationMissing)
        {
            throw new System.ArgumentNullException("source");
        }
        byte[] array = new byte[4096];
        while (true)
        {
            int bytesRead = source.Read(array, 0, array.Length);
            bool isDone = bytesRead <= 0;
            if (isDone)
            {
                break;
            }
            destination.Write(array, 0, bytesRead);
        }
    }

    /// <summary>
    /// A MemoryStream argument is returned as the same instance with its position untouched. Any
    /// other stream is copied from its current position into a new MemoryStream sized by Length,
    /// whose position ends at the end of the copy.
    /// </summary>
    public static System.IO.MemoryStream ToMemoryStream(System.IO.Stream stream)
    {
        System.IO.MemoryStream memoryStream = stream as System.IO.MemoryStream;
        bool isMemoryStream = memoryStream != null;
        System.IO.MemoryStream result;
        if (isMemoryStream)
        {
            result = memoryStream;
        }
        else
        {
            System.IO.MemoryStream copy = new System.IO.MemoryStream((int)stream.Length);
            BinaryUtil.CopyStream(stream, copy);
            result = copy;
        }
        return result;
    }

    public static byte[] ReadStreamBytes(System.IO.Stream stream)
    {
        bool streamMissing = stream == null;
        if (streamMissing)
        {
            throw new System.ArgumentNullException("stream");
        }
        // The array is sized from Length up front and wrapped in a non-expandable MemoryStream, so
        // if the source yields more than Length bytes the write past the end throws.
        byte[] array = new byte[(int)stream.Length];
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(array);
        byte[] result;
        try
        {
            // Rewinds first, so the whole stream is read wherever the caller left it; the stream
            // must be seekable.
            stream.Position = 0L;
            BinaryUtil.CopyStream(stream, memoryStream);
            result = array;
        }
        finally
        {
            memoryStream.Dispose();
        }
        return result;
    }

    public static void CopyFileTo(string path, System.IO.Stream destination)
    {
        // The using block closes the file even if the copy throws.
        using (System.IO.Stream stream = System.IO.File.OpenRead(path))
        {
            BinaryUtil.CopyStream(stream, destination);
        }
    }

    public static byte[] ReadFileBytes(string path)
    {
        byte[] result;
        using (System.IO.Stream stream = System.IO.File.OpenRead(path))
        {
            result = BinaryUtil.ReadStreamBytes(stream);
        }
        return result;
    }

    /// <summary>
    /// Returns DateTime.MinValue instead of throwing for an invalid combination such as February
    /// 30.
    /// </summary>
    public static System.DateTime SafeCreateDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        System.DateTime result;
        try
        {
            result = new System.DateTime(year, month, day, hour, minute, second, millisecond);
        }
        catch (System.Exception)
        {
            result = System.DateTime.MinValue;
        }
        return result;
    }

    public static System.DateTime UnixTicksToDateTime(long ticks, string paramName)
    {
        bool isNegative = ticks < 0L;
        if (isNegative)
        {
            throw new System.ArgumentOutOfRangeException(paramName);
        }
        // Adds a fixed tick offset, so 0 maps to a DateTime whose Ticks equal that offset;
        // DateTimeToUnixTicks subtracts the same offset back.
        return new System.DateTime(ticks + 504911232000000000L);
    }

    public static long DateTimeToUnixTicks(System.DateTime dateTime, string paramName)
    {
        long ticks = dateTime.Ticks - 504911232000000000L;
        bool isNegative = ticks < 0L;
        // Dates earlier than the offset would give negative ticks and are rejected.
        if (isNegative)
        {
            throw new System.ArgumentOutOfRangeException(paramName);
        }
        return ticks;
    }

    /// <summary>
    /// Lists the public fields of the object's runtime type, one per line between begin and end
    /// markers. Each line shows the name right-aligned in 32 columns, the type left-aligned in 16,
    /// then the value.
    /// </summary>
    [AutoporterNote("Don't need this logging method in Java.")]
    public static string DescribeFields(object target, string title)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendFormat("{0} begin", title);
        System.Reflection.FieldInfo[] fields = target.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            System.Reflection.FieldInfo fieldInfo = fields[i];
            stringBuilder.AppendFormat("\r\n  {0,32}{1,-16}{2}", fieldInfo.Name, fieldInfo.FieldType, fieldInfo.GetValue(target));
        }
        stringBuilder.AppendFormat("\r\n{0} end", title);
        return stringBuilder.ToString();
    }

    public static bool IsNonEmpty(string text)
    {
        bool isSet = text != null;
        return isSet && text.Length > 0;
    }

    public static bool IsAsciiOnly(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            bool isNonAscii = text[i] > '\u007f';
            if (isNonAscii)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Cuts to maxLength characters, the three dots included: "abcdefgh" with 6 becomes "abc...".
    /// Strings of three characters or fewer come back unchanged, and a maxLength under 3 gives
    /// Substring a negative length, which throws.
    /// </summary>
    public static string TruncateWithEllipsis(string text, int maxLength)
    {
        bool isTooLong = text != null && text.Length > 3 && text.Length > maxLength;
        string result;
        if (isTooLong)
        {
            result = string.Format("{0}...", text.Substring(0, maxLength - 3));
        }
        else
        {
            result = text;
        }
        return result;
    }

    public static string NullToEmpty(string text)
    {
        bool isNull = text == null;
        string result;
        if (isNull)
        {
            result = string.Empty;
        }
        else
        {
            result = text;
        }
        return result;
    }

    public static void RequireNonEmpty(string text, string paramName)
    {
        bool isEmpty = !BinaryUtil.IsNonEmpty(text);
        if (isEmpty)
        {
            throw new System.ArgumentException("String can't be empty and must to be set.", paramName);
        }
    }

    public static void RequireNotNull(object value, string paramName)
    {
        bool isNull = value == null;
        if (isNull)
        {
            throw new System.ArgumentNullException(paramName);
        }
    }

    /// <summary>
    /// Both bounds are inclusive.
    /// </summary>
    public static void RequireInRange(int value, int min, int max, string paramName)
    {
        bool isOutOfRange = value < min || value > max;
        if (isOutOfRange)
        {
            throw new System.ArgumentOutOfRangeException(paramName, string.Format("Value should be between {0} and {1}", min, max));
        }
    }

    public static void RequirePositive(int value, string paramName)
    {
        bool isNotPositive = value <= 0;
        if (isNotPositive)
        {
            throw new System.ArgumentOutOfRangeException(paramName, "Value must be positive");
        }
    }

    /// <summary>
    /// Out-of-range values are replaced by belowMinResult or aboveMaxResult, not by min or max,
    /// unless throwIfOutOfRange is set. NaN fails both comparisons and is returned as is.
    /// </summary>
    public static double ClampDouble(double value, double min, double belowMinResult, double max, double aboveMaxResult, bool throwIfOutOfRange, string paramName)
    {
        bool isBelow = value < min;
        double result;
        if (isBelow)
        {
            bool shouldThrow = throwIfOutOfRange;
            if (shouldThrow)
            {
                throw new System.ArgumentOutOfRangeException(paramName);
            }
            result = belowMinResult;
        }
        else
        {
            bool isAbove = value > max;
            if (isAbove)
            {
                bool shouldThrowAbove = throwIfOutOfRange;
                if (shouldThrowAbove)
                {
                    throw new System.ArgumentOutOfRangeException(paramName);
                }
                result = aboveMaxResult;
            }
            else
            {
                result = value;
            }
        }
        return result;
    }

    /// <summary>
    /// Math.Round defaults to rounding halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    public static int RoundToInt(double value)
    {
        return (int)System.Math.Round(value);
    }

    /// <summary>
    /// Truncates toward zero through long, so -1.7 becomes -1.
    /// </summary>
    public static int TruncateToInt(double value)
    {
        return (int)(long)value;
    }

    public static bool IsAsciiText(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            bool isNonAscii = text[i] > '\u007f';
            if (isNonAscii)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With ignoreCase set, both strings are upper-cased using the current culture, and
    /// IndexOf(string) itself compares culture-sensitively.
    /// </summary>
    public static bool ContainsText(string text, string search, bool ignoreCase)
    {
        bool upperCase = ignoreCase;
        if (upperCase)
        {
            text = text.ToUpper();
            search = search.ToUpper();
        }
        return text.IndexOf(search) >= 0;
    }

    /// <summary>
    /// Checks only for the space character, not tabs or other whitespace; an empty string returns
    /// true, as it does in IsAllWhiteSpace.
    /// </summary>
    public static bool IsAllSpaces(string text)
    {
        for (int i = text.Length, j = 0; j < i; j++)
        {
            bool isNotSpace = text[j] != ' ';
            if (isNotSpace)
            {
                return false;
            }
        }
        return true;
    }

    public static char[] ToCharArray(System.Text.StringBuilder builder)
    {
        char[] array = new char[builder.Length];
        builder.CopyTo(0, array, 0, builder.Length);
        return array;
    }

    public static bool IsAllWhiteSpace(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            bool isNotWhiteSpace = !char.IsWhiteSpace(text[i]);
            if (isNotWhiteSpace)
            {
                return false;
            }
        }
        return true;
    }

    public static bool ContainsWhiteSpace(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            bool isWhiteSpace = char.IsWhiteSpace(text[i]);
            if (isWhiteSpace)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps '0'–'9' to 0–9 and 'A'–'F' or 'a'–'f' to 10–15, so '7' gives 7 and 'b' gives 1 + 10 =
    /// 11. There is no range check: characters outside the set IsHexDigit accepts give values
    /// outside 0–15.
    /// </summary>
    public static int HexCharToValue(char ch)
    {
        bool isDigit = ch <= '9';
        int result;
        if (isDigit)
        {
            result = (int)(ch - '0');
        }
        else
        {
            bool isUpper = ch <= 'F';
            int num;
            if (isUpper)
            {
                num = (int)(ch - 'A');
            }
            else
            {
                num = (int)(ch - 'a');
            }
            result = num + 10;
        }
        return result;
    }

    public static bool IsHexDigit(char ch)
    {
        return (ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'F') || (ch >= 'a' && ch <= 'f');
    }

    /// <summary>
    /// Accepts only ASCII '0'–'9', unlike char.IsDigit; an empty string returns true.
    /// </summary>
    public static bool AllDigits(string text)
    {
        string value = text;
        for (int i = 0; i < value.Length; i++)
        {
            char ch = value[i];
            bool isNotDigit = !BinaryUtil.IsDecimalDigit(ch);
            if (isNotDigit)
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsHexString(string text)
    {
        string value = text;
        for (int i = 0; i < value.Length; i++)
        {
            char ch = value[i];
            bool isNotHex = !BinaryUtil.IsHexDigit(ch);
            if (isNotHex)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With reverse set it starts at the last byte of the range and steps backwards: bytes 12 34
    /// give "1234" forward and "3412" reversed.
    /// </summary>
    public static string BytesToHex(byte[] data, int offset, int count, bool reverse)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(count * 2);
        int step = reverse ? -1 : 1;
        bool startAtEnd = reverse;
        if (startAtEnd)
        {
            offset += count - 1;
        }
        for (int i = 0; i < count; i++)
        {
            stringBuilder.Append(BinaryUtil.ByteToHexChars(data[offset]));
            offset += step;
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// High nibble first, so 0x3C becomes HexDigits[3] followed by HexDigits[12].
    /// </summary>
    public static char[] ByteToHexChars(byte b)
    {
        return new char[]
        {
            BinaryUtil.HexDigits[(int)(b >> 4 & 15)],
            BinaryUtil.HexDigits[(int)(b & 15)]
        };
    }

    public static string BytesToHex(byte[] data)
    {
        return BinaryUtil.BytesToHex(data, 0, data.Length, false);
    }

    public static bool MatchesName(string name, string pattern)
    {
        return NameMatcher.diyw(name, pattern);
    }

    /// <summary>
    /// Also matches when the coordinates are crossed, with the first X near the second Y and the
    /// first Y near the second X; e.g. (1, 2) and (2, 1) with tolerance 0 return true.
    /// </summary>
    public static bool ArePointsClose(FloatPoint first, FloatPoint second, double tolerance)
    {
        return System.Math.Abs(first.GetX() - second.GetX()) <= tolerance && System.Math.Abs(first.GetY() - second.GetY()) <= tolerance || (System.Math.Abs(first.GetX() - second.GetY()) <= tolerance && System.Math.Abs(first.GetY() - second.GetX()) <= tolerance);
    }

    public static char[] GetLocaleSeparators()
    {
        char decimalSeparator;
        decimalSeparator = TextConversion.GetDecimalSeparatorChar();
        char[] result;
        if (decimalSeparator != ',')
        {
            result = BinaryUtil.DefaultSeparators;
        }
        else
        {
            result = BinaryUtil.CommaDecimalSeparators;
        }
        return result;
    }

    /// <summary>
    /// Corners in the order left-top, right-top, right-bottom, left-bottom.
    /// </summary>
    public static Offset2D[] GetRectangleCorners(FloatRect rect)
    {
        return new Offset2D[]
        {
            new Offset2D(rect.GetLeft(), rect.GetTop()),
            new Offset2D(rect.GetRight(), rect.GetTop()),
            new Offset2D(rect.GetRight(), rect.GetBottom()),
            new Offset2D(rect.GetLeft(), rect.GetBottom())
        };
    }

    /// <summary>
    /// The caller receives the open resource stream and is responsible for disposing it, as
    /// ReadResourceBytes does.
    /// </summary>
    [Portable(true)]
    public static System.IO.Stream OpenResourceStream()
    {
        return RuntimeHelper.LoadEmbeddedResource("ZenviNor.Common.Resources.PackageProductInformation.json");
    }

    [Portable(true)]
    public static byte[] ReadResourceBytes()
    {
        byte[] result;
        using (System.IO.Stream stream = BinaryUtil.OpenResourceStream())
        {
            result = BinaryUtil.ReadStreamBytes(stream);
        }
        return result;
    }

    /// <summary>
    /// Index 0 is the least significant bit: 0x05 gives true, false, true, then five false.
    /// </summary>
    public static bool[] ByteToBits(byte value)
    {
        bool[] array = new bool[8];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ((value & (1 << i)) != 0);
        }
        return array;
    }

    /// <summary>
    /// Guid.ToByteArray stores the first three fields least significant byte first. Reversing the
    /// 4-, 2- and 2-byte groups puts the bytes in the order of the Guid's text form, so
    /// 00112233-4455-6677-... gives 00 11 22 33 44 55 66 77.
    /// </summary>
    public static byte[] GuidToBigEndianBytes(System.Guid guid)
    {
        byte[] array = guid.ToByteArray();
        System.Array.Reverse(array, 0, 4);
        System.Array.Reverse(array, 4, 2);
        System.Array.Reverse(array, 6, 2);
        return array;
    }

    /// <summary>
    /// Compares against the remaining length, so the base stream must support Length and Position.
    /// </summary>
    public static bool CanReadBytes(System.IO.BinaryReader reader, int count)
    {
        return (long)count <= reader.BaseStream.Length - reader.BaseStream.Position;
    }

    private static bool IsDecimalDigit(char ch)
    {
        return ch >= '0' && ch <= '9';
    }
}
