using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using System.Collections;
using System.Runtime.CompilerServices;


/// <summary>
/// Holder for a list of byte[] objects to be treated as a single segment.
/// </summary>
internal sealed partial class ByteSegmentTable
{
    /// <summary>
    /// One-based positions: item i starts in content at offsets[i] - 1, and offsets[count] - 1
    /// equals content.Length. Items of 3 and 2 bytes give offsets {1, 4, 6}.
    /// </summary>
    private int[] offsets;

    private byte[] content;

    private int count;

    /**
    * Base constructor from a list of byte[] objects
    * @param items the objects to be wrapped.
    */
    public ByteSegmentTable(IList<byte[]> items)
    {
        if (items.Count == 0) {
            content = new byte[0];
            offsets = new int[0];
            count = 0;
            return;
        }

        using (MemoryStream outStm = new MemoryStream()) {
            count = items.Count;
            // One entry more than there are items, so each item ends where the next entry points.
            offsets = new int[count + 1];
            offsets[0] = 1;
            for (int p = 0; p < count; ++p) {
                byte[] nested = items[p];
                outStm.Write(nested, 0, nested.Length);
                offsets[p + 1] = (int)outStm.Position + 1;
            }

            content = outStm.ToArray();
        }
    }

    /// <summary>
    /// Reads the layout Write produces: a two-byte count, then for a nonzero count the offset
    /// width, count + 1 offsets and the content.
    /// </summary>
    public static ByteSegmentTable ReadFrom(BinaryOffsetReader objs)
    {
        ByteSegmentTable mat = new ByteSegmentTable();
        mat.count = objs.ReadUInt16();
        if (mat.count == 0) {
            mat.content = new byte[0];
            mat.offsets = new int[0];
            return mat;
        }

        short formatCode = objs.ReadByteAsShort();
        mat.offsets = objs.ReadOffsets(formatCode, mat.count + 1);
        mat.content = objs.ReadBytes(mat.offsets[mat.count] - 1);
        return mat;
    }

    public void Write(OffsetWriter writer)
    {
        writer.Write((ushort)count);
        if (count == 0) {
            return;
        }

        // The width depends only on the content length: 300 bytes of content need offset 301, so
        // two bytes per offset.
        short offsetSize = GetOffsetSize(content.Length);
        writer.WriteOffset(offsetSize);
        writer.WriteOffsets(offsets, offsetSize);
        writer.Write(content);
    }

    public static int CalculateSize(int itemCount, int dataLength)
    {
        if (itemCount == 0) {
            return 2;
        }

        int offsetSize = GetOffsetSize(dataLength);
        // Two bytes of count and one byte of offset width, then offsets and data. Two items in 5
        // bytes take 3 + 1 * 3 + 5 = 11.
        return 3 + offsetSize * (itemCount + 1) + dataLength;
    }

    private static short GetOffsetSize(int dataLength)
    {
        int maxOffset = dataLength + 1;
        if (maxOffset < 256) {
            return 1;
        }

        if (maxOffset < 65536) {
            return 2;
        }

        if (maxOffset < 16777216) {
            return 3;
        }

        return 4;
    }

    /**
     * Return the number of bytes the object took up in its output format.
     *
     * @return the number of bytes written to an output stream.
     */
    public int EncodedLength()
    {
        return CalculateSize(count, content.Length);
    }

    public int GetDataLength()
    {
        return content.Length;
    }

    public int GetCount()
    {
        return count;
    }

    internal int[] GetOffsets()
    {
        return offsets;
    }

    /**
    * Return the object(s) at the given index - nested arrays will be expanded into
    * a single array.
    *
    * @param index the index of the item of interest
    * @return the single/combined object corresponding to the index.
    */
    public byte[] GetItem(int index)
    {
        if (index < 0 || index >= count) {
            throw new ArgumentOutOfRangeException("index");
        }

        // Returns a new array, so changing it leaves the table untouched.
        int start = offsets[index] - 1;
        int end = offsets[index + 1];
        int len = end - offsets[index];
        byte[] data = new byte[len];
        for (int p = 0; p < len; ++p) {
            data[p] = content[start + p];
        }

        return data;
    }
}
