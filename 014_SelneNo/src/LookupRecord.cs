/*
 * Holds ushort rows and a GlyphMap block, positioned by the data offset and length passed to
 * AttributeBase. The rows start as an empty list that callers fill through the reference GetRows
 * returns.
 */
using System.Collections.Generic;

internal sealed class LookupRecord : AttributeBase
{
    private GlyphMap block;
    private List<List<ushort>> rows = new List<List<ushort>>();

    internal LookupRecord(long dataOffset, int dataLength) : base(dataOffset, dataLength)
    {
    }

    public GlyphMap GetBlock()
    {
        return this.block;
    }

    public List<List<ushort>> GetRows()
    {
        return this.rows;
    }

    internal override string RecordName()
    {
        return StringTable.GetString(1522872036);
    }
}
