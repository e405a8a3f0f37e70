/*
 * Reads and writes the binary pieces used in record bodies: length-prefixed UTF-16 strings,
 * 16-byte rectangles, pairs of length-prefixed buffers, dates and small variable-length integers.
 * ReadString and the compressed-integer readers advance the caller's offset through ref, while
 * ReadArrays, ReadChunk and ReadBuffer advance a one-element int array. The other readers leave
 * advancing to the caller. The writers emit the layouts the readers expect, with a count of -1
 * marking a null string or an empty rectangle list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class BinaryCodec
{
    /// <summary>
    /// Layout is a flag byte whose bit 0 says runs follow, a ReadString string stored into
    /// text.bibt, then optionally a 32-bit run count and 4-byte runs, each a 16-bit start position
    /// followed by a 16-bit style index.
    /// </summary>
    internal static void ReadEntries(Workbook3 workbook, Hashtable styleMap, StyledText text, byte[] data, int offset)
    {
        bool hasRuns = (data[offset] & 1) != 0;
        int index = offset + 1;
        offset = index;
        StyledText target = text;
        string value = ReadString(data, ref offset);
        target.bibt = value;
        if (hasRuns)
        {
            int runCount = BitConverter.ToInt32(data, offset);
            offset += 4;
            if (runCount > 0)
            {
                int styleIndex = 0;
                int end = 0;
                int position = offset;
                int run = 0;
                // Each run ends where the next run starts, read four bytes ahead; when those four
                // bytes end the data, the run ends at the length of text.bico() instead. For
                // "Hello World" with runs (0,3) and (5,1) closing the data, the first covers
                // characters 0 to 4 and the second 5 to 10.
                while (run < runCount)
                {
                    int start = BitConverter.ToUInt16(data, position);
                    if ((position + 4) != data.Length)
                    {
                        end = BitConverter.ToUInt16(data, (position + 4));
                    }
                    else
                    {
                        end = text.bico().Length;
                    }
                    LayoutCell cell = text.bicc(start, end - start);
                    styleIndex = BitConverter.ToUInt16(data, position + 2);
                    // The run's style index is mapped through styleMap to a workbook style; an
                    // index at or past the map's count leaves the range without a style.
                    if (styleIndex < styleMap.Count)
                    {
                        styleIndex = (int)styleMap[styleIndex];
                        cell.GetFormatter().tij(workbook.bcxb().bgfc(styleIndex), null);
                    }
                    position += 4;
                    run++;
                }
            }
        }
    }

    /// <summary>
    /// Reads a 32-bit count and then that many chunks, moving position[0] past everything read; a
    /// count below 1 returns null after consuming only the count.
    /// </summary>
    internal static byte[][] ReadArrays(byte[] data, int[] position)
    {
        int offset;

        offset = position[0];

        int count;

        count = BitConverter.ToInt32(data, offset);
        offset += 4;
        position[0] = offset;
        if (count < 1)
        {
            return null;
        }
        // Rejects a count the remaining bytes could not hold at four bytes per chunk, before the
        // array is allocated, so a damaged count cannot request a huge array.
        if (count > (data.Length - offset) / 4)
        {
            throw new ArgumentOutOfRangeException("position");
        }
        byte[][] chunks = new byte[count][];
        for (int i = 0; i < count; i++)
        {
            chunks[i] = ReadChunk(data, position);
        }

        return chunks;
    }

    /// <summary>
    /// Skips a 4-byte field ahead of the buffer, then reads the buffer; the skipped bytes are not
    /// checked.
    /// </summary>
    internal static byte[] ReadChunk(byte[] data, int[] position)
    {
        int offset = position[0];
        offset += 4;
        position[0] = offset;
        return ReadBuffer(data, position);
    }

    /// <summary>
    /// The input is two 32-bit lengths followed by both payloads; the output puts each length
    /// directly before its own payload. With lengths 3 and 2 both the input and the result span 13
    /// bytes, and position[0] moves 13 bytes on. A first length below 1 returns null without moving
    /// position[0].
    /// </summary>
    internal static byte[] ReadBuffer(byte[] data, int[] position)
    {
        int offset;

        offset = position[0];

        int firstLength;

        firstLength = BitConverter.ToInt32(data, offset);
        if (firstLength < 1)
        {
            return null;
        }
        int secondLength = BitConverter.ToInt32(data, offset + 4);
        int available = data.Length - offset - 8;
        // Both payloads must fit in the bytes after the 8-byte header; comparing by subtraction
        // means the two lengths are never added together, so their sum cannot overflow.
        if ((secondLength < 0) || (firstLength > available) || (secondLength > (available - firstLength)))
        {
            throw new ArgumentOutOfRangeException("position");
        }
        byte[] buffer = new byte[((firstLength + secondLength) + 4) + 4];
        Buffer.BlockCopy(data, offset, buffer, 0, 4);
        Buffer.BlockCopy(data, offset + 8, buffer, 4, firstLength);
        Buffer.BlockCopy(data, offset + 4, buffer, firstLength + 4, 4);
        offset += firstLength + 8;
        Buffer.BlockCopy(data, offset, buffer, firstLength + 8, secondLength);
        offset += secondLength;
        position[0] = offset;
        return buffer;
    }

    /// <summary>
    /// Reads four 32-bit fields; the last two keep only their low 14 bits, so a stored 0x4005
    /// becomes 5. The offset is not advanced.
    /// </summary>
    internal static CellRange6 ReadBounds(byte[] data, int offset)
    {
        CellRange6 range = new CellRange6
        {
            bhlw = BitConverter.ToInt32(data, offset),
            bhlx = BitConverter.ToInt32(data, offset + 4),
            bhly = BitConverter.ToInt32(data, offset + 8) & 0x3fff,
            bhlz = BitConverter.ToInt32(data, offset + 12) & 0x3fff
        };
        return range;
    }

    /// <summary>
    /// Reads a count and then that many 16-byte rectangles, stopping early once the offset reaches
    /// the end of data; a count of zero or below, including the -1 that WriteBoundsList writes for
    /// an empty list, gives an empty list.
    /// </summary>
    internal static ArrayList ReadBoundsList(byte[] data, int offset)
    {
        int index;

        index = offset;

        int count;

        count = BitConverter.ToInt32(data, index);

        ArrayList list;

        list = new ArrayList();
        index += 4;
        for (int i = 0; (i < count) && (index < data.Length); i++)
        {
            CellRange6 rect = new CellRange6();

            rect.bhlw = BitConverter.ToInt32(data, index);
            rect.bhlx = BitConverter.ToInt32(data, index + 4);
            rect.bhly = BitConverter.ToInt32(data, index + 8) & 0x3fff;
            rect.bhlz = BitConverter.ToInt32(data, index + 12) & 0x3fff;
            list.Add(rect);
            index += 0x10;
        }

        return list;
    }

    internal static SequenceMatcher ReadBoundsSet(byte[] data, int offset)
    {
        int index;
        
        index = offset;

        int count;

        count = BitConverter.ToInt32(data, index);

        SequenceMatcher relChunck;

        // The constructor argument is the count capped at the number of whole 16-byte records
        // after the count field, never below zero, plus four: count 3 with 48 bytes left gives 7,
        // and count -1 gives 4.
        relChunck = new SequenceMatcher(Math.Max(0, Math.Min(count, (data.Length - index - 4) / 0x10)) + 4);
        index += 4;
        for (int i = 0; (i < count) && (index < data.Length); i++)
        {
            CellRange6 rect = new CellRange6();

            rect.bhlw = BitConverter.ToInt32(data, index);
            rect.bhlx = (BitConverter.ToInt32(data, index + 4));
            rect.bhly = BitConverter.ToInt32(data, index + 8) & 0x3fff;
            rect.bhlz = BitConverter.ToInt32(data, index + 12) & 0x3fff;
            relChunck.ajxj(rect);
            index += 0x10;
        }

        return relChunck;
    }

    /// <summary>
    /// Writes the layout ReadBoundsList reads, so buffer needs 4 bytes plus 16 per range from
    /// offset; a null or empty list writes only the count -1.
    /// </summary>
    internal static void WriteBoundsList(ArrayList ranges, byte[] buffer, int offset)
    {
        int position = offset;
        if ((ranges == null) || (ranges.Count == 0))
        {
            Array.Copy(BitConverter.GetBytes(-1), 0, buffer, position, 4);
        }
        else
        {
            Array.Copy(BitConverter.GetBytes(ranges.Count), 0, buffer, position, 4);
            position += 4;
            for (int i = 0; i < ranges.Count; i++)
            {
                CellRange6 rect = (CellRange6)ranges[i];
                Array.Copy(BitConverter.GetBytes(rect.bhlw), 0, buffer, position, 4);
                Array.Copy(BitConverter.GetBytes(rect.bhlx), 0, buffer, position + 4, 4);
                Array.Copy(BitConverter.GetBytes(rect.bhly), 0, buffer, position + 8, 4);
                Array.Copy(BitConverter.GetBytes(rect.bhlz), 0, buffer, position + 12, 4);
                position += 0x10;
            }
        }
    }

    /// <summary>
    /// Writes the same layout as WriteBoundsList, taking the ranges from a RectangleSet through
    /// Size() and its indexer.
    /// </summary>
    internal static void WriteBoundsCollection(RectangleSet ranges, byte[] buffer, int offset)
    {
        int position = offset;
        if ((ranges == null) || (ranges.Size() == 0))
        {
            Array.Copy(BitConverter.GetBytes(-1), 0, buffer, position, 4);
        }
        else
        {
            Array.Copy(BitConverter.GetBytes(ranges.Size()), 0, buffer, position, 4);
            position += 4;
            for (int i = 0; i < ranges.Size(); i++)
            {
                CellRange6 item = ranges[i];
                Array.Copy(BitConverter.GetBytes(item.bhlw), 0, buffer, position, 4);
                Array.Copy(BitConverter.GetBytes(item.bhlx), 0, buffer, position + 4, 4);
                Array.Copy(BitConverter.GetBytes(item.bhly), 0, buffer, position + 8, 4);
                Array.Copy(BitConverter.GetBytes(item.bhlz), 0, buffer, position + 12, 4);
                position += 0x10;
            }
        }
    }

    /// <summary>
    /// Writes one rectangle in the layout ReadBounds reads but does no masking, so bits above the
    /// low 14 in the last two fields are lost on read-back.
    /// </summary>
    internal static void WriteBounds(CellRange6 range, byte[] buffer, int offset)
    {
        Array.Copy(BitConverter.GetBytes(range.bhlw), 0, buffer, offset, 4);
        Array.Copy(BitConverter.GetBytes(range.bhlx), 0, buffer, offset + 4, 4);
        Array.Copy(BitConverter.GetBytes(range.bhly), 0, buffer, offset + 8, 4);
        Array.Copy(BitConverter.GetBytes(range.bhlz), 0, buffer, offset + 12, 4);
    }

    /// <summary>
    /// Reads a 32-bit character count and that many UTF-16 characters, advancing offset. At or past
    /// the end of data it returns null without moving; a negative count returns null after
    /// consuming the count, and zero gives an empty string. A count that runs past the data is cut
    /// to the bytes left: count 5 with 6 bytes remaining yields 3 characters, and offset ends at
    /// the end of the data.
    /// </summary>
    internal static string ReadString(byte[] data, ref int offset)
    {
        if (offset >= data.Length)
        {
            return null;
        }
        int count = BitConverter.ToInt32(data, offset);
        offset += 4;
        if (count < 0)
        {
            return null;
        }
        if (count == 0)
        {
            return string.Empty;
        }
        count *= 2;
        if ((offset + count) > data.Length)
        {
            count = data.Length - offset;
        }
        string str = Encoding.Unicode.GetString(data, offset, count);
        offset += count;
        return str;
    }

    /// <summary>
    /// Reads a 16-bit year and month, then day, hour, minute and second bytes; a day of 0 gives
    /// midnight on the first of the month and ignores the time bytes. Out-of-range values make the
    /// DateTime constructor throw.
    /// </summary>
    internal static DateTime ReadDate(byte[] data, int offset)
    {
        DateTime time;
        
        time = new DateTime(0x76c, 1, 1);

        int year;

        year = BitConverter.ToUInt16(data, offset);

        int month;

        month = BitConverter.ToUInt16(data, 2 + offset);

        byte day;

        day = data[4 + offset];

        if (day == 0)
        {
            time = new DateTime(year, month, 1);
            return time;
        }
        time = new DateTime(year, month, data[4 + offset], data[5 + offset], data[6 + offset], data[7 + offset]);
        return time;
    }

    /// <summary>
    /// Writes a 32-bit character count and the UTF-16 bytes, returning the offset after them; null
    /// and empty both write a zero count, so ReadString reads either back as an empty string.
    /// text.Length equals half the UTF-16 byte count, so the prefix matches the bytes written.
    /// </summary>
    internal static int WriteString(byte[] buffer, int offset, string text)
    {
        int position = offset;
        if (string.IsNullOrEmpty(text))
        {
            for (int j = 0; j < 4; j++)
            {
                buffer[position++] = 0;
            }
            return position;
        }

        Array.Copy(BitConverter.GetBytes(text.Length), 0, buffer, position, 4);
        position += 4;
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        Array.Copy(bytes, 0, buffer, position, bytes.Length);
        position += bytes.Length;
        return position;
    }

    /// <summary>
    /// Same as WriteString except that null writes four 0xFF bytes, which read back as count -1 and
    /// so as null from ReadString.
    /// </summary>
    internal static int WriteNullableString(byte[] buffer, int offset, string text)
    {
        int position = offset;
        if (text == null)
        {
            for (int j = 0; j < 4; j++)
            {
                buffer[position++] = 0xff;
            }
            return position;
        }
        if (text.Length == 0)
        {
            for (int k = 0; k < 4; k++)
            {
                buffer[position++] = 0;
            }
            return position;
        }
        Array.Copy(BitConverter.GetBytes(text.Length), 0, buffer, position, 4);
        position += 4;
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        Array.Copy(bytes, 0, buffer, position, bytes.Length);
        position += bytes.Length;
        return position;
    }

    /// <summary>
    /// Unlike ReadString, takes the offset by value and returns an empty string, not a shortened
    /// one, when the characters would run past the data.
    /// </summary>
    internal static string ReadBoundedString(byte[] data, int offset)
    {
        int count;
        
        count = BitConverter.ToInt32(data, offset);
        offset += 4;
        
        if (count < 0)
        {
            return null;
        }
        if (count == 0)
        {
            return string.Empty;
        }

        count <<= 1;
        if ((offset + count) <= data.Length)
        {
            return Encoding.Unicode.GetString(data, offset, count);
        }
        return string.Empty;
    }

    /// <summary>
    /// When checkBounds is set and the characters would run past the data, returns null without
    /// reading; with checkBounds false no length check is made here.
    /// </summary>
    internal static string ReadStringChecked(byte[] data, int offset, bool checkBounds)
    {
        int count = BitConverter.ToInt32(data, offset);
        offset += 4;
        if (count < 0)
        {
            return null;
        }
        if (count == 0)
        {
            return string.Empty;
        }
        if (checkBounds && ((offset + (count * 2)) > data.Length))
        {
            return null;
        }
        return Encoding.Unicode.GetString(data, offset, count * 2);
    }

    /// <summary>
    /// Like ReadBoundedString but with a signed 16-bit count and no length check.
    /// </summary>
    internal static string ReadShortString(byte[] data, int offset)
    {
        int count;

        count = BitConverter.ToInt16(data, offset);
        offset += 2;
        if (count < 0)
        {
            return null;
        }
        if (count == 0)
        {
            return string.Empty;
        }
        return Encoding.Unicode.GetString(data, offset, count * 2);
    }

    /// <summary>
    /// A first byte below 128 is the value itself; otherwise its low 7 bits are added to the next
    /// byte times 128, so 0x85 0x02 gives 5 + 256 = 261. C# evaluates the two position++ reads left
    /// to right, which keeps the bytes in order. Results range from 0 to 32767.
    /// </summary>
    internal static int ReadCompressedInt(byte[] data, ref int position)
    {
        int value = 0;
        if (data[position] >= 128)
        {
            value = (data[position++] & 0x7f) + (data[position++] * 0x80);
        }
        else
        {
            value = data[position++];
        }
        return value;
    }

    /// <summary>
    /// Stream form of the same two-byte encoding: 0x85 then 0x02 gives 261.
    /// </summary>
    internal static int ReadCompressedInt(BinaryReader reader)
    {
        int value = reader.ReadByte();
        if (value >= 128)
        {
            value &= 0x7f;
            value += reader.ReadByte() << 7;
        }
        return value;
    }

    /// <summary>
    /// Reads at most four bytes at shifts of 0, 7, 14 and 21. A byte of 128 or below adds its low 7
    /// bits and reading continues; a byte above 128 is added whole, high bit included, and ends the
    /// number. Bytes 0x05 then 0x81 give 5 + (129 &lt;&lt; 7) = 16517.
    /// </summary>
    internal static int ReadSevenBitInt(byte[] data, ref int position)
    {
        int result = 0;

        for (int i = 0; i < 4; i++)
        {
            if (data[position] > 128)
            {
                result += data[position++] << (i * 7);
                break;
            }
            result += (data[position++] & 0x7f) << (i * 7);
        }
        return result;
    }

    /// <summary>
    /// Stream form of the same rule, reading at most four bytes.
    /// </summary>
    internal static int ReadSevenBitInt(BinaryReader reader)
    {
        int result = 0;
        byte current = 0;
        for (int i = 0; i < 4; i++)
        {
            current = reader.ReadByte();
            if (current > 128)
            {
                result += current << (i * 7);
                break;
            }
            result += (current & 0x7f) << (i * 7);
        }
        return result;
    }
}
