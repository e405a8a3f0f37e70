/// <summary>
/// Character map subtable that maps a contiguous range of codes to glyph indices.
/// </summary>
internal sealed class RangeLookupTable : CmapSubtable
{
    private ushort firstCode;

    private ushort entryCount;

    private ushort[] glyphIds;

    /// <summary>
    /// Initializes a new instance of the RangeLookupTable class. 
    /// </summary>
    internal RangeLookupTable(CmapHeader2 reader) : base(3, 1, reader)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RangeLookupTable class. 
    /// </summary>
    /// <param name="platformId"> Platform identifier.</param>
    /// <param name="encodingId"> Encoding identifier.</param>
    /// <param name="reader">Base reader.</param>
    internal RangeLookupTable(ushort platformId, ushort encodingId, CmapHeader2 reader) : base(platformId, encodingId, reader)
    {
    }

    /// <summary>
    /// Reads the subtable data.
    /// </summary>
    /// <param name="reader">Reader positioned at the subtable data.</param>
    internal override void ReadFields(DataReader reader)
    {
        // The first two 16-bit fields are skipped; the rest must be read in this order.
        reader.ihl();
        reader.ihl();
        this.firstCode = reader.ihl();
        this.entryCount = reader.ihl();
        this.glyphIds = new ushort[(int)this.entryCount];
        for (int i = 0; i < (int)this.entryCount; i++)
        {
            this.glyphIds[i] = reader.ihl();
        }
        base.ReadFields(reader);
    }

    /// <summary>
    /// Maps a code to a glyph index.
    /// </summary>
    /// <param name="oldID">Code to map from.</param>
    /// <returns>Glyph index, or 0 if the code is out of range.</returns>
    public override int LookUp(int oldID)
    {
        // Codes map from firstCode to firstCode + entryCount - 1, summed in int so it cannot wrap;
        // with firstCode 32 and three entries, 34 maps to glyphIds[2], while 35 or any negative
        // code gives 0.
        if (oldID < (int)this.firstCode || oldID >= (int)(this.firstCode + this.entryCount))
        {
            return 0;
        }
        return (int)this.glyphIds[oldID - (int)this.firstCode];
    }
}
