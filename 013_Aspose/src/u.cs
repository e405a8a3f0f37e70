/*
 * Shared helpers plus a few small internal types. CommonHelpers offers static routines for
 * streams, byte order, strings, hex text, argument checks and rounding. FourierTransform reorders
 * and transforms a shared list of complex values in place. MetafileDrawing checks its arguments,
 * works out destination and source rectangles, and hands them to the metafile. ChunkedBuffer<T>
 * keeps a long-indexed sequence in fixed-size chunks and copies ranges by pairing two streams of
 * segments, locking the chunks on both sides of each pair.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

/// <summary>
/// Holds only static members, and the private constructor stops anyone creating an instance.
/// </summary>
internal sealed class CommonHelpers
{
    private CommonHelpers() {
    }

    private static readonly char[] SemicolonSeparator = {
        ';'
    };

    private static readonly char[] CommaSeparator = {
        ','
    };

    /// <summary>
    /// ByteToHexChars indexes this table by nibble, so every hex string built here uses uppercase
    /// letters.
    /// </summary>
    private static readonly char[] HexDigits = new char[16] {
        '0',
        '1',
        '2',
        '3',
        '4',
        '5',
        '6',
        '7',
        '8',
        '9',
        'A',
        'B',
        'C',
        'D',
        'E',
        'F'
    };

    public static readonly byte[] EmptyBytes = new byte[0];

    /// <summary>
    /// Returns both the pieces between separators and the separators themselves, in order, and
    /// drops any piece that is empty or all whitespace. For "a;b" with ';' the result is "a", ";",
    /// "b". Kept pieces are not trimmed, so "a ;b" gives "a ", ";", "b". A separator that is itself
    /// whitespace, such as ' ', never appears in the result. Null or empty text gives an empty
    /// array.
    /// </summary>
    public static string[] SplitTokens(string text, char[] separators) {
        if (!IsNotNullOrEmpty(text)) {
            return new string[0];
        }

        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        int num = 0;
        while (num < text.Length) {
            int num2 = text.IndexOfAny(separators, num);
            // A separator sits exactly at the cursor, so it is the only thing emitted in this
            // step.
            if (num2 == num) {
                if(text.Substring(num, 1).Trim().Length > 0)
                    list.Add(text.Substring(num, 1));
                num++;
            }
            else {
                // No separators remain, so the rest of the text becomes the last piece.
                if (0 > num2) {
                    if (text.Substring(num).Trim().Length > 0)
                        list.Add(text.Substring(num));
                    break;
                }

                // Emits the text before the separator, then the separator, then moves the cursor
                // past it.
                if (text.Substring(num, num2 - num).Trim().Length > 0)
                    list.Add(text.Substring(num, num2 - num));

                if (text.Substring(num2, 1).Trim().Length > 0)
                    list.Add(text.Substring(num2, 1));

                num = num2 + 1;
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Writes the low byte first, so 0x01020304 becomes 04 03 02 01 at buffer[offset..offset+3].
    /// The caller must make sure four bytes fit.
    /// </summary>
    public static void WriteInt32LittleEndian(int value, byte[] buffer, int offset) {
        for (int i = 0; i < 4; i++) {
            buffer[offset + i] = (byte)value;
            value >>= 8;
        }
    }

    /// <summary>
    /// Same little-endian order as WriteInt32LittleEndian, written byte by byte to the stream.
    /// </summary>
    public static void WriteUInt32LittleEndian(uint value, Stream stream) {
        for (int i = 0; i < 4; i++) {
            stream.WriteByte((byte)value);
            value >>= 8;
        }
    }

    /// <summary>
    /// Writes one byte per char and keeps only the low 8 bits, so it matches the text only for
    /// characters up to 0xFF.
    /// </summary>
    public static void WriteAsciiString(string text, Stream stream) {
        for (
            int i = 0;
            i < text.Length;
            i++
        )
            stream.WriteByte((byte)text[i]);
    }

    public static bool IsOdd(long value) => (value & 1L) != 0L;

    /// <summary>
    /// Integer ceiling division for a positive divisor: 10 divided by 4 gives 3.
    /// </summary>
    public static long DivideRoundUp(long value, int divisor) {
        long num = value / divisor;
        if (value % divisor != 0)
            num++;

        return num;
    }

    /// <summary>
    /// Rounds up to the next multiple by ceiling division and then multiplying back, e.g. 10 with
    /// multiple 4 gives 3 * 4 = 12, and 12 stays 12.
    /// </summary>
    public static long RoundUpToMultiple(long value, int multiple) => DivideRoundUp(
            value,
            multiple
        )
        * multiple;

    /// <summary>
    /// Moves the position forward to the next multiple of alignment, e.g. position 10 with
    /// alignment 4 goes to 12. If the stream is shorter than that, it is lengthened first so the
    /// new position lies inside it.
    /// </summary>
    public static void AlignStreamPosition(Stream stream, int alignment) {
        long num = RoundUpToMultiple(
            stream.Position,
            alignment
        );

        if (stream.Length < num)
            stream.SetLength(num);

        stream.Position = num;
    }

    /// <summary>
    /// Reads ahead without consuming anything, because the position is put back afterwards. The
    /// array always has count entries, and any bytes that a single Read does not deliver stay zero.
    /// </summary>
    public static byte[] PeekBytes(Stream stream, int count) {
        long position = stream.Position;
        byte[] array = new byte[count];
        stream.Read(
            array,
            0,
            array.Length
        );

        stream.Position = position;
        return array;
    }

    /// <summary>
    /// Copies from the source's current position until Read returns 0, in 4096-byte pieces. Neither
    /// stream is rewound before or after.
    /// </summary>
    public static void CopyStreamTo(Stream source, Stream destination) {
        if (source == null) throw new ArgumentNullException(StringTable.d(2013322969));
        if (destination == null) throw new ArgumentNullException(StringTable.d(2013322956));


        byte[] buffer = new byte[4096];
        while (true) {
            int num = source.Read(buffer, 0, buffer.Length);
            if (num <= 0) break;
            destination.Write(buffer, 0, num);
        }
    }

    /// <summary>
    /// An existing MemoryStream is returned as the same object with its position unchanged.
    /// Otherwise the copy starts at the source's current position and the new stream ends up
    /// positioned at its end, so callers reading it must rewind first.
    /// </summary>
    public static MemoryStream ToMemoryStream(Stream stream) {
        if (stream is MemoryStream result) return result;

        MemoryStream memoryStream = new MemoryStream((int)stream.Length);
        CopyStreamTo(stream, memoryStream);
        return memoryStream;
    }

    /// <summary>
    /// The source is rewound to 0 before copying, so the whole stream is read whatever its position
    /// was.
    /// </summary>
    public static byte[] ReadAllBytesFromStream(Stream stream) {
        if (stream == null)
            throw new ArgumentNullException(StringTable.d(2013322931));


        byte[] array = new byte[(int)stream.Length];
        // The MemoryStream wraps the preallocated array at a fixed size, so the copy writes
        // straight into the array that is returned.
        MemoryStream memoryStream = new MemoryStream(array);
        try {
            stream.Position = 0L;
            CopyStreamTo(stream, memoryStream);
            return array;
        }
        finally {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static void CopyFileTo(string path, Stream destination) {
        using Stream stream = File.OpenRead(path);
        CopyStreamTo(stream, destination);
    }

    public static byte[] ReadFileBytes(string path) {
        using Stream stream = File.OpenRead(path);
        return ReadAllBytesFromStream(stream);
    }

    /// <summary>
    /// Turns components that do not form a valid DateTime, such as February 30, into
    /// DateTime.MinValue instead of throwing.
    /// </summary>
    public static DateTime CreateDateTimeSafe(int year, int month, int day, int hour, int minute, int second, int millisecond) {
        try {
            return new DateTime(year, month, day, hour, minute, second, millisecond);
        }
        catch (System.Exception) {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Adds a fixed tick offset. ToFileTimeChecked subtracts the same offset, so the two are
    /// inverses. Negative input is rejected.
    /// </summary>
    public static DateTime DateTimeFromFileTime(long ticks, string paramName) {
        if (ticks < 0L)
            throw new ArgumentOutOfRangeException(paramName);

        return new DateTime(504911232000000000L + ticks);
    }

    /// <summary>
    /// Values earlier than the fixed offset would give negative results and are rejected with the
    /// given parameter name.
    /// </summary>
    public static long ToFileTimeChecked(DateTime value, string paramName) {
        long num = value.Ticks - 504911232000000000L;
        if (num < 0L)
            throw new ArgumentOutOfRangeException(paramName);


        return num;
    }

    /// <summary>
    /// Lists the fields returned by GetFields() with no binding flags, which means public fields
    /// only. Each field's name is passed to a string-table format, and its value is passed twice,
    /// as the second and third format arguments. That block sits between a header and a footer,
    /// both formatted with the title.
    /// </summary>
    public static string DumpFields(object obj, string title) {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(
            StringTable.d(2013322918),
            title
        );
        System.Reflection.FieldInfo[] fields = obj.GetType().GetFields();
        foreach (System.Reflection.FieldInfo fieldInfo in fields)
            stringBuilder.AppendFormat(StringTable.d(2013322903), fieldInfo.Name, fieldInfo.GetValue(obj), fieldInfo.GetValue(obj));

        stringBuilder.AppendFormat(
            StringTable.d(2013322895),
            title
        );

        return stringBuilder.ToString();
    }

    public static bool IsNotNullOrEmpty(string text) => text != null && text.Length > 0;

    /// <summary>
    /// True when every char is at most 0x7F. Empty text gives true, and null throws when Length is
    /// read.
    /// </summary>
    public static bool IsAsciiOnly(string text) {
        for (int i = 0; i < text.Length; i++) {
            if (text[i] > '\u007f')
                return false;
        }

        return true;
    }

    /// <summary>
    /// Only changes text longer than maxLength, and only when maxLength is at least 3. It then
    /// formats the first maxLength − 3 chars with a string-table pattern, e.g. length 10 with
    /// maxLength 6 keeps 3 chars. Null and short strings come back unchanged.
    /// </summary>
    public static string TruncateWithEllipsis(string text, int maxLength) {
        if (text != null && text.Length > maxLength && maxLength >= 3)
            return string.Format(StringTable.d(2013322609), text.Substring(0, maxLength - 3));

        return text;
    }

    public static string NullToEmpty(string text) {
        if (text == null)
            return string.Empty;

        return text;
    }

    public static void ThrowIfEmpty(string text, string paramName) {
        if (!IsNotNullOrEmpty(text))
            throw new ArgumentException(StringTable.d(2013322594), paramName);
    }

    public static void ThrowIfNull(object value, string paramName) {
        if (value == null)
            throw new ArgumentNullException(paramName);
    }

    /// <summary>
    /// Both bounds are inclusive, so value == max passes.
    /// </summary>
    public static void ThrowIfOutOfRange(int value, int min, int max, string paramName) {
        if (value < min || value > max)
            throw new ArgumentOutOfRangeException(paramName, string.Format(StringTable.d(2013322545), min, max));
    }

    public static void ThrowIfNotPositive(int value, string paramName) {
        if (value <= 0)
            throw new ArgumentOutOfRangeException(paramName, StringTable.d(2013322501));
    }

    /// <summary>
    /// Out-of-range values either throw or are replaced by the matching substitute, which need not
    /// equal the bound. For example, with min 0, minResult 1 and throwOnError false, an input of −5
    /// gives 1. NaN fails both comparisons and is returned as is.
    /// </summary>
    public static double ClampValue(double value, double min, double minResult, double max, double maxResult, bool throwOnError, string paramName) {
        double result;
        if (value < min) {
            if (throwOnError)
                throw new ArgumentOutOfRangeException(paramName);

            result = minResult;
        }
        else if (value > max) {
            if (throwOnError)
                throw new ArgumentOutOfRangeException(paramName);

            result = maxResult;
        }
        else
            result = value;

        return result;
    }

    /// <summary>
    /// Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public static int RoundToInt(double value) => (int)Math.Round(value);

    /// <summary>
    /// The cast truncates toward zero, so −2.7 gives −2.
    /// </summary>
    public static int TruncateToInt(double value) => (int)(long)value;

    /// <summary>
    /// Same test as IsAsciiOnly, comparing each char's code with 127.
    /// </summary>
    public static bool IsAsciiText(string text) {
        for (
            int i = 0;
            i < text.Length;
            i++
        ) {
            if (text[i] > 127)
                return false;
        }

        return true;
    }

    /// <summary>
    /// When ignoreCase is set, both strings are upper-cased with the current culture, and
    /// IndexOf(string) also compares with the current culture.
    /// </summary>
    public static bool ContainsText(string text, string value, bool ignoreCase) {
        if (ignoreCase) {
            text = text.ToUpper();
            value = value.ToUpper();
        }

        return text.IndexOf(value) >= 0;
    }

    /// <summary>
    /// Only the space character counts as blank here, so a tab makes this false. Empty text gives
    /// true.
    /// </summary>
    public static bool IsBlank(string text) {
        int length = text.Length;
        for (
            int i = 0;
            i < length;
            i++
        ) {
            if (text[i] != ' ')
                return false;
        }

        return true;
    }

    public static char[] ToCharArray(StringBuilder builder) {
        char[] array = new char[builder.Length];
        builder.CopyTo(
            0,
            array,
            0,
            builder.Length
        );

        return array;
    }

    /// <summary>
    /// Uses char.IsWhiteSpace, so tabs and line breaks count as whitespace. Empty text gives true.
    /// </summary>
    public static bool IsWhiteSpaceOnly(string text) {
        for (int i = 0; i < text.Length; i++) {
            if (!char.IsWhiteSpace(text[i]))
                return false;
        }

        return true;
    }

    public static bool ContainsWhiteSpace(string text) {
        for (int i = 0; i < text.Length; i++) {
            if (char.IsWhiteSpace(text[i]))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Assumes IsHexDigit already accepted c: '7' gives 7, 'C' gives 12 and 'c' gives 12. It does
    /// no range check of its own.
    /// </summary>
    public static int HexCharToValue(char c) {
        if (c <= '9')
            return c - 48;

        if (c <= 'F')
            return c - 65 + 10;
        
        return c - 97 + 10;
    }

    public static bool IsHexDigit(char c) => (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');

    /// <summary>
    /// Accepts only '0' through '9', and an empty string counts as decimal.
    /// </summary>
    public static bool IsDecimalString(string text) {
        string value = text;
        for (int i = 0; i < value.Length; i++) {
            if (!IsDigit(
                    value[i])
               )
                return false;
        }

        return true;
    }

    /// <summary>
    /// An empty string also counts as hex here.
    /// </summary>
    public static bool IsHexString(string text) {
        string value = text;
        for (int i = 0; i < value.Length; i++) {
            if (!IsHexDigit(
                    value[i])
               )
                return false;
        }

        return true;
    }

    /// <summary>
    /// With reverse set, it starts at the last byte and walks backwards. For bytes {0x12, 0x34} the
    /// result is "3412" instead of "1234". Each byte always gives two uppercase digits.
    /// </summary>
    public static string BytesToHex(byte[] bytes, int offset, int count, bool reverse) {
        StringBuilder stringBuilder = new StringBuilder(
            count
            * 2
        );

        int num = reverse ? (-1) : 1;
        if (reverse)
            offset += count - 1;
        
        for (
            int i = 0;
            i < count;
            i++
        ) {
            stringBuilder.Append(ByteToHexChars(bytes[offset]));
            offset += num;
        }

        return stringBuilder.ToString();
    }

    public static char[] ByteToHexChars(byte value) => new char[]
    {
        HexDigits[value >> 4 & 0xF],
        HexDigits[value & 0xF]
    };

    public static string ToHexString(byte[] bytes) => BytesToHex(
        bytes,
        0,
        bytes.Length,
        false
    );

    /// <summary>
    /// string.Compare with ignoreCase is culture-sensitive. Two nulls compare equal, and a null
    /// never equals a non-null string.
    /// </summary>
    public static bool EqualsIgnoreCase(string first, string second) => string.Compare(first, second, true) == 0;

    /// <summary>
    /// Also matches when one size is the other turned by 90 degrees, so 100×200 matches 200×100
    /// within the tolerance.
    /// </summary>
    public static bool SizesMatchWithTolerance(SizeF first, SizeF second, double tolerance) {
        if (Math.Abs(first.Width - second.Width) <= tolerance && Math.Abs(first.Height - second.Height) <= tolerance)
            return true;
        

        if (Math.Abs(first.Width - second.Height) <= tolerance && Math.Abs(first.Height - second.Width) <= tolerance)
            return true;
        

        return false;
    }

    /// <summary>
    /// Index 0 holds the least significant bit, so 0x05 gives true, false, true, then five false
    /// entries.
    /// </summary>
    public static bool[] ByteToBits(byte value) {
        bool[] array = new bool[8];
        for (
            int i = 0;
            i < array.Length;
            i++
        )
            array[i] = (value & (1 << i)) != 0;

        return array;
    }

    /// <summary>
    /// Guid.ToByteArray stores the first three fields little-endian, and reversing them puts the
    /// bytes in textual order. For 00112233-4455-6677-… the array changes from 33 22 11 00 55 44 77
    /// 66 to 00 11 22 33 44 55 66 77. The last eight bytes are left as they are.
    /// </summary>
    public static byte[] GuidToMixedEndianBytes(Guid value) {
        byte[] array = value.ToByteArray();
        Array.Reverse(
            array,
            0,
            4
        );

        Array.Reverse(
            array,
            4,
            2
        );

        Array.Reverse(
            array,
            6,
            2
        );
        return array;
    }

    /// <summary>
    /// Uses the base stream's Length and Position, so the stream must support seeking.
    /// </summary>
    public static bool CanRead(BinaryReader reader, int count) => count <= reader.BaseStream.Length - reader.BaseStream.Position;

    private static bool IsDigit(char c) => c >= '0' && c <= '9';

    /// <summary>
    /// Corners in the order top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public static PointF[] RectangleCorners(RectangleF rect) => new PointF[4]
    {
        new PointF(
            rect.Left,
            rect.Top
        ),
        new PointF(
            rect.Right,
            rect.Top
        ),
        new PointF(
            rect.Right,
            rect.Bottom
        ),
        new PointF(
            rect.Left,
            rect.Bottom
        )
    };
}
/// <summary>
/// Only stores the subsampling description, offset and count given to the constructor.
/// </summary>
internal sealed class OffsetSource : IByteTransform
{
    private readonly int offset;

    private readonly SubsamplingInfo subsampling;

    private readonly int count;

    public OffsetSource(SubsamplingInfo subsampling, int offset, int count) {
        this.subsampling = subsampling;
        this.offset = offset;
        this.count = count;
    }
}
/// <summary>
/// Overrides the four bit widths with 8, 8, 8 and 20, and sends all three scaling hooks through the
/// inherited ngz.
/// </summary>
internal sealed class ChannelDecoder : BufferPool
{
    public ChannelDecoder(byte[] data) : base(data) {
    }

    public ChannelDecoder(DataSource source) : base(source) {
    }

    public ChannelDecoder(byte[] data, int offset) : base(data, offset) {
    }

    public ChannelDecoder(byte[] data, int offset, int length) : base(data, offset, length) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override byte DepthBits() => 8;

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override byte ValueBits() => 8;

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override byte CountBits() => 8;

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override byte TotalBits() => 20;

    internal override long ScaleValue(long value) => ngz(value);

    internal override long ScaleTotal(long value) => ngz(value);

    internal override long ScaleCount(long value) => ngz(value);
}
/// <summary>
/// A packed triple of 16-bit values, with each field set once in the constructor.
/// </summary>
internal struct ShortVector3
{
    public readonly short Y;

    public readonly short X;

    public readonly short Z;

    public ShortVector3(
        short x,
        short y,
        short z
    ) {
        X = x;
        Y = y;
        Z = z;
    }

    /// <summary>
    /// The int overload casts each value to short, which keeps the low 16 bits, so 40000 becomes
    /// −25536.
    /// </summary>
    public ShortVector3
    (
        int x,
        int y,
        int z
    ) : this(
        (short)x,
        (short)y,
        (short)z
    ) {
    }

    /// <summary>
    /// Reads packed triples: index 2 reads values[6], values[7] and values[8].
    /// </summary>
    public static ShortVector3 FromArray(
        short[] values,
        int index
    ) {
        int num = index * 3;
        return new ShortVector3(
            values[num],
            values[num + 1],
            values[num + 2]
        );
    }
}
/// <summary>
/// Applies an in-place radix-2 transform to the shared Items list. The enabled flag, set through
/// Normalized, decides whether results are scaled afterwards.
/// </summary>
internal abstract class FourierTransform : IFlagHolder
{
    protected readonly System.Collections.Generic.IList<Complex> Items;

    private bool enabled;

    public FourierTransform
    (
        System.Collections.Generic.IList<Complex> items
    ) {
        Items = items;
    }

    public bool IsEnabled() => enabled;

    /// <summary>
    /// Despite the name, this only sets the flag that Choose checks before scaling.
    /// </summary>
    public void Normalized(bool value) {
        enabled = value;
    }

    /// <summary>
    /// Runs the whole transform in place: reorder, then butterfly passes, then optional scaling.
    /// The direction argument picks the sign of the angle, so true and false give transforms that
    /// are inverses of each other apart from a factor of count.
    /// </summary>
    public void SetEnabled(bool direction) {
        int count = Items.Count;
        // Power-of-two check: count & (count − 1) is zero only for 0 and powers of two, so 6
        // throws, while 8, 1 and 0 pass.
        if ((count & (count - 1)) != 0)
            throw new ArgumentException(StringTable.d(2013416799) + count.ToString() + StringTable.d(2013416778));

        
        // Puts the items into bit-reversed index order so that the in-place butterflies below can
        // combine neighbours. It is skipped for 0 or 1 items.
        if (count > 1)
            Select(count / 2);

        double dpi = direction ? 1 : -1;
        double num = dpi
                                * 3.141592653589793;

        System.Collections.Generic.IList<Complex> iList = Items;

        int num3;
        double num4;
        double num5;
        for (
            int num2 = 1;
            count > num2;
            num2 = num3
        ) {
            num3 = 2
                                      * num2;
            
            // For each span, half is num2. The base angle is ±π / half, and the twiddle factor
            // (num4, num5) starts at 1 + 0i and is rotated by that angle once per i.
            double num6 = num / num2;
            num4 = 1.0;
            num5 = 0.0;
            double num7 = Math.Cos(num6);
            double num8 = Math.Sin(num6);
            for (
                int i = 0;
                i < num3 / 2;
                i++
            ) {
                for (
                    int num9 = i;
                    num9 < count;
                    num9 += num3
                ) {
                    // Butterfly: a is the lower element and b the one half a span above it. With t
                    // = twiddle × b, they become a + t and a − t.
                    int num10 = num9 + num3 / 2;

                    Complex fs = iList[num10];
                    Complex fs2 = iList[num9];
                    double num11 = num4 * fs.d() - num5 * fs.v();
                    double num12 = num5 * fs.d() + num4 * fs.v();
                    iList[num9] = new Complex(
                        fs2.d() + num11,
                        fs2.v() + num12
                    );

                    iList[num10] = new Complex(
                        fs2.d() - num11,
                        fs2.v() - num12
                    );
                }

                double num13 = num4;
                // Rotates the twiddle factor by multiplying complex numbers, so no cos or sin call
                // is needed for each k.
                num4 = num4 * num7 - num5 * num8;
                num5 = num5 * num7 + num13 * num8;
            }
        }

        Choose(count);
    }

    /// <summary>
    /// Swaps entries into bit-reversed order, where length is half of the item count. For 8 items
    /// it swaps 1↔4 and 3↔6. For 4 items it swaps 1↔2. The inner loop advances num as a
    /// bit-reversed counter.
    /// </summary>
    public void Select(int length) {
        System.Collections.Generic.IList<Complex> iList = Items;
        int num = 0;
        int num2 = 0;
        int num3 = length / 2;
        while (true) {
            int num4 = num + 1;
            int index = num2 + length;

            Complex value = iList[index];
            iList[index] = iList[num4];
            iList[num4] = value;
            if (num > num2) {
                value = iList[num2];
                iList[num2] = iList[num];
                iList[num] = value;

                num4 = num + length + 1;
                index = num2 + length + 1;

                value = iList[index];
                iList[index] = iList[num4];
                iList[num4] = value;
            }
            
            num2 += 2;
            if (num2 >= length)
                break;

            int i = num3;
            for (
                ;
                num >= i;
                i /= 2
            )
                num -= i;
            
            num += i;
        }
    }

    /// <summary>
    /// Scales by 1/√count only when the flag is set, e.g. 8 items are multiplied by about 0.3536.
    /// With scaling on for both directions, a pass in each direction returns the original values.
    /// </summary>
    public void Choose(int count) {
        if (!IsEnabled())
            return;
        

        double num = Math.Pow(
            count,
            -0.5
        );

        System.Collections.Generic.IList<Complex> iList = Items;
        for (int i = 0; i < iList.Count; i++) {
            iList[i] *= num;
        }
    }
}
internal sealed class OrientationOptions : OptionsBase
{
    public OrientationOptions(bool value) : base(value) {
    }
}
/// <summary>
/// Each public method checks its arguments, works out a destination rectangle and a source
/// rectangle, and passes both with the unit to DrawCore. A method that takes no source uses the
/// full metafile in pixels.
/// </summary>
internal sealed class MetafileDrawing
{
    public MetafileDrawing() {
    }

    /// <summary>
    /// The destination starts at point and takes the metafile's size, converted to pixels by
    /// ToPixelSize. With the Pixel unit that size is Width × Height unchanged.
    /// </summary>
    public static void DrawMetafileAtPoint(Metafile metafile, PointF point, Graphics.EnumerateMetafileProc callback, nint callbackData, ImageAttributes imageAttributes) {
        ValidateArguments(metafile, callback);
        GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
        RectangleF param = new RectangleF(
            0f,
            0f,
            metafile.Width,
            metafile.Height
        );

        RectangleF rectangleF = new RectangleF(
            point,
            ToPixelSize(
                metafile,
                param.Width,
                param.Height,
                graphicsUnit
            )
        );

        DrawCore(
            metafile,
            rectangleF,
            param,
            graphicsUnit,
            callback,
            callbackData,
            imageAttributes
        );
    }

    public static void DrawMetafileInRectangle(
        Metafile metafile,
        RectangleF destination,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        ValidateArguments(
            metafile,
            callback
        );
        RectangleF param = new RectangleF(
            0f,
            0f,
            metafile.Width,
            metafile.Height
        );

        DrawCore(
            metafile,
            destination,
            param,
            GraphicsUnit.Pixel,
            callback,
            callbackData,
            imageAttributes
        );
    }

    /// <summary>
    /// Needs at least three points.
    /// </summary>
    public static void DrawMetafileParallelogram(
        Metafile metafile,
        PointF[] points,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        ValidateArguments(
            metafile,
            callback
        );

        RectangleF param = new RectangleF(
            0f,
            0f,
            metafile.Width,
            metafile.Height
        );

        // Reads only points[0], points[1].X and points[2].Y, so the destination is always
        // axis-aligned. For (10,20), (110,25) and (15,80) it becomes x 10, y 20, width 100, height
        // 60.
        RectangleF rectangleF = new RectangleF(
            points[0].X,
            points[0].Y,
            Math.Abs(points[1].X - points[0].X),
            Math.Abs(points[2].Y - points[0].Y)
        );

        DrawCore(
            metafile,
            rectangleF,
            param,
            GraphicsUnit.Pixel,
            callback,
            callbackData,
            imageAttributes
        );
    }

    /// <summary>
    /// Builds the destination the same way as DrawMetafileParallelogram, but draws only the given
    /// source rectangle in the given unit.
    /// </summary>
    public static void DrawMetafileParallelogramWithSource(
        Metafile metafile,
        PointF[] points,
        RectangleF source,
        GraphicsUnit unit,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        ValidateArguments(
            metafile,
            callback
        );
        RectangleF rectangleF = new RectangleF(
            points[0].X,
            points[0].Y,
            Math.Abs(
                points[1].X
                - points[0].X
            ),
            Math.Abs(
                points[2].Y
                - points[0].Y
            )
        );

        DrawCore(
            metafile,
            rectangleF,
            source,
            unit,
            callback,
            callbackData,
            imageAttributes
        );
    }

    /// <summary>
    /// The destination size is the source size converted to pixels with the metafile's resolution.
    /// </summary>
    public static void DrawMetafileAtPointWithSource(
        Metafile metafile,
        PointF point,
        RectangleF source,
        GraphicsUnit unit,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        ValidateArguments(
            metafile,
            callback
        );
        RectangleF rectangleF = new RectangleF(
            point,
            ToPixelSize(
                metafile,
                source.Width,
                source.Height,
                unit
            )
        );

        DrawCore(
            metafile,
            rectangleF,
            source,
            unit,
            callback,
            callbackData,
            imageAttributes
        );
    }

    public static void DrawMetafileWithSource(
        Metafile metafile,
        RectangleF destination,
        RectangleF source,
        GraphicsUnit unit,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        ValidateArguments(
            metafile,
            callback
        );

        DrawCore(
            metafile,
            destination,
            source,
            unit,
            callback,
            callbackData,
            imageAttributes
        );
    }

    /// <summary>
    /// Passes every argument unchanged to the metafile's d member, and is the only place where the
    /// public methods reach the metafile.
    /// </summary>
    private static void DrawCore(
        Metafile metafile,
        RectangleF destination,
        RectangleF source,
        GraphicsUnit unit,
        Graphics.EnumerateMetafileProc callback,
        nint callbackData,
        ImageAttributes imageAttributes
    ) {
        metafile.d(
            destination,
            source,
            unit,
            callback,
            callbackData,
            imageAttributes
        );
    }

    /// <summary>
    /// Throws ArgumentException for a null metafile or callback, before any rectangle is built.
    /// </summary>
    private static void ValidateArguments(
        Metafile metafile,
        Graphics.EnumerateMetafileProc callback
    ) {
        if (metafile == null) throw new ArgumentException(StringTable.d(2013314140));
        if (callback == null) throw new ArgumentException(StringTable.d(2013314127));
    }

    /// <summary>
    /// Pixel sizes pass through unchanged. For any other unit, each side goes through Font.d
    /// together with the metafile's horizontal or vertical resolution.
    /// </summary>
    private static SizeF ToPixelSize(
        Metafile metafile,
        float width,
        float height,
        GraphicsUnit unit
    ) {
        if (unit == GraphicsUnit.Pixel)
            return new SizeF(width, height);
        
        return new SizeF(
            Font.d(
                width,
                unit,
                metafile.HorizontalResolution
            ),
            Font.d(
                height,
                unit,
                metafile.VerticalResolution
            )
        );
    }
}
/// <summary>
/// Stores Capacity() items in equal chunks of ItemsPerChunk. The Pool reaches the chunks by index,
/// and each chunk object is also the lock for reads, writes and copies that touch it.
/// </summary>
internal sealed class ChunkedBuffer<T> : IDisposable
{
    public readonly ItemPool<T> Pool;

    public readonly int ItemsPerChunk;

    private Chunk2<T>[] chunks;

    private long capacity;

    /// <summary>
    /// Capacity must not be negative, and mode.idw() must be at least one element's size.
    /// ItemsPerChunk is capped at the capacity. The chunk count is then rounded up: capacity 10
    /// with 4 per chunk gives 2 + 1 = 3 chunks. Capacity 0 gives no chunks.
    /// </summary>
    public ChunkedBuffer(long capacity, BlockMode mode, T defaultValue) {
        if (capacity < 0L)
            throw new ArgumentOutOfRangeException(StringTable.d(2013427604), StringTable.d(2013427611));

        int elementSize = ElementSize<T>.d;
        if (mode.idw() < elementSize)
            throw new ArgumentOutOfRangeException(StringTable.d(2013427303), StringTable.d(2013427283));
        
        SetCapacity(capacity);
        ItemsPerChunk = mode.idw() / elementSize;
        if (ItemsPerChunk > Capacity())
            ItemsPerChunk = (int)Capacity();
        
        int num = 0;
        if (ItemsPerChunk > 0)
            num = (int)(capacity / ItemsPerChunk + Math.Sign(capacity % ItemsPerChunk));

        chunks = new Chunk2<T>[num];
        for (int i = 0; i < num; i++)
            chunks[i] = new Chunk2<T>();

        Pool = ReaderFactory.CreateReader(mode, chunks, ItemsPerChunk);
        Pool.v(defaultValue);
    }

    /// <summary>
    /// The destination side is enumerated writable and the source side read-only. Both cover count
    /// items from their own start index.
    /// </summary>
    public static void CopyRange(ChunkedBuffer<T> destination, long destinationIndex, ChunkedBuffer<T> source, long sourceIndex, long count) {
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable = destination.EnumerateSegments(destinationIndex, count, true);
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable2 = source.EnumerateSegments(sourceIndex, count, false);
        CopySegments(enumerable, enumerable2);
    }

    /// <summary>
    /// Wraps the array slice as one source segment, which CopySegments splits to match the buffer's
    /// chunk boundaries.
    /// </summary>
    public void WriteRange(long index, T[] items, long itemsIndex, long count) {
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable = EnumerateSegments(index, count, true);
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable2 = WrapArray(items, itemsIndex, count);
        CopySegments(enumerable, enumerable2);
    }

    /// <summary>
    /// Works like WriteRange with the roles swapped: the array slice is the destination.
    /// </summary>
    public void ReadRange(long index, T[] items, long itemsIndex, long count) {
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable = WrapArray(items, itemsIndex, count);
        System.Collections.Generic.IEnumerable<ChunkRange<T>> enumerable2 = EnumerateSegments(index, count, false);
        CopySegments(enumerable, enumerable2);
    }

    public System.Collections.Generic.IEnumerable<ChunkRange<T>> EnumerateSegments(long index, long count, bool writable) => new SegmentEnumerator(this, index, count, writable);

    /// <summary>
    /// Pairs destination and source segments of equal length and copies each pair while holding
    /// both locks. The destination lock is taken first and the source lock only if it is free at
    /// once; otherwise both are released and retried, so copies running at the same time in
    /// opposite directions cannot block each other.
    /// </summary>
    private static void CopySegments(System.Collections.Generic.IEnumerable<ChunkRange<T>> destination, System.Collections.Generic.IEnumerable<ChunkRange<T>> source) {
        foreach (SegmentPair<T> item in new PairedSegmentEnumerator(destination, source)) {
            object first = item.d.FviFv();
            object second = item.v.FviFv();
            while (true) {
                // Monitor is re-entrant, so if both segments share one lock object, TryEnter
                // succeeds at once and the two Exit calls below balance.
                Monitor.Enter(first);
                if (Monitor.TryEnter(second))
                    break;
                Monitor.Exit(first);
                Thread.Yield();
            }
            try {
                IntArrayChunker.d(item.d.GetData(), item.d.d, item.v.GetData(), item.v.d, item.c);
            }
            finally {
                Monitor.Exit(second);
                Monitor.Exit(first);
            }
        }
    }

    private static System.Collections.Generic.IEnumerable<ChunkRange<T>> WrapArray(T[] items, long index, long count) => new ChunkRange<T>[1]
    {
        new ArrayRangeSegment<T>(items, index, count)
    };

    public long Capacity() => capacity;

    private void SetCapacity(long value) {
        capacity = value;
    }

    public T Rent() => Pool.d();

    public void Dispose() {
        Pool.Dispose();
        Chunk2<T>[] array = chunks;
        foreach (Chunk2<T> chunk in array) {
            chunk.v(null);
        }
    }

    /// <summary>
    /// Clears each chunk through v(null) and t(false) after calling the pool's HviFU. A full
    /// garbage collection is forced only when Pool.m() returns false.
    /// </summary>
    public void ReleaseUnused() {
        Pool.HviFU();
        Chunk2<T>[] array = chunks;
        foreach (Chunk2<T> chunk in array) {
            chunk.v(null);
            chunk.t(false);
        }

        if (!Pool.m())
            GC.Collect();
    }

    /// <summary>
    /// Locks the chunk for the read. When the chunk has no array, it returns the value that
    /// Pool.d() gives, the same one Rent returns.
    /// </summary>
    public T ReadItem(long index) {
        CheckIndex(index, Capacity());
        SplitIndex(index, ItemsPerChunk, out int num, out int num2);
        Chunk2<T> chunk = Pool[num];
        T result;
        lock (chunk) {
            Pool.I(chunk, num);
            result = ((chunk.d() != null) ? chunk.d()[num2] : Pool.d());
        }

        return result;
    }

    /// <summary>
    /// Calls Pool.HviFK under the chunk lock before indexing chunk.d(), so that call must leave an
    /// array in the chunk or the write throws.
    /// </summary>
    public void WriteItem(long index, T value) {
        CheckIndex(index, Capacity());
        SplitIndex(index, ItemsPerChunk, out int num, out int num2);
        Chunk2<T> chunk = Pool[num];
        lock (chunk) {
            Pool.HviFK(chunk, num);
            chunk.d()[num2] = value;
        }
    }

    public void GetChunkLocation(long index, out int chunkIndex, out int offset) {
        SplitIndex(index, ItemsPerChunk, out chunkIndex, out offset);
    }

    /// <summary>
    /// Sets the new capacity even when the chunk count stays the same. ItemsPerChunk keeps its
    /// construction value: growing from 10 to 13 with 4 per chunk goes from 3 to 4 chunks. A
    /// smaller capacity drops trailing chunks.
    /// </summary>
    public void EnsureCapacity(long capacity) {
        SetCapacity(capacity);
        int num = (int)(capacity / ItemsPerChunk) + Math.Sign(capacity % ItemsPerChunk);
        if (num == chunks.Length)
            return;

        int num2 = chunks.Length;
        Array.Resize(ref chunks, num);

        for (int i = num2; i < num; i++)
            chunks[i] = new Chunk2<T>();

        // Array.Resize creates a new array, so the pool must be given the new reference or it
        // would keep indexing the old one.
        Pool.HviFN(chunks);
    }

    /// <summary>
    /// Index 10 with 4 items per chunk gives chunk 2, offset 2.
    /// </summary>
    private static void SplitIndex(long index, int itemsPerChunk, out int chunkIndex, out int offset) {
        chunkIndex = (int)(index / itemsPerChunk);
        offset = (int)(index % itemsPerChunk);
    }

    /// <summary>
    /// The unsigned cast turns a negative index into a huge value, so one comparison rejects both
    /// negatives and indices at or above capacity.
    /// </summary>
    private static void CheckIndex(long index, long capacity) {
        if ((ulong)index >= (ulong)capacity)
            throw new ArgumentOutOfRangeException(StringTable.d(2013427233), StringTable.d(2013427220));
    }

    /// <summary>
    /// Combines two segment sequences into pairs of equal length. Each pair takes the smaller v of
    /// the two current ranges, and the leftover of the longer range is paired next. For example,
    /// destination segments of 2 and 4 against source segments of 4 and 2 give three pairs of 2.
    /// </summary>
    private sealed class PairedSegmentEnumerator : System.Collections.Generic.IEnumerable<SegmentPair<T>>, IEnumerable, System.Collections.Generic.IEnumerator<SegmentPair<T>>, IEnumerator, IDisposable
    {
        private readonly System.Collections.Generic.IEnumerator<ChunkRange<T>> destination;

        private readonly System.Collections.Generic.IEnumerator<ChunkRange<T>> source;

        private SegmentPair<T> current;

        private ChunkRange<T> destinationRange;

        private ChunkRange<T> sourceRange;

        public PairedSegmentEnumerator(System.Collections.Generic.IEnumerable<ChunkRange<T>> destination, System.Collections.Generic.IEnumerable<ChunkRange<T>> source) {
            this.destination = destination.GetEnumerator();
            this.source = source.GetEnumerator();
        }

        public SegmentPair<T> Current => current;

        object IEnumerator.Current => current;

        /// <summary>
        /// Returns itself, so each instance can be enumerated only once. A second foreach carries
        /// on from the current state, unless Reset is called first.
        /// </summary>
        public System.Collections.Generic.IEnumerator<SegmentPair<T>> GetEnumerator() => this;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool MoveNext() {
            // current is null only before the first pair or after Reset, which is the point where
            // both enumerators start.
            if (current == null) {
                if (!destination.MoveNext() || !source.MoveNext())
                    return false;

                destinationRange = destination.Current;
                sourceRange = source.Current;
            }

            if (destinationRange == null || sourceRange == null)
                return false;

            // An exhausted range moves on to the next segment. Enumeration ends as soon as either
            // side runs out.
            if (destinationRange.v <= 0) {
                if (!destination.MoveNext()) {
                    destinationRange = null;
                    return false;
                }

                destinationRange = destination.Current;
            }

            if (sourceRange.v <= 0) {
                if (!source.MoveNext()) {
                    sourceRange = null;
                    return false;
                }

                sourceRange = source.Current;
            }

            long num = Math.Min(destinationRange.v, sourceRange.v);
            current = new SegmentPair<T>(destinationRange.Truncate(num), sourceRange.Truncate(num), num);
            destinationRange = destinationRange.Advance(num);
            sourceRange = sourceRange.Advance(num);
            return true;
        }

        public void Reset() {
            destination.Reset();
            source.Reset();
            current = null;
        }

        public void Dispose() {
            destination.Dispose();
            source.Dispose();
        }
    }

    /// <summary>
    /// Splits an index range into one segment per chunk. The first segment starts at the start
    /// offset and later ones at offset 0. With 4 per chunk, index 6 and count 7 give chunk 1 from
    /// offset 2 for 2 items, chunk 2 for 4, and chunk 3 for 1.
    /// </summary>
    private sealed class SegmentEnumerator : System.Collections.Generic.IEnumerable<ChunkRange<T>>, IEnumerable, System.Collections.Generic.IEnumerator<ChunkRange<T>>, IEnumerator, IDisposable
    {
        private readonly int startChunk;

        private readonly int startOffset;

        private readonly long count;

        private readonly bool writable;

        private readonly ChunkStore<T> store;

        private ChunkRange<T> current;

        private long remaining;

        private int chunkIndex;

        private int offset;

        public SegmentEnumerator(ChunkedBuffer<T> buffer, long index, long count, bool writable) {
            buffer.GetChunkLocation(index, out startChunk, out startOffset);
            this.count = count;
            // Calls Reset to set the cursor fields from the start location and count.
            this.writable = writable; store = new ChunkStore<T>(buffer);
            Reset();
        }

        public ChunkRange<T> Current => current;

        object IEnumerator.Current => current;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public System.Collections.Generic.IEnumerator<ChunkRange<T>> GetEnumerator() => this;

        public bool MoveNext() {
            if (remaining <= 0)
                return false;

            // The segment never crosses a chunk boundary, because it is capped at the space left
            // in the current chunk.
            int num = (int)Math.Min(remaining, store.gqk.ItemsPerChunk - offset);
            // Writable ranges become WriteSegment and read-only ranges become ChunkView, both over
            // the same store.
            if (writable)
                current = new WriteSegment<T>(store, chunkIndex, offset, num);
            else
                current = new ChunkView<T>(store, chunkIndex, offset, num);

            chunkIndex++;
            offset = 0;
            remaining -= num;
            return true;
        }

        public void Reset() {
            remaining = count;
            chunkIndex = startChunk;
            offset = startOffset;
            current = null;
        }

        public void Dispose() {
        }
    }
}
internal sealed class HeaderReader : HeaderReaderBase2
{
    public HeaderReader() {
    }

    /// <summary>
    /// Reads a UInt32 and then a record from PaletteRecordReader, in that order and little-endian,
    /// into a ParsedHeader. It then replaces the caller's header through the ref and always returns
    /// true. The BinaryReader is not disposed, so it does not close the stream.
    /// </summary>
    internal override bool ReadHeaderFrom(ref FileHeader3 header, Stream stream) {
        ParsedHeader l = new ParsedHeader(header);
        BinaryReader br = new BinaryReader(stream);
        l.d(br.ReadUInt32());
        l.d((ClipDescriptor)(object)new PaletteRecordReader().ReadRecord(br));
        header = l;
        return true;
    }
}
/// <summary>
/// Abstract base whose subclasses must implement LoadFrom. The enabled flag carries the Exposed
/// attribute and is read and set through IsEnabled and SetEnabled.
/// </summary>
[Codec((MarkerKind)1)]
internal abstract class ResourceRecord : Block
{
    [Exposed]
    private bool enabled;

    public abstract void LoadFrom(Stream stream);

    protected ResourceRecord() {
    }

    public bool IsEnabled() => enabled;

    public void SetEnabled(bool value) {
        enabled = value;
    }
}
