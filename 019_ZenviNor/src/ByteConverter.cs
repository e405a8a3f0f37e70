/*
 * Converts between raw bytes and integers, floating-point numbers, strings, hex text and bit
 * sequences. Integers are little-endian, built either by the ReadLittleEndian/ToLittleEndianBytes
 * pair or by BinaryReader/BinaryWriter over a MemoryStream. The big-endian readers reverse the
 * bytes and then reuse the little-endian path. Single-byte text decoding goes through one
 * DecodeString overload that takes its code pages from CodePageSettings via TextDecoder and cuts
 * at the first NUL. The stream readers throw ApplicationException when one Read call returns fewer
 * bytes than requested.
 */
using System;
using System.IO;
using System.Text;

internal static class ByteConverter
{
    /// <summary>
    /// Shared UTF-16 little-endian encoding that the DecodeUnicodeString overloads read.
    /// </summary>
    public static Encoding Unicode = Encoding.Unicode;

    public static int ReadInt32(Stream stream, int size)
    {
        var buffer = new byte[size];
        // A single Read call must fill the whole buffer; a shorter read throws, with size
        // formatted into the message.
        if (stream.Read(buffer, 0, buffer.Length) != buffer.Length)
            throw new ApplicationException(string.Format(ResourceStrings2.GetString(-923297655), size));
        // Bytes are taken least-significant first; for size above 4 the cast keeps only the low 32
        // bits of the long.
        return (int)ReadLittleEndian(buffer, 0, size);
    }

    public static void WriteInteger(Stream stream, int value, int size)
    {
        // Exactly size bytes are written, so higher bytes of value are dropped: 0x12345 with size
        // 2 writes {0x45,0x23}.
        byte[] buffer = ToLittleEndianBytes(value, size);
        stream.Write(buffer, 0, size);
    }

    public static short ReadInt162(Stream stream, int size)
    {
        var buffer = new byte[size];
        if (stream.Read(buffer, 0, buffer.Length) != buffer.Length)
            throw new ApplicationException(string.Format(ResourceStrings2.GetString(-923297655), size));
        // The cast keeps the low 16 bits, so {0xFE,0xFF} with size 2 gives 0xFFFE, which is -2.
        return (short)ReadLittleEndian(buffer, 0, size);
    }

    public static int ReadInt32At(byte[] buffer, int offset)
    {
        return (int)ReadLittleEndian(buffer, offset, 4);
    }

    public static uint ReadUInt32At(byte[] buffer, int offset)
    {
        return (uint)ReadLittleEndian(buffer, offset, 4);
    }

    public static long ReadLittleEndian(byte[] buffer, int offset, int length)
    {
        long value = 0;
        // An offset at or past the end of the buffer yields 0.
        if (offset < buffer.Length)
        {
            for (int i = 0; i < length; i++)
            {
                // Bytes are read from the last one back to the first, so {0x34,0x12} with length 2
                // gives 0x12 and then 0x12*256+0x34 = 0x1234.
                value = (value * 256) + buffer[offset + length - i - 1];
            }
        }
        return value;
    }

    public static byte[] ToLittleEndianBytes(long value, int length)
    {
        byte[] buffer = new byte[length];
        for (int i = 0; i < length; i++)
        {
            // The low byte goes first: 0x1234 with length 3 gives {0x34,0x12,0x00}, and because
            // the shift is arithmetic, -1 with length 2 gives {0xFF,0xFF}.
            buffer[i] = (byte)(value);
            value >>= 8;
        }
        return buffer;
    }

    public static byte[] ReadBytes(Stream stream, int length)
    {
        var buffer = new byte[length];
        if (stream.Read(buffer, 0, buffer.Length) != buffer.Length)
            throw new ApplicationException(string.Format(ResourceStrings2.GetString(-923297655), length));
        return buffer;
    }

    public static string DecodeString(byte[] bytes, CodePageSettings settings, ZenviNor.CodePages codePage)
    {
        byte[] buf = bytes;
        return DecodeString(buf, 0, buf.Length, settings, codePage);
    }

