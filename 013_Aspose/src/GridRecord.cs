/*
 * Reads a record whose header holds two reference ids, two table offsets, a slice count and an
 * items-per-slice count, followed by a grid of cells and then a glyph map and two index tables.
 * ReadFrom fills every field, and the getters only return what it stored, so they hold defaults
 * until it has run. Cells are read one after another from the reader position just past the
 * header. The three trailing tables are found from offsets added to tableLength.
 */
using System.Collections.Generic;

/// <summary>
/// Represents a record made of slices of paired entries.
/// </summary>
internal sealed class GridRecord : SizedObject
{
    private GlyphMap glyphMap;
    /// <summary>
    /// A zero here means cells carry no first entry; secondRefId works the same way for the second
    /// entry.
    /// </summary>
    private ushort firstRefId;
    private ushort secondRefId;
    private IndexTable startTable;
    private IndexTable endTable;
    private int sliceCount;
    private int itemsPerSlice;
    private List<GridSlice> slices = new List<GridSlice>();

    internal GridRecord(long offset, int length)
        : base(offset, length)
    {
    }

    /// <summary>
    /// Gets the glyph map.
    /// </summary>
    public GlyphMap GetTableLength()
    {
        return this.glyphMap;
    }

    /// <summary>
    /// Gets the first reference id.
    /// </summary>
    public ushort FirstRefId()
    {
        return this.firstRefId;
    }

    /// <summary>
    /// Gets the second reference id.
    /// </summary>
    public ushort SecondRefId()
    {
        return this.secondRefId;
    }

    /// <summary>
    /// Gets the start table.
    /// </summary>
    public IndexTable StartTable()
    {
        return this.startTable;
    }

    /// <summary>
    /// Gets the end table.
    /// </summary>
    public IndexTable EndTable()
    {
        return this.endTable;
    }

    /// <summary>
    /// Gets the number of slices.
    /// </summary>
    public int SliceCount()
    {
        return this.sliceCount;
    }

    /// <summary>
    /// Gets the number of items in each slice.
    /// </summary>
    public int ItemsPerSlice()
    {
        return this.itemsPerSlice;
    }

    /// <summary>
    /// Gets the slices.
    /// </summary>
    public GridSlice[] GetSlices()
    {
        // ToArray returns a new array, so changing it leaves the record's list unchanged.
        return this.slices.ToArray();
    }

    internal override string Describe
    {
        get
        {
            return StringTable.Get(2013335537);
        }
    }

    internal override void ReadFrom(TableReader reader)
    {
        // The header starts two bytes past tableLength; the seek is skipped when the reader is
        // already there.
        if (reader.GetPosition() != (long)(tableLength + 2u))
        {
            reader.Seek((long)(tableLength + 2u));
        }

        ushort mapOffset = reader.ReadUInt16();
        this.firstRefId = reader.ReadUInt16();
        this.secondRefId = reader.ReadUInt16();
        ushort startTableOffset = reader.ReadUInt16();
        ushort endTableOffset = reader.ReadUInt16();
        this.sliceCount = reader.ReadUInt16();
        this.itemsPerSlice = reader.ReadUInt16();

        // Reads sliceCount times itemsPerSlice cells in order. For example, 2 slices of 3 items
        // with both ids nonzero read 12 entries, first then second for each cell.
        for (int i = 0; i < this.sliceCount; i++)
        {
            var cells = new List<GridCell>();
            for (int j = 0; j < this.itemsPerSlice; j++)
            {
                CompositeGlyphData first = null;
                if (this.firstRefId != 0)
                {
                    // Each entry starts at the reader's current position, so the cells must be
                    // read in exactly this order.
                    first = BinaryTableEntry.ReadTable<CompositeGlyphData>(new CompositeGlyphData(this.firstRefId, reader.GetPosition(), tableLength, true), reader);
                }

                CompositeGlyphData second = null;
                if (this.secondRefId != 0)
                {
                    second = BinaryTableEntry.ReadTable<CompositeGlyphData>(new CompositeGlyphData(this.secondRefId, reader.GetPosition(), tableLength, true), reader);
                }

                cells.Add(new GridCell(first, second));
            }

            this.slices.Add(new GridSlice(cells));
        }

        // These are built from tableLength and the stored header offsets rather than the current
        // position, and are read only after all cells.
        this.glyphMap = BinaryTableEntry.ReadTable<GlyphMap>(new GlyphMap((long)tableLength, (long)mapOffset), reader);
        this.startTable = BinaryTableEntry.ReadTable<IndexTable>(new IndexTable(tableLength, startTableOffset), reader);
        this.endTable = BinaryTableEntry.ReadTable<IndexTable>(new IndexTable(tableLength, endTableOffset), reader);
    }
}
