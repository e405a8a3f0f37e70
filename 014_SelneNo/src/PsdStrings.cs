using System;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal sealed class PsdStrings
{
    private static readonly Encoding asciiEncoding = EncodingHelper.GetEncodingByName("ASCII");
    public PsdStrings()
    {
    }

    /// <summary>
    /// Checks the string.
    /// </summary>
    /// <param name="str">The source string.</param>
    /// <exception cref="PsdImageException"> If string length is greater than 255 chars.</exception>
    public static void ValidateNameLength(string str)
    {
        if (str != null && str.Length > 255)
        {
            throw new PsdImageException(
                string.Format("Src value is too long. Lenght must be smaller than {0}.", 255));
        }
    }

    /// <summary>
    /// Gets the length of UCS4 string.
    /// </summary>
    /// <param name="str">The source string.</param>
    /// <returns>Number of UCS4 symbols in string.</returns>
    public static int GetUnicodeStringSize(string str)
    {
        int length = 4;
        if (str != null)
        {
            length += Encoding.Unicode.GetByteCount(str);
        }

        return length;
    }

    /// <summary>
    /// Reads block of bytes
    /// </summary>
    /// <param name="stream">The stream containing source data.</param>
    /// <param name="elemCount">Number of bytes to be read.</param>
    /// <returns>Byte array containing result.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="stream">stream</paramref> is null.</exception>
    /// <exception cref="PsdImageException">Bytes to load is less than requested.</exception>
    public static byte[] ReadBytes(StreamContainer stream, long elemCount)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException("Null ref ex");
        }

        if (elemCount < 0)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        byte[] data = new byte[elemCount];
        if (stream.Read(data) != elemCount)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        return data;
    }

    /// <summary>
    /// Gets the string from byte array.
    /// </summary>
    /// <param name="buf">The bytes array containing the string.</param>
    /// <param name="start">The start position.</param>
    /// <param name="count">The length of the string.</param>
    /// <returns>Encoded string.</returns>
    public static string DecodeAscii(byte[] buf, int start, int count)
    {
        return asciiEncoding.GetString(buf, start, count);
    }

    /// <summary>
    /// Writes string into stream.
    /// </summary>
    /// <param name="stream">The stream to which string need to be written.</param>
    /// <param name="str">The string to be written.</param>
    /// <param name="len">The length of string.</param>
    public static void WritePaddedAscii(StreamContainer stream, string str, int len)
    {
        int count = str == null ? 0 : Math.Min(str.Length, len);
        byte[] data = new byte[len];

        if (!string.IsNullOrEmpty(str))
        {
            byte[] bytes = asciiEncoding.GetBytes(str);

            for (int i = 0; i < len; i++)
            {
                byte ch = i < count ? bytes[i] : (byte)' ';
                data[i] = ch;
            }
        }

        stream.Write(data);
    }

    /// <summary>
    /// Reads string composed of specified number of letter.
    /// </summary>
    /// <param name="stream">The source data stream.</param>
    /// <param name="elemCount">The length of string.</param>
    /// <returns>The string read from strem.</returns>
    /// <exception cref="PsdImageException">Not enough data to read.</exception>
    public static string ReadAsciiString(StreamContainer stream, int elemCount)
    {
        byte[] data = new byte[elemCount];
        if (stream.Read(data) != elemCount)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetString(data, 0, elemCount);
    }

    /// <summary>
    /// Retrieves Pascal-like string with padding from stream.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Padded string.</returns>
    public static string ReadPascalString(StreamContainer stream)
    {
        var elementCount = stream.ReadByte();
        if (elementCount < 0)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        var elementCountWithPadd = (int)elementCount;
        if ((elementCount + 1) % 4 != 0)
        {
            elementCountWithPadd += 4 - (elementCount + 1) % 4;
        }

        var data = new byte[elementCountWithPadd];

        if (stream.Read(data) != elementCountWithPadd)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetString(data, 0, elementCount);
    }

    /// <summary>
    /// Retrieves Pascal-like string with padding from stream.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Padded string.</returns>
    public static string ReadPaddedPascalString(StreamContainer stream)
    {
        var str = ReadPascalStringNoPad(stream);
        if (str.Length % 2 == 0)
        {
            stream.ReadByte();
        }

        return str;
    }

    /// <summary>
    /// Retrieves Pascal-like string from stream.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Decoded string.</returns>
    public static string ReadPascalStringNoPad(StreamContainer stream)
    {
        var elementCount = stream.ReadByte();
        if (elementCount < 0)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        var data = new byte[elementCount];
        if (stream.Read(data) != elementCount)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetString(data, 0, (int)elementCount);
    }

    /// <summary>
    /// Gets length of Pascal-like string from string
    /// </summary>
    /// <param name="str">Source string.</param>
    /// <returns>Length of Pascal-like string.</returns>
    public static int GetPascalStringSize(string str)
    {
        return 1 + str.Length;
    }

    /// <summary>
    /// Writes array of bytes into stream in pascal-like string format.
    /// </summary>
    /// <param name="stream">Destination stream.</param>
    /// <param name="str">Source string.</param>
    /// <returns>Written bytes count</returns>
    public static int WritePascalString(StreamContainer stream, string str)
    {
        if (str == null)
        {
            str = string.Empty;
        }

        byte[] data = EncodingHelper.GetEncodingByName("ISO-8859-1").GetBytes(str);
        // seems that if there is no content, it has to be written anyway
        // so we can skip checking num != 0
        int num = Math.Min(255, data.Length);
        stream.WriteByte((byte)num);
        stream.Write(data, 0, num);
        return num + 1;
    }

    /// <summary>
    /// Writes array of bytes into stream in pascal-like string format.
    /// </summary>
    /// <param name="stream">Destination stream.</param>
    /// <param name="data">Source bytes.</param>
    /// <returns>Written bytes count</returns>
    public static int WritePascalString(StreamContainer stream, byte[] data)
    {
        if (data == null)
        {
            data = new byte[] { };
        }

        // seems that if there is no content, it has to be written anyway
        // so we can skip checking num != 0
        int num = Math.Min(255, data.Length);
        stream.WriteByte((byte)num);
        stream.Write(data, 0, num);
        return num + 1;
    }

    /// <summary>
    /// Reads byte array from data stream and returns result to the caller.
    /// </summary>
    /// <param name="stream">The data stream.</param>
    /// <param name="blockLengthIsZero">The out parameter which indicates that 'length block' is zero.</param>
    /// <returns>The result byte array.</returns>
    public static byte[] ReadLengthPrefixedBytes(StreamContainer stream, out bool blockLengthIsZero)
    {
        byte[] data = ReadBytes(stream, 4);
        int length = BigEndianConverter.ReadBigEndianInt32(data, 0);
        blockLengthIsZero = length == 0;
        if (blockLengthIsZero)
        {
            data = ReadBytes(stream, 4);
        }
        else
        {
            data = ReadBytes(stream, length);
        }

        return data;
    }

    /// <summary>
    /// Reads byte array from data stream and returns result to the caller.
    /// </summary>
    /// <param name="stream">The data stream.</param>
    /// <returns>The result byte array.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="stream">stream</paramref> is null.</exception>
    public static byte[] ReadLengthPrefixedBytes(StreamContainer stream)
    {
        byte[] data = ReadBytes(stream, 4);
        int length = BigEndianConverter.ReadBigEndianInt32(data, 0);
        if (length == 0)
        {
            data = ReadBytes(stream, 4);
        }
        else
        {
            data = ReadBytes(stream, length);
        }

        return data;
    }

    /// <summary>
    /// Reads string from stream using BitConvert.ToInt32<BE> to read chars lenght
    /// </summary>
    /// <param name="stream">The stream with read data.</param>
    /// <returns>The read string.</returns>
    public static string ReadLengthPrefixedString(StreamContainer stream)
    {
        byte[] buffer = ReadLengthPrefixedBytes(stream);
        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetString(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Reads ucs4 string from stream using BitConvert.ToInt32<BE> to read chars lenght
    /// </summary>
    /// <param name="stream">The stream containing the string.</param>
    /// <returns>The read string.</returns>
    public static string ReadUtf16String(StreamContainer stream)
    {
        byte[] buf = ReadBytes(stream, 4);
        int strLength = BigEndianConverter.ReadBigEndianInt32(buf, 0);
        if (strLength < 0 || strLength > int.MaxValue / 2)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        buf = ReadBytes(stream, strLength * 2);

        for (int i = 0; i < strLength; i++)
        {
            byte tmp = buf[i * 2];
            buf[i * 2] = buf[i * 2 + 1];
            buf[i * 2 + 1] = tmp;
        }

        return Encoding.Unicode.GetString(buf, 0, buf.Length);
    }

    /// <summary>
    /// Reads ucs4 string from byte array using BitConvert.ToInt32<BE> to read chars lenght
    /// </summary>
    /// <param name="buf">The byte array containing the string.</param>
    /// <param name="start">The start of the string.</param>
    /// <returns>The read string.</returns>
    public static string ReadUtf16String(byte[] buf, int start)
    {
        int strLength = BigEndianConverter.ReadBigEndianInt32(buf, start);
        if (strLength < 0 || strLength > (buf.Length - start - 4) / 2)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        byte[] strUcs = new byte[strLength * 2];
        Array.Copy(buf, start + 4, strUcs, 0, strUcs.Length);

        for (int i = 0; i < strLength; i++)
        {
            byte tmp = strUcs[i * 2];
            strUcs[i * 2] = strUcs[i * 2 + 1];
            strUcs[i * 2 + 1] = tmp;

        }

        return Encoding.Unicode.GetString(strUcs, 0, strUcs.Length);
    }

    /// <summary>
    /// Reads ASCII string from byte array using BitConvert.ToInt16<BE> to read chars lenght
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="start"></param>
    /// <returns>The read string.</returns>
    public static string ReadPascalStringAt(byte[] buf, int start)
    {
        int strByteLength = BigEndianConverter.ReadBigEndianInt16(buf, start);
        if (strByteLength < 0 || strByteLength > buf.Length - start - 2)
        {
            throw new PsdImageException(PsdImageLocalizeResource.DataTruncationError);
        }

        byte[] strByteBe = new byte[strByteLength];
        Array.Copy(buf, start + 2, strByteBe, 0, strByteBe.Length);
        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetString(strByteBe, 0, strByteBe.Length);
    }

    /// <summary>
    /// Reads ucs4 string from byte array using BitConvert.ToInt32<BE> to read chars lenght
    /// </summary>
    /// <param name="buf">The byte array to be read.</param>
    /// <returns>The read string.</returns>
    public static string ReadUtf16String(byte[] buf)
    {
        return ReadUtf16String(buf, 0);
    }

    /// <summary>
    /// Checks block length for psd image format.
    /// </summary>
    /// <param name="blockLength">Block length value.</param>
    public static void CheckAllocationSize(long blockLength)
    {
        if (blockLength < 0)
        {
            throw new Exception("blockLength<0");
        }

        if (blockLength > 2147483591)
        {
            throw new OutOfMemoryException("(blockLength> 2147483591)");
        }
    }

    /// <summary>
    /// Gets the length of one channel row in bytes.
    /// </summary>
    /// <param name="size">Size of image in pixels.</param>
    /// <param name="bpp">Bits per pixel.</param>
    /// <returns>Length of a row in bytes.</returns>
    public static int GetRowByteCount(Size size, int bpp)
    {
        if (bpp == 1)
        {
            return (size.Width + 7) / 8;
        }

        return size.Width * GetBytesPerPixel(bpp);
    }

    /// <summary>
    /// Calculates bytes per pixel.
    /// </summary>
    public static int GetBytesPerPixel(int bpp)
    {
        switch (bpp)
        {
            case 1:
            case 8:
                return 1;
            case 16:
                return 2;
            case 24:
                return 3;
            case 32:
                return 4;
            default:
                throw new ArgumentException("Value is not in theset {1, 8, 16, 24, 32}.");
        }
    }

    /// <summary>
    /// Encodes string into UCS4
    /// </summary>
    /// <param name="str">The src string.</param>
    /// <returns>Encoded string.</returns>
    public static byte[] EncodeBigEndianUtf16(string str)
    {
        byte[] result = new byte[str.Length * 2];
        byte[] chBytes = Encoding.Unicode.GetBytes(str);

        for (int i = 0; i < str.Length; i++)
        {
            result[i * 2] = chBytes[i * 2 + 1];
            result[i * 2 + 1] = chBytes[i * 2];
        }

        return result;
    }

    /// <summary>
    /// Encodes string in UCS4 format.
    /// </summary>
    /// <param name="str">The source string.</param>
    /// <returns>Encoded string.</returns>
    public static byte[] EncodeUnicodeString(string str)
    {
        if (str == null) str = string.Empty;
        var attrib = str;
        var ucs4Str = EncodeBigEndianUtf16(attrib);
        var hdrLen = 4;
        var offset = str.Length % 2 == 0 ? 0 : 2;
        var ucs4StrNt = new byte[hdrLen + ucs4Str.Length + offset];

        Buffer.BlockCopy(BigEndianConverter.GetBytesBigEndianInt32(attrib.Length), 0, ucs4StrNt, 0, 4);
        Buffer.BlockCopy(ucs4Str, 0, ucs4StrNt, 4, ucs4Str.Length);

        return ucs4StrNt;
    }

    /// <summary>
    /// Encodes string in UCS4 format.
    /// </summary>
    /// <param name="str">The src string.</param>
    /// <returns>The uCS4 string plus preamble (BE 0xFE 0xFF).</returns>
    public static byte[] EncodeUnicodeWithBom(string str)
    {
        byte[] bytes = EncodeBigEndianUtf16(str);
        byte[] ucs4Str = new byte[bytes.Length + 2];
        ucs4Str[0] = 0xFE; // look for preamble at
        ucs4Str[1] = 0xFF; // https://secure.wikimedia.org/wikipedia/en/wiki/Byte_order_mark

        Array.Copy(bytes, 0, ucs4Str, 2, bytes.Length);
        return ucs4Str;
    }

    /// <summary>
    /// Writes string in UCS4 format.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="str">The string to be written.</param>
    public static void WriteUnicodeString(StreamContainer stream, string str)
    {
        if (str == null)
        {
            str = string.Empty;
        }

        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(str.Length));
        byte[] ucs4Str = EncodeBigEndianUtf16(str);

        stream.Write(ucs4Str);
    }

    /// <summary>
    /// Clips value by range.
    /// </summary>
    /// <param name="value">The value to be clipped.</param>
    /// <param name="min">MinValue.</param>
    /// <param name="max">MaxValue.</param>
    /// <returns>Clipped double value.</returns>
    public static double Clamp(double value, double min, double max)
    {
        return Math.Min(Math.Max(value, min), max);
    }

    /// <summary>
    /// Encodes string into byte array using Macintosh 8-bit ASCII<remarks>PSD uses the Mac OS standard roman ASCII character set</remarks>
    /// </summary>
    public static byte[] EncodeAscii(string str)
    {
        if (str == null)
        {
            str = string.Empty;
        }

        return EncodingHelper.GetEncodingByName("ISO-8859-1").GetBytes(str);
    }

    /// <summary>
    /// Read next block size
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="psdVersion">Psd format version.</param>
    /// <exception cref="PsdImageException"><paramref name="psdVersion"></paramref> Psd version must be 1 or 2.</exception>
    internal static long ReadLengthValue(StreamContainer stream, int psdVersion)
    {
        long blockLength;
        if (psdVersion == 2)
        {
            blockLength = BigEndianConverter.ReadBigEndianInt64(ReadBytes(stream, 8), 0);
        }
        else if (psdVersion == 1)
        {
            blockLength = BigEndianConverter.ReadBigEndianInt32(ReadBytes(stream, 4), 0);
        }
        else
        {
            throw new PsdImageException("Psd format version is invalid.");
        }

        return blockLength;
    }
}