    public static string DecodeString(byte[] bytes, CodePageSettings settings)
    {
        return DecodeString(bytes, settings, ZenviNor.CodePages.Default);
    }

    public static string DecodeString(byte[] bytes, int offset, CodePageSettings settings)
    {
        byte[] buf = bytes;
        // Decodes everything from offset to the end of the array with the default code page.
        return DecodeString(buf, offset, buf.Length - offset, settings, ZenviNor.CodePages.Default);
    }

    public static string DecodeString(byte[] bytes, int offset, int count, CodePageSettings settings, ZenviNor.CodePages codePage)
    {
        // ensure proper length
        count = Math.Min(count, bytes.Length - offset);
        byte[] buf = new byte[count];
        // Only the clamped range is handed to TextDecoder.
        Array.Copy(bytes, offset, buf, 0, count);

        string valueStr;

        if (settings != null)
        {
            // The caller's codePage goes in second place; the settings supply the default, general
            // and MIF code pages and the auto-detect flag.
            valueStr = TextDecoder.Decode(buf, settings.GetDefaultCodePage(), codePage, settings.GetCodePage(),
                settings.GetMifCodePage(),
                settings.GetAutoDetect());
        }
        else
        {
            // Without settings, every code page is Default and auto-detection is on.
            valueStr = TextDecoder.Decode(buf, ZenviNor.CodePages.Default, ZenviNor.CodePages.Default, ZenviNor.CodePages.Default,
                ZenviNor.MifCodePages.Default, true);
        }

        // Text after the first NUL character is dropped, so "AB\0CD" becomes "AB".
        int p = valueStr.IndexOf('\0');
        if (p >= 0)
            valueStr = valueStr.Substring(0, p);

        return valueStr;
    }

    public static byte[] EncodeString(string str, CodePageSettings settings, ZenviNor.CodePages codePage)
    {
        // The encoding is chosen from the same code page inputs as in DecodeString, but without
        // the auto-detect flag.
        if (settings != null)
            return TextDecoder.GetEncoding(settings.GetDefaultCodePage(), codePage, settings.GetCodePage(), settings.GetMifCodePage()).GetBytes(str);
        else
            return TextDecoder.GetEncoding(ZenviNor.CodePages.Default, ZenviNor.CodePages.Default, ZenviNor.CodePages.Default, ZenviNor.MifCodePages.Default).GetBytes(str);
    }

    public static string DecodeUnicodeString(byte[] bytes, int length, CodePageSettings settings, out int termIndex)
    {
        return DecodeUnicodeString(bytes, 0, length, settings, out termIndex);
    }

    public static byte[] EncodeUnicode(string str, CodePageSettings settings)
    {
        return Encoding.Unicode.GetBytes(str);
    }

    public static string DecodeUnicodeString(byte[] bytes, int offset, int length, CodePageSettings settings, out int termIndex)
    {
        // length counts UTF-16 characters. Null bytes or a length of 0 or less returns null and
        // leaves termIndex at -1.
        termIndex = -1;
        if (bytes != null && length > 0)
        {
            length = length * 2; // since unicode = 2 bytes char symbols
            string t = Unicode.GetString(bytes, offset, length);

            // firstTermIndex ends at the index of the last NUL in the leading run of NULs, or
            // stays -1 when the text does not start with NUL.
            int firstTermIndex = -1;
            int i = 0;
            for (; i < t.Length; i++)
            {
                if (t[i] != 0)
                {
                    break;
                }
                firstTermIndex = i;
            }
            // The leading NULs are removed only when at least one character follows them.
            if (firstTermIndex != -1 && t.Length > firstTermIndex + 1)
            {
                t = t.Substring(firstTermIndex + 1);
            }

            int termIndex2 = -1;
            int j = 0;
            // Cuts at the first NUL left after the strip; when there is none, termIndex stays -1
            // and the whole text is kept.
            for (; j < t.Length; j++)
            {
                if (t[j] == 0) // terminator
                {
                    t = t.Substring(0, j);
                    termIndex2 = j;
                    break;
                }
            }

            if (termIndex2 != -1 && firstTermIndex != -1)
            {
                // Shifts the index back to the unstripped text: for "\0\0AB\0C", firstTermIndex is
                // 1, the NUL in "AB\0C" is at 2, and 2+1+1 = 4 is its place in the original.
                termIndex2 = termIndex2 + firstTermIndex + 1;
            }
            termIndex = termIndex2;

            // MIF escapes are then decoded using the settings' MIF code page; without settings the
            // default MIF page is used with auto-detect on.
            t = TextDecoder.DecodeMifEscapes(t, settings != null ? settings.GetMifCodePage() : default(ZenviNor.MifCodePages), settings != null ? settings.GetAutoDetect() : true);
            return t;
        }
        return null;
    }

