/*
 * Packs a list of byte arrays into one data array plus an offset table, and reads and writes that
 * layout. Offsets are 1-based: entry i is the start of segment i plus one, and an extra last entry
 * is the data length plus one. Segment i therefore runs from offsets[i]-1 up to offsets[i+1]-1.
 * When written, offsets use the smallest width from 1 to 4 bytes that holds the data length plus
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ByteSegmentTable
{
    private int[] offsets;

    private byte[] data;

    private int count;

    private ByteSegmentTable()
    {
    }

    public ByteSegmentTable(IList<byte[]> segments)
    {
        if (segments.Count == 0)
        {
            data = new byte[0];
            offsets = new int[0];
            count = 0;
            return;
        }
        using (MemoryStream stream = new MemoryStream())
        {
            count = segments.Count;
            offsets = new int[count + 1];
            // Segments of 2 and 3 bytes give offsets {1, 3, 6} and 5 data bytes.
            offsets[0] = 1;
            for (int i = 0; i < count; i++)
            {
                byte[] segment = segments[i];
                stream.Write(segment, 0, segment.Length);
                offsets[i + 1] = (int) stream.Position + 1;
            }
            data = stream.ToArray();
        }
    }

    public static ByteSegmentTable ReadFrom(CodecDescriptor reader)
    {
        ByteSegmentTable table = new ByteSegmentTable();
        // A zero count ends the record. Otherwise a width and count+1 offsets follow, and the last
        // offset minus one gives the data length to read.
        table.count = reader.fbdo();
        if (table.count == 0)
        {
            table.data = new byte[0];
            table.offsets = new int[0];
            return table;
        }
        short width = reader.fbdq();
        table.offsets = reader.fbdn(width, table.count + 1);
        table.data = reader.fbdn(table.offsets[table.count] - 1);
        return table;
    }

    public void Write(AttributeSet2 writer)
    {
        // The count is written as 16 bits.
        writer.afrz((ushort) count);
        if (count == 0)
        {
            return;
        }
        short width = GetOffsetWidth(data.Length);
        writer.afsa(width);
        writer.afrz(offsets, width);
        writer.afrz(data);
    }

    /// <summary>
    /// Counts 2 bytes for the count, 1 for the width, width times itemCount+1 for offsets, then the
    /// data; 2 items with 5 data bytes give 3 + 3 + 5 = 11.
    /// </summary>
    public static int ComputeSize(int itemCount, int dataLength)
    {
        if (itemCount == 0)
        {
            return 2;
        }
        int width = GetOffsetWidth(dataLength);
        return 3 + width * (itemCount + 1) + dataLength;
    }

    /// <summary>
    /// Uses dataLength+1 because offsets are 1-based; 255 data bytes need offset 256 and so a
    /// 2-byte width.
    /// </summary>
    private static short GetOffsetWidth(int dataLength)
    {
        int maxOffset = dataLength + 1;
        if (maxOffset < 256)
        {
            return 1;
        }
        if (maxOffset < 65536)
        {
            return 2;
        }
        if (maxOffset < 16777216)
        {
            return 3;
        }
        return 4;
    }

    public int GetSerializedSize()
    {
        return ComputeSize(count, data.Length);
    }

    public int GetDataLength()
    {
        return data.Length;
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// Returns the internal array itself, not a copy.
    /// </summary>
    internal int[] GetOffsets()
    {
        return this.offsets;
    }

    /// <summary>
    /// Builds a new array for the segment on each call.
    /// </summary>
    public byte[] GetItem(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076910718));
        }
        int start = offsets[index] - 1;
        int size = offsets[index + 1] - offsets[index];
        byte[] result = new byte[size];
        for (int i = 0; i < size; i++)
        {
            result[i] = data[start + i];
        }
        return result;
    }
}
