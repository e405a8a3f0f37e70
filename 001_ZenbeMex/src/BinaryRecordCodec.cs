/*
 * Moves fixed-stride records between flat byte arrays and BitmapRowSet entries, and packs per-row
 * 256-slot masks into a compact byte area. Each Write/Read pair uses the same offsets and counts,
 * so data written with one BitmapLayout reads back with the same layout. EncodeBitmaps lays out
 * headers from the layout's header offset, then a block of GetMaskSize() index slots, then one
 * byte per row holding that row's end position in the slots. DecodeBitmaps reads that layout back
 * and returns false on malformed data.
 */
using System;

internal sealed class BinaryRecordCodec
{
    internal static byte[] ReadBlocks(BitmapRowSet rows, BitmapLayout layout)
    {
        // The buffer is 32 bytes shorter than the layout's total size, and row i is copied to
        // offset i*320, so row 2 lands at 640.
        byte[] data = new byte[layout.GetTotalSize() - 32];
        for (int i = 0; i < layout.GetRowCount(); i++)
            rows[i].CopyTo(data, i * 320);

        return data;
    }

    /// <summary>
    /// Uses the same i*320 offsets as ReadBlocks, so a buffer produced there round-trips through
    /// here.
    /// </summary>
    internal static void WriteBlocks(BitmapRowSet rows, byte[] recordData, BitmapLayout layout)
    {
        for (int i = 0; i < layout.GetRowCount(); i++)
            rows[i].CopyFrom(recordData, i * 320);
    }

    /// <summary>
    /// Headers and rows both use layout.GetRowSize() as stride but different counts, so headerData
    /// and rowData must each be sized for their own count; blocks use a fixed stride of 416, e.g.
    /// block 3 at 1248.
    /// </summary>
    internal static void WriteSplitBlocks(byte[] blockData, byte[] headerData, byte[] rowData, BitmapRowSet blocks, BitmapRowSet headers, BitmapRowSet rows, BitmapLayout layout)
    {
        for (int i = 0; i < layout.GetHeaderCount(); i++)
            headers[i].CopyRowTo(headerData, i * layout.GetRowSize());

        for (int i = 0; i < layout.GetRowCount(); i++)
            rows[i].CopyRowTo(rowData, i * layout.GetRowSize());

        for (int i = 0; i < layout.GetRowCount(); i++)
            blocks[i].CopyBlockTo(blockData, i * 416);
    }

    /// <summary>
    /// Mirrors WriteSplitBlocks with the same strides, counts and order.
    /// </summary>
    internal static void ReadSplitBlocks(BitmapRowSet blocks, BitmapRowSet headers, BitmapRowSet rows, byte[] blockData, byte[] headerData, byte[] rowData, BitmapLayout layout)
    {
        for (int i = 0; i < layout.GetHeaderCount(); i++)
            headers[i].CopyRowFrom(headerData, i * layout.GetRowSize());

        for (int i = 0; i < layout.GetRowCount(); i++)
            rows[i].CopyRowFrom(rowData, i * layout.GetRowSize());

        for (int i = 0; i < layout.GetRowCount(); i++)
            blocks[i].CopyBlockFrom(blockData, i * 416);
    }

    internal static void EncodeBitmaps(byte[] rgb, BitmapRowSet headers, BitmapRowSet masks, BitmapLayout layout)
    {
        int mxnColumns = layout.GetHeaderOffset();

        int i, j, k;

        for (k = 0; k < layout.GetHeaderCount(); k++)
        {
            headers[k].CopyHeaderTo(rgb, mxnColumns);
            mxnColumns += layout.GetHeaderSize();
        }

        // Zeroes the index slots and the per-row end bytes after them; DecodeBitmaps rejects any
        // non-zero slot past the last row's end, so unused slots must stay zero.
        for (i = 0; i < layout.GetMaskSize() + layout.GetRowCount(); i++)
            rgb[mxnColumns + i] = 0;

        // checksum is a running total across rows: it is the next free slot, and after row i it is
        // stored as row i's end. Example: row 0 with mask bits 3 and 7 and row 1 with bit 5 give
        // slots [3,7,5] and end bytes [2,3].
        int checksum = 0;
        for (i = 0; i < layout.GetRowCount(); i++)
        {
            // Scanning j upward writes each row's indices in ascending order, which DecodeBitmaps
            // requires.
            for (j = 0; j < 256; j++)
            {
                if (masks[i].Mask[j] != 0)
                    rgb[mxnColumns + checksum++] = (byte) j;
            }
            rgb[mxnColumns + layout.GetMaskSize() + i] = (byte) checksum;
        }
    }

    internal static bool DecodeBitmaps(BitmapRowSet headers, BitmapRowSet masks, byte[] data, BitmapLayout layout)
    {
        int mxnColumns = layout.GetHeaderOffset();

        int i, j, prev, next, end;
        for (i = 0; i < layout.GetHeaderCount(); i++)
        {
            int tmp = mxnColumns;
            mxnColumns += layout.GetHeaderSize();
            headers[i].SetHeader(ByteArrayHelper.Slice(data, tmp, mxnColumns));
        }

        // prev is the previous row's end, so row i owns slots prev to next-1; the first row starts
        // at slot 0.
        prev = 0;
        for (i = 0; i < layout.GetRowCount(); i++)
        {
            for (j = 0; j < 256; j++)
                masks[i].Mask[j] = 0;

            next = data[mxnColumns + layout.GetMaskSize() + i];
            // End positions must not decrease and must stay within the mask area. Rows decoded
            // before a failure stay filled when false is returned.
            if (next < prev || next > layout.GetMaskSize())
                return false;

            for (j = prev; j < next; j++)
            {
                // Indices within a row must strictly increase, so duplicates and unsorted entries
                // fail; the j > prev test skips the comparison for a row's first slot.
                if (j > prev && data[mxnColumns + j] <= data[mxnColumns + j - 1])
                    return false;

                masks[i].Mask[data[mxnColumns + j]] = 1;
            }

            prev = next;
        }

        // Slots past the last row's end must be zero, matching the zero fill in EncodeBitmaps.
        for (end = prev; end < layout.GetMaskSize(); end++)
        {
            if (data[mxnColumns + end] != 0)
                return false;
        }

        return true;
    }
}