    public static string DecodeUnicodeString(byte[] bytes, CodePageSettings settings)
    {
        int termIndex;
        // Integer division drops an odd final byte.
        return DecodeUnicodeString(bytes, 0, bytes.Length / 2, settings, out termIndex);
    }

    public static string DecodeString(byte[] a, int offset, Encoding c)
    {
        // Decodes from offset to the end of the array and keeps only the characters before the
        // first NUL.
        char[] chch = c.GetChars(a, offset, a.Length - offset);
        c.GetString(a, offset, a.Length - offset);
        var sb = new StringBuilder();
        for (int i = 0; i < chch.Length; i++)
        {
            if (chch[i] == 0) break;
            sb.Append(chch[i]);
        }
        return sb.ToString();
    }

    public static string DecodeString(byte[] a, int offset, ZenviNor.CodePages c)
    {
        Encoding enc;
        try
        {
            // The enum is mapped to a numeric code page. An ArgumentException for an unknown page
            // is rethrown with its own message and keeps the original as the inner exception.
            enc = Encoding.GetEncoding(ZenviNor.CodePagesConvertHelper.GetCode(c));
        }
        catch (ArgumentException ex)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923297668), ex);
        }
        char[] chch = enc.GetChars(a, offset, a.Length - offset);
        var sb = new StringBuilder();
        for (int i = 0; i < chch.Length; i++)
        {
            if (chch[i] == 0) break;
            sb.Append(chch[i]);
        }
        return sb.ToString();
    }

    public static string DecodeString(byte[] a, int offset, int length)
    {
        var sb = new StringBuilder();
        length = Math.Min(length, a.Length - offset);
        for (int i = 0; i < length; i++)
        {
            // Each byte becomes the character with the same code, so 0xE9 gives U+00E9; a zero
            // byte ends the string.
            char c = (char)a[offset + i];
            if (c == 0) break;
            sb.Append(c);
        }
        return sb.ToString();
    }

    public static string DecodeUnicodeString(byte[] a, int length)
    {
        if (a != null)
        {
            length = length * 2;
            // length counts characters, and no terminator handling is done.
            return Unicode.GetString(a, 0, length);
        }
        else
            return null;
    }

    public static string DecodeUnicodeString(byte[] a, int offset, int length)
    {
        // The character range must fit: offset 2 with length 3 needs 2+6 = 8 bytes, and otherwise
        // the method returns null.
        if (a != null && length > 0 && offset + length * 2 <= a.Length)
        {
            length = length * 2;
            return Unicode.GetString(a, offset, length);
        }
        else
        {
            return null;
        }
    }

    public static string DecodeUtf8String(byte[] a, int offset, int length)
    {
        if (a != null)
        {
            return Encoding.UTF8.GetString(a, offset, length);
        }
        else
            return null;
    }

    public static string DecodeUnicodeString(byte[] bytes)
    {
        if (bytes != null)
            return Unicode.GetString(bytes);
        else
            return null;
    }

    public static ushort ReadUInt16At(byte[] a, int offset)
    {
        return (ushort)ReadLittleEndian(a, offset, 2);
    }

    public static ushort ReadUInt16(Stream input)
    {
        // Reads two bytes from the stream and combines them little-endian.
        return ReadUInt16At(ReadBytes(input, 2), 0);
    }

    public static short ReadInt16At(byte[] buffer, int offset)
    {
        short result = default(short);
        if (buffer != null)
        {
            // A two-byte window starting at offset, read little-endian by BinaryReader; a null
            // buffer gives 0.
            using (var streamObj = new MemoryStream(buffer, offset, 2, true))
            {
                short value = new BinaryReader(streamObj).ReadInt16();
                result = value;
            }
            return result;
        }
        return 0;
    }

    public static byte[] ConvertInt16ToBytes(short value)
    {
        byte[] buffer = new byte[2];
        // BinaryWriter writes little-endian straight into the fixed two-byte array.
        using (var streamObj = new MemoryStream(buffer, true))
        {
            new BinaryWriter(streamObj).Write(value);
        }
        return buffer;
    }

    public static byte[] ConvertInt32ToBytes(int value)
    {
        byte[] buffer = new byte[4];
        using (var streamObj = new MemoryStream(buffer, true))
        {
            new BinaryWriter(streamObj).Write(value);
        }
        return buffer;
    }

    public static ushort ReadUInt16BigEndian(byte[] a, int offset)
    {
        var reversed = new byte[2];
        Array.Copy(a, offset, reversed, 0, 2);
        // {0x12,0x34} is reversed to {0x34,0x12} and then read little-endian as 0x1234.
        Array.Reverse(reversed);
        return ReadUInt16At(reversed, 0);
    }

    public static uint ReadUInt32BigEndian(byte[] a, int offset)
    {
        var reversed = new byte[4];
        int count = Math.Min(4, a.Length - offset);
        // When fewer than 4 bytes remain, they are right-aligned before the reversal: a tail
        // {0x12,0x34} becomes {0,0,0x12,0x34}, is reversed, and reads as 0x1234.
        Array.Copy(a, offset, reversed, 4 - count, count);
        Array.Reverse(reversed);
        return ReadUInt32At(reversed, 0);
    }

    public static double ReadDoubleAt(byte[] a, int offset)
    {
        double result = default(double);
        if (a != null)
        {
            // Reads 8 bytes at offset as a little-endian IEEE 754 double; a null array gives 0.
            using (var streamObj = new MemoryStream(a, offset, 8, true))
            {
                double value = new BinaryReader(streamObj).ReadDouble();
                result = value;
            }
            return result;
        }
        return 0;
    }

    public static byte[] ToBytesDouble(double a)
    {
        byte[] result = default(byte[]);
        using (var ms = new MemoryStream())
        {
            new BinaryWriter(ms).Write(a);
            var bytes = ms.ToArray();
            result = bytes;
        }
        return result;
    }

    public static long ReadInt64(Stream input)
    {
        byte[] longs = ReadBytes(input, 8);
        long value = 0;
        for (int i = 0; i < 8; i++)
        {
            // Byte i is shifted by 8*i bits, so the last byte supplies bits 56 to 63, including
            // the sign bit.
            value += (long)longs[i] << (8 * i);
        }
        return value;
    }

    public static byte[] ToBytesInt64(long handle)
    {
        byte[] result = default(byte[]);
        var stream = new MemoryStream();
        using (var binStream = new BinaryWriter(stream))
        {
            binStream.Write(handle);
            binStream.Flush();
            // ToArray is called inside the using block and returns the 8 little-endian bytes of
            // handle.
            var bytes = stream.ToArray();
            result = bytes;
        }
        return result;
    }

    public static void WriteInt64(long handle, Stream destination)
    {
        var bytes = ToBytesInt64(handle);
        destination.Write(bytes, 0, bytes.Length);
    }

    public static byte[] ToBytesUInt64(ulong handle)
    {
        byte[] result = default(byte[]);
        var stream = new MemoryStream();
        using (var binStream = new BinaryWriter(stream))
        {
            binStream.Write(handle);
            binStream.Flush();
            var bytes = stream.ToArray();
            result = bytes;
        }
        return result;
    }

    public static void WriteUInt64(ulong handle, Stream destination)
    {
        var bytes = ToBytesUInt64(handle);
        // Writes all 8 bytes at the destination's current position.
        destination.Write(bytes, 0, bytes.Length);
    }

    public static long ReadInt64At(byte[] bytes, int offset)
    {
        long value = 0;
        for (int i = 0; i < 8; i++)
        {
            value += (long)bytes[offset + i] << (8 * i);
        }
        return value;
    }

    public static long ReadInt64Sized(byte[] bytes, int offset, int size)
    {
        long value = 0;
        for (int i = 0; i < size; i++)
        {
            // No sign extension for sizes below 8: {0xFF,0xFF} with size 2 gives 65535.
            value += (long)bytes[offset + i] << (8 * i);
        }
        return value;
    }

    // takes the byte that starts at the given bit position
    public static byte ReadByteFromBits(BitBuffer ms, long bitPos)
    {
        byte result = 0;
        int shiftedPosition = 7; // the bit will be shifted to the left by this amount
        int count = 0;
        while (shiftedPosition >= 0)
        {
            // Bit positions are most-significant first and need not be byte-aligned: for the bytes
            // 0xAB,0xCD (bits 10101011 11001101), the byte read from bit 4 is 10111100 = 0xBC.
            if (ms[bitPos + count])
            {
                result |= (byte)(1 << shiftedPosition);
            }
            shiftedPosition--;
            count++;
        }
        return result;
    }

    public static BitBuffer ToBitVector(byte b)
    {
        // The new buffer holds 8 bits with bit 0 as the most significant, so 0x80 sets only bit 0.
        var ms = new BitBuffer(8L, false);
        int shiftedPosition = 7; // the bit will be shifted to the left by this amount
        int c = 0;
        while (shiftedPosition >= 0)
        {
            ms[c] = (b & (1 << shiftedPosition)) != 0;
            shiftedPosition--;
            c++;
        }

        return ms;
    }

    // takes the byte that starts at the given bit position, stopping at the end of the buffer
    public static byte ReadByteFromBitsBounded(BitBuffer ms, long bitPos)
    {
        byte result = 0;
        int shiftedPosition = 7; // the bit will be shifted to the left by this amount
        int count = 0;
        while (shiftedPosition >= 0)
        {
            // Stops at the end of the buffer and leaves the missing low bits at zero, so a final
            // three bits 101 give 0xA0.
            if (bitPos + count >= ms.GetBitLength())
                break;
            if (ms[bitPos + count])
            {
                result |= (byte)(1 << shiftedPosition);
            }
            shiftedPosition--;
            count++;
        }
        return result;
    }

    public static byte[] ReadBytesFromBits(BitBuffer reader, long startPos, int size)
    {
        byte[] buffer = new byte[size];

        int i = 0;
        while (i < size)
        {
            // Each byte starts 8 bits after the previous one, so an unaligned startPos stays
            // unaligned throughout.
            byte b = ReadByteFromBits(reader, startPos);
            buffer[i] = b;
            startPos += 8;
            i++;
        }
        return buffer;
    }

    public static BitBuffer ToBitVector(byte[] bytes)
    {
        var ms = new BitBuffer((long)(bytes.Length * 8), false);

        int count = 0;
        for (int i = 0; i < bytes.Length; i++)
        {
            byte b = bytes[i];
            for (int shift = 7; shift >= 0; shift--)
            {
                // Bits are laid out most-significant first within each byte, so byte k occupies
                // positions 8k to 8k+7.
                ms[count++] = (b & (1 << shift)) != 0;
            }
        }
        return ms;
    }

    public static byte[] ToByteArray(BitBuffer ms, long startPos)
    {
        // The byte count is the bit length rounded up: 13 bits give 2 bytes, and the second holds
        // the last 5 bits left-aligned.
        long length = ms.GetBitLength() / 8;
        if (ms.GetBitLength() % 8 != 0)
            length++;
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byte b = ReadByteFromBitsBounded(ms, startPos);
            result[i] = b;
            startPos += 8;
        }

        return result;
    }

    public static BitBuffer BitVectorFromBytes(byte[] array, int startIndex, int? length)
    {
        if (length == null)
            length = array.Length;
        // Byte indices become bit positions: startIndex 2 with length 3 gives start 16 and length
        // 24. A null length means the whole array length.
        long startPos = startIndex * 8L;
        long leng = length.Value * 8L;

        return new BitBuffer(array, startPos, leng, true);
    }

    public static bool ContainsSequence(byte[] array, int offset, byte[] arrayToCompare, int offset2, int count)
    {
        // The result is true only when all count bytes match. A count of 0, or a range running
        // past either array, gives false.
        bool result = false;
        if (offset + count <= array.Length)
        {
            if (offset2 + count <= arrayToCompare.Length)
            {
                for (int j = 0; j < count; j++)
                {
                    if (array[j + offset] == arrayToCompare[j + offset2])
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }

    public static string ToHexString(byte[] bytes)
    {
        string result = null;
        byte[] b = bytes;
        // BitConverter.ToString gives hyphen-separated uppercase pairs, for example {0x0A,0xFF}
        // becomes "0A-FF".
        result = BitConverter.ToString(b);
        return result;
    }

    /// <summary>
    /// Converts text produced by ToHexString back to bytes
    /// </summary>
    public static byte[] FromHexString(string str)
    {
        // Each byte takes three characters except the last: "0A-FF" has 5 characters, and (5+1)/3
        // gives 2 bytes.
        byte[] result = new byte[(str.Length + 1) / 3];
        for (int i = 0; i < result.Length; i++)
        {
            // The two characters at i*3 and i*3+1 are looked up by position in a digit string from
            // ResourceStrings2, and the first is weighted by 16.
            result[i] = (byte)(ResourceStrings2.GetString(-923297781).IndexOf(str[i * 3]) * 16 + ResourceStrings2.GetString(-923297781).IndexOf(str[i * 3 + 1]));
        }
        return result;
    }

    public static void CopyStreamFromStart(Stream source, Stream destination)
    {
        int readNumber;
        long pos = source.Position;
        // The source must be seekable. It is copied in full from position 0 in 32 KB chunks, and
        // its position is restored afterwards.
        source.Position = 0; //Iterate from beginning of stream.
        byte[] buff = new byte[32768];
        while ((readNumber = source.Read(buff, 0, buff.Length)) > 0)
        {
            destination.Write(buff, 0, readNumber);
        }
        source.Position = pos; //Set source stream position back to where it was at original call time.
    }

    /// <summary>
    /// Cuts the data after the first aligned run of terminating zero bytes
    /// </summary>
    public static byte[] ReadTerminatedBytes(byte[] data, int offset, int count, int termCount)
    {
        byte[] newData = null;
        bool isTermCountSatisfied = false;
        int availableTermCount = termCount;
        // availableTermCount counts down over a run of zero bytes and resets on a nonzero byte.
        // Only the first count bytes from offset are examined.
        for (int i = 0; i < count; i++)
        {
            if (i + offset < data.Length)
            {
                if (data[i + offset] == 0x0)
                {
                    availableTermCount--;
                }
                else
                {
                    availableTermCount = termCount;
                }
                // The zero run must end on a multiple of termCount from offset. With termCount 2,
                // {0x41,0,0,0} rejects the run ending at index 2 and accepts the one ending at
                // index 3, so all 4 bytes are returned.
                if (availableTermCount <= 0 && (i + 1) % termCount == 0)
                {
                    isTermCountSatisfied = true;
                }
            }
            else
            {
                // When the data ends before count bytes, i steps back to the last byte, and the
                // rest of the data from offset is returned.
                isTermCountSatisfied = true;
                i--;
            }

            if (isTermCountSatisfied)
            {
                if (i + offset > data.Length)
                {
                    break;
                }
                else
                {
                    // The kept bytes include the terminating zeros.
                    newData = new byte[i + 1];
                    Array.Copy(data, offset, newData, 0, i + 1);
                    break;
                }
            }
        }
        if (!isTermCountSatisfied) // no termination
        {
            // With no terminator found, exactly count bytes from offset are returned.
            newData = new byte[count];
            Array.Copy(data, offset, newData, 0, count);
        }
        return newData;
    }
}
