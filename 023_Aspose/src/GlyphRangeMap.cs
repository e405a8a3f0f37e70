/*
 * Reads a run of ushort glyph ids for consecutive codes starting at firstCode and maps a code to
 * its id by offset.
 */
using System.Collections.Generic;

#nullable disable

internal sealed class GlyphRangeMap : CmapSubtable
{
    #region fields
    private ushort[] glyphIds;
    private uint firstCode;
    private uint entryCount;
    #endregion

    #region constructors
    internal GlyphRangeMap(ushort platform, ushort encoding, CmapHeader2 header)
        : base(platform, encoding, header)
    {
    }
    #endregion

    #region methods
    internal override void ReadFrom(DataReader r)
    {
        // The first two values are read only to move the reader past them.
        r.ihg();
        r.ihg();
        this.firstCode = r.ihg();
        this.entryCount = r.ihg();
        List<ushort> ids = new List<ushort>();
        for (uint i = 0; i < this.entryCount; i++) ids.Add(r.ihl());
        this.glyphIds = ids.ToArray();
        base.ReadFrom(r);
    }

    public override int Lookup(int glyph)
    {
        // With firstCode 32 and entryCount 3, codes 32 to 34 hit indexes 0 to 2 and code 35
        // returns 0.
        if (glyph < this.firstCode || glyph >= (this.firstCode + this.entryCount)) return 0;
        return this.glyphIds[glyph - this.firstCode];
    }
    #endregion
}
