/*
 * Decodes a packed integer table from a stream. A 3-byte header gives the row count and the column
 * count, and one spec byte per column gives that column's bit width and signedness. Every cell is
 * then read in row order as one or two big-endian bytes and masked or sign-extended to its
 * column's width. ReadTable runs once from the constructor, after the base constructor has
 * received the stream and offset, and fills the arrays that the accessors and ToString read
 * afterwards.
 */
using System;
using System.Text;

internal sealed class BitTable : BitTableBase
{
    public BitTable(BitStream2 r, int ofs) : base(r, ofs)
    {
        ReadTable();
    }
    static BitTable()
    {
        // Sets the static cwrk value once, before the first BitTable instance is built.
        cwrk = 0x70636C72;
    }
    public int GetRowCount()
    {
        return rowCount;
    }
    public int GetColumnCount()
    {
        return columnCount;
    }
    internal void ReadTable()
    {
        byte[] blkLenBuffer = new byte[4];
        cwrm.aktl(cwrp);
        cwrm.aktl(blkLenBuffer, 0, 3);
        // The 16-bit count is masked to 0..65535, so a first byte with its high bit set cannot
        // give a negative row count.
        rowCount = BinaryStructure.ReadBigEndianShort(blkLenBuffer, 0) & 0xFFFF;
        columnCount = blkLenBuffer[2] & 0xFF;
        columnSpecs = new short[columnCount];
        blkLenBuffer = new byte[columnCount];
        cwrm.aktl(blkLenBuffer, 0, columnCount);
        for (int i = 0; i < columnCount; i++)
        {
            columnSpecs[i] = (short)(blkLenBuffer[i] & 0xFFF);
        }
        cells = new int[rowCount * columnCount][];
        blkLenBuffer = new byte[2];
        for (int i = 0; i < rowCount; i++)
        {
            cells[i] = new int[columnCount];
            for (int j = 0; j < columnCount; j++)
            {
                int raw;
                int bitWidth = GetBitWidth(j);
                bool signed = IsSigned(j);
                int byteCount = GetByteCount(j); // длина целого числа в байтах
                // Only widths of 1 to 16 bits, needing one or two bytes, can be read; a wider
                // column makes the read fail with DocumentException.
                switch (byteCount)
                {
                    case 1: //byte
                        cwrm.aktl(blkLenBuffer, 0, sizeof(byte));
                        raw = blkLenBuffer[0];
                        break;
                    case 2: //short
                        cwrm.aktl(blkLenBuffer, 0, sizeof(short));
                        raw = BinaryStructure.ReadBigEndianShort(blkLenBuffer, 0);
                        break;
                    default: throw new DocumentException(StringTable.cgza(1247435621));
                }
                if (signed)
                {
                    // Sign extension: when bit (width - 1) is set, every bit above the width is
                    // filled with ones. For example, width 12 with raw 0x0FFF gives -4096 | 0x0FFF
                    // = -1, while raw 0x07FF stays 2047.
                    if ((raw & (1 << (bitWidth - 1))) == 0)
                    {
                        int mask = (1 << bitWidth) - 1;
                        cells[i][j] = mask & raw;
                    }
                    else
                    {
                        int mask = -1 << bitWidth;
                        cells[i][j] = mask | raw;
                    }
                }
                else
                {
                    // Unsigned columns keep only the low width bits; for example, width 10 with
                    // raw 0x0FFF gives 0x03FF = 1023.
                    int mask = (1 << bitWidth) - 1;
                    cells[i][j] = mask & raw;
                }
            }
        }
    }
    public bool IsSigned(int index)
    {
        // Bit 7 of the spec byte marks a signed column.
        return (columnSpecs[index] & 128) != 0;
    }
    public bool IsUnsigned(int index)
    {
        return !IsSigned(index);
    }
    public short GetBitWidth(int index)
    {
        // The low seven bits store the width minus one, so widths run from 1 to 128; for example,
        // spec 0x8B is a signed 12-bit column.
        return (short)((columnSpecs[index] & 127) + 1);
    }
    /// <summary>
    /// Takes the column first and the row second. An index outside the table surfaces as
    /// InvalidOperationException wrapping the original exception.
    /// </summary>
    public int GetCellValue(int offset, int row)
    {
        try
        {
            return cells[row][offset];
        }
        catch (IndexOutOfRangeException ex)
        {
            throw new InvalidOperationException(StringTable.cgza(1246903254), ex);
        }
    }
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(StringTable.cgza(1247435566)).Append(StringTable.cgza(1247435539)).Append(Convert.ToString(rowCount)).Append(StringTable.cgza(1247435522)).Append(Convert.ToString(columnCount)).Append(StringTable.cgza(1247435511));
        for (int i = 0; i < columnCount; i++)
        {
            // Each column prints its width and a signed or unsigned marker, with a separator
            // between columns but none after the last.
            sb.Append(GetBitWidth(i)).Append(IsSigned(i) ? StringTable.cgza(1247024425) : StringTable.cgza(1247024409)).Append(i < columnCount - 1 ? StringTable.cgza(1247083913) : string.Empty);
        }
        return sb.Append(StringTable.cgza(1247435472)).ToString();
    }
    // длина целого числа в байтах
    private int GetByteCount(int index)
    {
        // Rounds the bit width up to whole bytes: 8 bits gives 1, and 9 or 12 bits give 2.
        int bc = GetBitWidth(index);
        return bc / 8 + (bc % 8 != 0 ? 1 : 0);
    }

    private int rowCount;
    private int columnCount;
    private short[] columnSpecs;
    private int[][] cells;
}
