using System;
using System.Collections.Generic;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class PsdStringIO {
    #region Static fields & properties
    private static readonly Encoding textEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352));
    #endregion
    #region Static methods

    /// <summary>
    /// checks that the length of a pascal string value is valid
    /// </summary>
    /// <param name="value">source string</param>
    public static void ValidateLength(string value) {
        if (value != null) {
            if (value.Length > 255) {
                throw new PsdImageException(string.Format(StringTable.DecodeString(2109637815), 255));
            }
        }
    }

    /// <summary>
    /// evaluates length of PString value in a file
    /// </summary>
    /// <param name="value">string value</param>
    /// <returns>PString length</returns>
    public static int GetUnicodeStringSize(string value) {
        int length = 4;
        if (value != null) {
            length += EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetByteCount(value);
        }

        return length;
    }

    /// <summary>
    /// reads data with a check that end of stream isn't reached
    /// </summary>
    /// <param name="stream">source stream</param>
    /// <param name="length">length of array to read</param>
    /// <returns>read data</returns>
    public static byte[] ReadBytes(StreamContainer stream, long length) {
        if (stream == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109637832));
        }

        ValidateAllocationSize(length);
        byte[] buffer = new byte[length];
        if (stream.Read(buffer) != length) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        return buffer;
    }
    /// <summary>
    /// Gets string from raw data.
    /// </summary>
    /// <param name="rawData">The raw data.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    /// <returns>string value</returns>
    public static string DecodeText(byte[] rawData, int offset, int length) {
        string str = textEncoding.GetString(rawData, offset, length);
        return str;
    }

    /// <summary>
    /// writes fixed length string padded with spaces
    /// </summary>
    /// <param name="stream">stream to write</param>
    /// <param name="value">string to write</param>
    /// <param name="length">fixed string length</param>
    public static void WriteFixedString(StreamContainer stream, string value, int length) {
        int byteCount = value == null ? 0 : Math.Min(value.Length, length);
        byte[] str = new byte[length];
        if (!string.IsNullOrEmpty(value)) {
            byte[] data = textEncoding.GetBytes(value);

            for (int i = 0; i < length; i++) {
                byte val = i < byteCount ? data[i] : (byte)0x20;
                str[i] = val;
            }
        }
        stream.Write(str);
    }

    /// <summary>
    /// parses string of known length from stream.
    /// this routine works only with single-byte encodings
    /// </summary>
    /// <param name="stream">incoming stream</param>
    /// <param name="length">known length</param>
    /// <returns>read string</returns>
    public static string ReadFixedString(StreamContainer stream, int length) {
        byte[] data = new byte[length];
        if (stream.Read(data) != length) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(data, 0, length);
    }

    /// <summary>
    ///  parses SPString(Length prefixed) from stream.
    /// this routine works only with single-byte encodings
    /// </summary>
    /// <param name="stream">incoming stream</param>
    /// <returns>read SPString</returns>
    public static string ReadPascalString(StreamContainer stream) {
        int firstByte = stream.ReadByte();

        if (firstByte < 0) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        int targetDataLength = firstByte;
        if ((firstByte + 1) % 4 != 0) {
            targetDataLength += 4 - ((firstByte + 1) % 4);
        }

        byte[] data = new byte[targetDataLength];
        if (stream.Read(data) != targetDataLength) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(data, 0, firstByte);
    }

    /// <summary>
    /// Reads a length prefixed string padded to an even length.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>The read string.</returns>
    public static string ReadPaddedPascalString(StreamContainer stream) {
        string codePage1251Name = ReadPascalStringNoPad(stream);
        //Padding
        if (codePage1251Name.Length % 2 == 0) {
            stream.ReadByte();
        }

        return codePage1251Name;
    }

    /// <summary>
    /// Reads a length prefixed string without padding.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>The read string.</returns>
    /// <exception cref="PsdImageException"></exception>
    public static string ReadPascalStringNoPad(StreamContainer stream) {
        int firstByte = stream.ReadByte();

        if (firstByte < 0) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        byte[] data = new byte[firstByte];
        if (stream.Read(data) != firstByte) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }

        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(data, 0, firstByte);
    }

    /// <summary>
    /// compute the length of the single byte string
    /// </summary>
    /// <param name="value">the resource name</param>
    /// <returns>byte length of the resource name</returns>
    public static int GetPascalStringLength(string value) {
        return 1 + value.Length;
    }

    /// <summary>
    /// writes length prefixed string with std encoding
    /// </summary>
    /// <param name="stream">stream to write</param>
    /// <param name="value">string to write</param>
    /// <returns>total length of written data</returns>
    public static int WritePascalString(StreamContainer stream, string value) {
        if (value == null) {
            value = string.Empty;
        }

        byte[] bytes = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetBytes(value);
        int byteCount = Math.Min(255, bytes.Length);
        stream.WriteByte((byte)byteCount);
        stream.Write(bytes, 0, byteCount);

        return byteCount + 1;
    }
    /// <summary>
    /// writes length prefixed bytes
    /// </summary>
    /// <param name="stream">stream to write</param>
    /// <param name="value">bytes to write</param>
    /// <returns>total length of written data</returns>
    public static int WritePascalBytes(StreamContainer stream, byte[] value) {
        if (value == null) {
            value = new byte[0];
        }

        int byteCount = Math.Min(255, value.Length);
        stream.WriteByte((byte)byteCount);
        stream.Write(value, 0, byteCount);

        return byteCount + 1;
    }

    public static byte[] ReadVariableBytes(StreamContainer stream, out bool isShortClass) {
        byte[] buffer = ReadBytes(stream, 4);
        int openClassLength = BigEndianConverter.ReadInt32((IList<byte>)buffer, 0);

        isShortClass = openClassLength == 0;
        if (isShortClass) {
            buffer = ReadBytes(stream, 4);
        } else {
            buffer = ReadBytes(stream, openClassLength);
        }
        return buffer;
    }

    public static byte[] ReadLengthPrefixedBytes(StreamContainer stream) {
        byte[] buffer = ReadBytes(stream, 4);
        int openClassLength = BigEndianConverter.ReadInt32((IList<byte>)buffer, 0);

        if (openClassLength == 0) {
            buffer = ReadBytes(stream, 4);
        } else {
            buffer = ReadBytes(stream, openClassLength);
        }
        return buffer;
    }

    public static string ReadLengthPrefixedString(StreamContainer stream) {
        var buffer = ReadLengthPrefixedBytes(stream);
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(buffer, 0, buffer.Length);
    }

    public static string ReadSwappedUnicodeString(StreamContainer stream) {
        byte[] data = ReadBytes(stream, 4);
        long length = BigEndianConverter.ReadInt32((IList<byte>)data, 0);
        data = ReadBytes(stream, length * 2);
        for (int i = 0; i < length; i++) {
            byte temp = data[i * 2];
            data[i * 2] = data[(i * 2) + 1];
            data[(i * 2) + 1] = temp;
        }
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetString(data, 0, data.Length);
    }

    public static string ReadUnicodeStringAt(byte[] data, int offset) {
        int length = BigEndianConverter.ReadInt32((IList<byte>)data, offset);
        if (length < 0 || (long)length * 2 > (long)data.Length - offset - 4L) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }
        byte[] dataWithoutLength = new byte[length * 2];
        Buffer.BlockCopy(data, offset + 4, dataWithoutLength, 0, dataWithoutLength.Length);
        SwapBytePairs(length, dataWithoutLength);
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetString(dataWithoutLength, 0, dataWithoutLength.Length);
    }

    public static string ReadUnicodeStringAt(ChunkedByteArray data, int offset) {
        int length = BigEndianConverter.ReadInt32(data, offset);
        ValidateAllocationSize((long)length * 2);
        byte[] dataWithoutLength = new byte[length * 2];
        ChunkedByteArray.CopyToArray(data, offset + 4, dataWithoutLength, 0, dataWithoutLength.Length);
        SwapBytePairs(length, dataWithoutLength);
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetString(dataWithoutLength, 0, dataWithoutLength.Length);
    }

    private static void SwapBytePairs(int length, byte[] src) {
        for (int i = 0; i < length; i++) {
            byte temp = src[i * 2];
            src[i * 2] = src[(i * 2) + 1];
            src[(i * 2) + 1] = temp;
        }
    }

    public static string ReadShortPrefixedString(byte[] data, int offset) {
        short length = BigEndianConverter.ReadInt16(data, offset);
        if (length < 0 || length > (long)data.Length - offset - 2L) {
            throw new PsdImageException(StringTable.DecodeString(2109627025));
        }
        byte[] dataWithoutLength = new byte[length];
        Array.Copy(data, offset + 2, dataWithoutLength, 0, dataWithoutLength.Length);
        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(dataWithoutLength, 0, dataWithoutLength.Length);
    }

    public static string ReadUnicodeStringAtStart(byte[] data) {
        return ReadUnicodeStringAt(data, 0);
    }

    /// <summary>
    /// checks that specified size isn't too large
    /// </summary>
    /// <param name="size">size to check</param>
    public static void ValidateAllocationSize(long size) {
        if (size < 0) {
            throw new Exception(StringTable.DecodeString(2109637879));
        }

        if (size > 2147483591L) {
            throw new OutOfMemoryException(StringTable.DecodeString(2109637639));
        }
    }

    /// <summary>
    /// gets scanline size in bytes
    /// </summary>
    /// <param name="pageSize">size of page</param>
    /// <param name="bitsPerPixel">amount of bits per pixel</param>
    /// <returns>scanline size</returns>
    public static int GetRowSize(Size pageSize, int bitsPerPixel) {
        int bytesPerPixel = bitsPerPixel;
        if (bytesPerPixel == 1) {
            return (pageSize.Width + 7) / 8;
        }

        return pageSize.Width * GetBytesPerSample(bytesPerPixel);
    }

    /// <summary>
    /// calculates bytes count from bits count for one pixel.
    /// </summary>
    public static int GetBytesPerSample(int bitsPerPixel) {
        switch (bitsPerPixel) {
            case 1:
                return 1;
            case 8:
                return 1;
            case 16:
                return 2;
            case 24:
                return 3;
            case 32:
                return 4;
            default:
                throw new ArgumentException(StringTable.DecodeString(2109637727));
        }
    }

    /// <summary>
    /// Computes bits count per channel
    /// </summary>
    /// <param name="width">image width</param>
    /// <param name="height">image height</param>
    /// <param name="rowsSize">image data length</param>
    /// <returns>bits count per channel</returns>
    public static int GetBitDepth(int width, int height, long rowsSize) {
        if (width <= 0 || height <= 0 || rowsSize <= 0) {
            return 8;
        }

        var divisionResult = rowsSize / (double)((long)width * height);

        if ((divisionResult % 1) != 0) {
            return 8;
        }

        return (int)(divisionResult * 8);
    }

    /// <summary>
    /// gets the bytes of each character with swapped byte order
    /// </summary>
    public static byte[] GetUnicodeBytes(string str) {
        byte[] wideBytes = new byte[str.Length * 2];
        byte[] temp = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109639722)).GetBytes(str);
        for (int i = 0; i < str.Length; i++) {
            wideBytes[i * 2] = temp[(i * 2) + 1];
            wideBytes[(i * 2) + 1] = temp[i * 2];
        }

        return wideBytes;
    }

    /// <summary>
    /// Gets the application-wide string identifier (in Pascal string style). Never zero length.
    /// </summary>
    /// <param name="str"> String (UTF-16).</param>
    /// <returns>struct{int Length,  char String[Length]}.</returns>
    public static byte[] EncodePascalUnicode(string str) {
        if (str == null) {
            str = string.Empty;
        }

        byte[] strBytes = GetUnicodeBytes(str);
        int strLengthBytesAnswLength = 4;
        int possiblePadding = str.Length % 2 == 0 ? 0 : 2;
        byte[] answer = new byte[strLengthBytesAnswLength + strBytes.Length + possiblePadding];

        Buffer.BlockCopy(BigEndianConverter.ToBytes(str.Length), 0, answer, 0, strLengthBytesAnswLength);
        Buffer.BlockCopy(strBytes, 0, answer, strLengthBytesAnswLength, strBytes.Length);

        return answer;
    }

    /// <summary>
    /// Gets the string bytes. Always with BOM.
    /// </summary>
    /// <param name="str">String (UTF-16).</param>
    /// <returns>struct{UInt16 bom; char String[Length]}.</returns>
    public static byte[] EncodeWithBom(string str) {
        byte[] imageIdBytes = GetUnicodeBytes(str);
        byte[] answer = new byte[imageIdBytes.Length + 2];

        answer[0] = 0xFE;
        answer[1] = 0xFF;
        Array.Copy(imageIdBytes, 0, answer, 2, imageIdBytes.Length);

        return answer;
    }

    public static void WriteUnicodeString(StreamContainer stream, string value) {
        if (value == null) {
            value = string.Empty;
        }

        stream.Write(BigEndianConverter.ToBytes(value.Length));

        byte[] wideBytes = GetUnicodeBytes(value);
        stream.Write(wideBytes);
    }

    public static double Clamp(double value, double lhs, double rhs) {
        return Math.Min(Math.Max(value, lhs), rhs);
    }

    public static byte[] EncodeText(string text) {
        if (text == null) {
            text = string.Empty;
        }

        byte[] bytes = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetBytes(text);
        return bytes;
    }

    #endregion Static methods

    internal static int GetGroupDepth(Layer[] layers, int systemLayerIndex) {
        int depth = 0;
        for (int i = 0; i < layers.Length; i++) {
            if (i == systemLayerIndex) {
                break;
            }
            if (layers[i] is SectionDividerLayer) {
                depth++;
            }
            if (layers[i] is LayerGroup) {
                depth--;
            }
        }
        return depth;
    }

    internal static long ReadLengthByVersion(StreamContainer stream, int bytesSize) {
        byte[] tagLength;
        long tagLengthValue;

        if (bytesSize == 2) {
            // Tag length is long (double int)
            tagLength = ReadBytes(stream, 8);
            tagLengthValue = BigEndianConverter.ReadInt64(tagLength, 0);
        } else if (bytesSize == 1) {
            // Tag length is int
            tagLength = ReadBytes(stream, 4);
            tagLengthValue = BigEndianConverter.ReadInt32((IList<byte>)tagLength, 0);
        } else {
            throw new PsdImageException(StringTable.DecodeString(2109637748));
        }

        return tagLengthValue;
    }
}
