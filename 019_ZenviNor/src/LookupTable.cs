/*
 * DWF table whose rows are read from a fixed offset and validated before any row object is built.
 */
using System.Collections.Generic;

internal sealed class LookupTable : DwfRecordBase
{
    private int rowCount;
    private int columnCount;
    private List<ItemList4> rows = new List<ItemList4>();

    internal LookupTable(long offset, int rowCount, int columnCount)
        : base(offset)
    {
        this.rowCount = rowCount;
        this.columnCount = columnCount;
    }

    public int GetRowCount()
    {
        return this.rowCount;
    }

    /// <summary>
    /// Uses the list indexer, so an index outside the rows read so far throws.
    /// </summary>
    public ItemList4 GetRow(int index)
    {
        return this.rows[index];
    }

    /// <summary>
    /// The row count read from the stream must equal the count given at construction. Every cell
    /// must be nonzero. For 2 rows and 3 columns this reads 1 + 6 UInt16 values.
    /// </summary>
    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(Offset);
        int count = reader.ReadUInt16();
        if (count != this.rowCount)
            throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923713699), count, this.rowCount));

        List<List<ushort>> values = new List<List<ushort>>();
        for (int row = 0; row < count; row++)
        {
            List<ushort> rowValues = new List<ushort>();
            for (int column = 0; column < this.columnCount; column++)
            {
                ushort value = reader.ReadUInt16();
                rowValues.Add(value);
                if (value == 0)
                    throw new ChildTypeException(string.Format(ResourceStrings2.GetString(-923717432), Offset));
            }
            values.Add(rowValues);
        }

        // Rows are built only after all cells have passed the checks, so a failed read adds no
        // rows. Each call appends rather than replacing.
        for (int row = 0; row < count; row++)
            this.rows.Add(new ItemList4(Offset, this.columnCount, values[row], reader));
    }
}
