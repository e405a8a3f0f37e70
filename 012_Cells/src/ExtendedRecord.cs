/*
 * Builds the body of a type-29 record holding a pane byte, an active cell, an active range index
 * and a list of cell ranges. Two-byte fields use the byte order of BitConverter.
 */
using System;
using System.Collections;

internal sealed class ExtendedRecord : PackerBase
{
    internal ExtendedRecord()
    {
        SetType((short)29);
    }

    internal void WriteEntries(SheetFormat format)
    {
        ArrayList ranges = format.GetRanges();
        // Nine fixed bytes plus six per range: two ranges give 9 + 12 = 21 bytes.
        SetLength((short)(9 + 6 * ranges.Count));
        Data = new byte[GetLength()];
        Data[0] = format.GetPane();
        PutShort(format.GetActiveRow(), 1);
        PutShort(format.GetActiveColumn(), 3);
        PutShort(format.GetActiveRangeIndex(), 5);
        PutShort(ranges.Count, 7);

        int offset = 9;
        foreach (CellAreaBounds range in ranges)
        {
            PutShort(range.FirstRow, offset);
            PutShort(range.LastRow, offset + 2);
            // Columns take one byte each, so only their low eight bits are stored.
            Data[offset + 4] = (byte)range.FirstColumn;
            Data[offset + 5] = (byte)range.LastColumn;
            offset += 6;
        }
    }

    /// <summary>
    /// Writes the same layout for one range that covers just the given cell. It stores the pane,
    /// the active row and column, a count of 1 at byte 7, then row, row, col and col. Bytes left
    /// unset, including the range index, stay zero from the new array.
    /// </summary>
    internal void WriteCompact(byte pane, int row, int col)
    {
        SetLength((short)15);
        Data = new byte[GetLength()];
        Data[0] = pane;
        Array.Copy(BitConverter.GetBytes(row), 0, Data, 1, 2);
        Data[3] = (byte)col;
        Data[7] = 1;
        Array.Copy(BitConverter.GetBytes(row), 0, Data, 9, 2);
        Array.Copy(BitConverter.GetBytes(row), 0, Data, 11, 2);
        Data[13] = (byte)col;
        Data[14] = (byte)col;
    }

    private void PutShort(int value, int offset)
    {
        Array.Copy(BitConverter.GetBytes((ushort)value), 0, Data, offset, 2);
    }
}
