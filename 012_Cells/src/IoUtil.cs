/*
 * Static helpers for low-level I/O work: bit tests and counts, byte-order reversal, little-endian
 * and 8-bit text writing, chunked stream copying and byte-wise comparison, argument checks,
 * clamping, invariant number formatting and character classification. The methods are independent;
 * a few build on one another, such as the file helpers opening streams for the stream helpers.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class IoUtil
{
    /// <summary>
    /// Index 0 holds the least significant bit; for example 5 gives true, false, true, then five
    /// false values.
    /// </summary>
    public static bool[] ToBitArray(byte a)
    {
        bool[] array = new bool[8];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (a & (1 << i)) != 0;
        }

        return array;
    }

    /// <summary>
    /// Casting through uint keeps the bit pattern, so negative values are swapped the same way.
    /// </summary>
    public static int ReverseByteOrderInt(int a)
    {
        return (int)ReverseByteOrderUInt((uint)a);
    }

    public static uint ReverseByteOrderUInt(uint a)
    {
        // Moves each byte to the mirrored position: 0x11223344 becomes 0x44332211.
        return (a & 255) << 24 | (a & 65280) << 8 | (a & 16711680) >> 8 | (a & 0xFF000000u) >> 24;
    }

    public static short ReverseByteOrderShort(short a)
    {
        return (short)ReverseByteOrderUShort((ushort)a);
    }

    public static ushort ReverseByteOrderUShort(ushort a)
    {
        return (ushort)((a & 255) << 8 | (a & 65280) >> 8);
    }

    /// <summary>
    /// Writes the least significant byte first to b[e] through b[e+3], so 0x01020304 becomes 04 03
    /// 02 01. Only the low byte is taken each round, so the sign fill from shifting a negative
    /// value never reaches the output.
    /// </summary>
    public static void WriteInt32LE(int a, byte[] b, int e)
    {
        for (int i = 0; i < 4; i++)
        {
            b[e + i] = (byte)a;
            a >>= 8;
        }
    }

    public static void WriteUInt32LE(uint a, Stream b)
    {
        for (int i = 0; i < 4; i++)
        {
            b.WriteByte((byte)a);
            a >>= 8;
        }
    }

    /// <summary>
    /// Each char is cut to its low 8 bits, and b must have room for a.Length bytes starting at e.
    /// </summary>
    public static void WriteAsciiToBytes(string a, byte[] b, int e)
    {
        int num = 0;
        foreach (char c in a)
        {
            b[e + num] = (byte)c;
            num++;
        }
    }

    public static void WriteAsciiToStream(string a, Stream b)
    {
        string text = a;
        foreach (char value in text)
        {
            b.WriteByte((byte)value);
        }
    }

    /// <summary>
    /// Sets or clears the mask b: with a = 0b1010 and b = 0b0011, true gives 0b1011 and false gives
    /// 0b1000.
    /// </summary>
    public static int SelectBits(int a, int b, bool e)
    {
        if (e)
        {
            return a | b;
        }

        return a & ~b;
    }

    /// <summary>
    /// Parallel bit count: it sums neighbouring 1-bit fields, then 2-, 4-, 8- and 16-bit fields,
    /// using the masks 0x55555555, 0x33333333, 0x0F0F0F0F, 0x00FF00FF and 0x0000FFFF. For example,
    /// 0xF0 gives 4.
    /// </summary>
    public static int CountSetBits(uint a)
    {
        a = (a & 1431655765) + ((a >> 1) & 1431655765);
        a = (a & 858993459) + ((a >> 2) & 858993459);
        a = (a & 252645135) + ((a >> 4) & 252645135);
        a = (a & 16711935) + ((a >> 8) & 16711935);
        a = (a & 65535) + ((a >> 16) & 65535);
        return (int)a;
    }

    public static bool IsOdd(long a)
    {
        return (a & 1L) != 0;
    }

    /// <summary>
    /// Ceiling division for positive inputs: 10 / 4 gives 2 with remainder 2, so the result is 3.
    /// </summary>
    public static int DivideRoundUp(long a, int b)
    {
        long num = a / b;
        if (a % b != 0)
        {
            num++;
        }

        return (int)num;
    }

    /// <summary>
    /// For example, 10 rounded up to a multiple of 4 gives 12.
    /// </summary>
    public static int RoundUpToMultiple(long a, int b)
    {
        return DivideRoundUp(a, b) * b;
    }

    public static void AlignStream(Stream a, int b)
    {
        ValueHelpers.AlignStream(a, b);
    }

    /// <summary>
    /// The two paths are treated differently: a missing first file throws, while a missing second
    /// file just returns false.
    /// </summary>
    public static bool FileContentsEqual(string a, string b)
    {
        if (!File.Exists(a))
        {
            throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187851557) + a);
        }

        if (!File.Exists(b))
        {
            return false;
        }

        using (FileStream fileStream = new FileStream(a, FileMode.Open, FileAccess.Read))
        using (FileStream b2 = new FileStream(b, FileMode.Open, FileAccess.Read))
        {
            return StreamsEqual(fileStream, b2);
        }
    }

    /// <summary>
    /// Compares from the current positions until a ends, so both streams must be seekable and start
    /// at the same offset. FileContentsEqual passes freshly opened streams that start at 0.
    /// </summary>
    public static bool StreamsEqual(Stream a, Stream b)
    {
        if (a.Length != b.Length)
        {
            return false;
        }

        while (a.Position < a.Length)
        {
            if (a.ReadByte() != b.ReadByte())
            {
                return false;
            }
        }

        return true;
    }

    public static void CopyStream(Stream a, Stream b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187851587));
        }

        if (b == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187851642));
        }

        // Copies in 4096-byte chunks from a's current position until Read returns 0.
        byte[] buffer = new byte[4096];
        while (true)
        {
            int num = a.Read(buffer, 0, buffer.Length);
            if (num == 0)
            {
                break;
            }

            b.Write(buffer, 0, num);
        }
    }

    public static void CopyFileToStream(string a, Stream b)
    {
        using (Stream a2 = File.OpenRead(a))
        {
            CopyStream(a2, b);
        }
    }

    public static bool IsNotNullOrEmpty(string a)
    {
        return !string.IsNullOrEmpty(a);
    }

    public static void RequireNotNull(string a, string b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(b);
        }
    }

    public static void RequireNotEmpty(string a, string b)
    {
        if (!IsNotNullOrEmpty(a))
        {
            throw new ArgumentException(StringPool.Lookup(-187851637), b);
        }
    }

    /// <summary>
    /// Clamps a to the range b to e, so 12 with bounds 0 and 10 gives 10. When g is true, an
    /// out-of-range value throws instead. NaN fails both comparisons and is returned unchanged.
    /// </summary>
    public static double ClampValue(double a, double b, double e, bool g)
    {
        if (a < b)
        {
            if (g)
            {
                throw new ArgumentOutOfRangeException(StringPool.Lookup(-187850940));
            }

            return b;
        }

        if (a > e)
        {
            if (g)
            {
                throw new ArgumentOutOfRangeException(StringPool.Lookup(-187850935));
            }

            return e;
        }

        return a;
    }

    public static string FormatDouble(double a)
    {
        return StringConverter.DoubleToInvariantText(a);
    }

    public static string FormatInvariant(double a)
    {
        return StringConverter.FormatDoubleWithPatternCulture(a, StringPool.Lookup(-187858740), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatFloat(float a)
    {
        return StringConverter.FormatDoubleWithPatternCulture(a, StringPool.Lookup(-187858740), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int RoundToInt(double a)
    {
        // Math.Round uses banker's rounding by default, so 2.5 gives 2 and 3.5 gives 4.
        return (int)Math.Round(a);
    }

    public static int ToFixed16Dot16(double a)
    {
        // Converts to 16.16 fixed point: 1.5 times 65536 gives 98304.
        return RoundToInt(a * 65536.0);
    }

    public static bool IsLatin1ExtendedChar(char a)
    {
        // True only for U+0080 through U+00FF.
        return a > '\u007f' && a < 'Ā';
    }

    /// <summary>
    /// Does not validate its input; callers check IsHexDigit first. 'B' gives 11 and 'c' gives 12.
    /// </summary>
    public static int HexDigitValue(char a)
    {
        if (a <= '9')
        {
            return a - 48;
        }

        return (a > 'F') ? (a - 97 + 10) : (a - 65 + 10);
    }

    public static bool IsHexDigit(char a)
    {
        if (a >= '0' && a <= '9')
        {
            return true;
        }

        if ((a >= 'A' && a <= 'F') || (a >= 'a' && a <= 'f'))
        {
            return true;
        }

        return false;
    }

    public static bool EqualsIgnoreCase(string a, string b)
    {
        return string.Compare(a, b, true) == 0;
    }

    /// <summary>
    /// Also true when one size matches the other with width and height swapped, so 10×20 matches
    /// 20×10.
    /// </summary>
    public static bool SizesApproximatelyEqual(SizeF a, SizeF b, double e)
    {
        if (Math.Abs(a.Width - b.Width) <= e && Math.Abs(a.Height - b.Height) <= e)
        {
            return true;
        }

        if (Math.Abs(a.Width - b.Height) <= e && Math.Abs(a.Height - b.Width) <= e)
        {
            return true;
        }

        return false;
    }

    public static bool ContainsText(string a, string b, bool e)
    {
        // Case folding uses ToUpper, which applies the current culture to both strings.
        if (e)
        {
            a = a.ToUpper();
            b = b.ToUpper();
        }

        return a.IndexOf(b) >= 0;
    }

    public static byte[] ReadFileBytes(string a)
    {
        using (Stream a2 = File.OpenRead(a))
        {
            return ReadStreamBytes(a2);
        }
    }

    /// <summary>
    /// Sizes the buffer from Length and resets Position to 0, so the stream must be seekable. The
    /// MemoryStream over that array cannot grow past Length.
    /// </summary>
    public static byte[] ReadStreamBytes(Stream a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187850926));
        }

        byte[] array = new byte[a.Length];
        using (MemoryStream b = new MemoryStream(array))
        {
            a.Position = 0L;
            CopyStream(a, b);
            return array;
        }
    }
}
