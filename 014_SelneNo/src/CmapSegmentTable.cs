/// <summary>
/// Maps character codes to glyph indices for one contiguous run of codes. Visit reads the run's
/// first code, its length and one 16-bit glyph index per code, then hands the reader to the base
/// class. GetIndex looks codes up by their offset from the first code, and GetIndices lists the
/// codes the run covers.
/// </summary>
internal sealed class CmapSegmentTable : PlatformEncodingRecord {
    private ushort firstCode;
    private ushort entryCount;
    private ushort[] glyphIndices;

    internal CmapSegmentTable(BlockDirectory directory) : base((ushort)3, (ushort)1, directory) {
    }

    internal CmapSegmentTable(ushort platformId, ushort encodingId, BlockDirectory directory) : base(platformId, encodingId, directory) {
    }

    internal override void Visit(BigEndianReader5 reader) {
        // The first two 16-bit fields are read and discarded.
        reader.ReadUInt16();
        reader.ReadUInt16();
        this.firstCode = reader.ReadUInt16();
        this.entryCount = reader.ReadUInt16();
        this.glyphIndices = new ushort[(int)this.entryCount];
        for(int index = 0; index < this.entryCount; ++index) {
            this.glyphIndices[index] = reader.ReadUInt16();
        }

        base.Visit(reader);
    }

    /// <summary>
    /// Codes in [firstCode, firstCode + entryCount) index the array by offset. Example: firstCode
    /// 32 and entryCount 3 map code 33 to glyphIndices[1], while code 35 returns 0.
    /// </summary>
    public override uint GetIndex(uint code) {
        if(code >= this.firstCode && (long)((ulong)code) < (long)this.firstCode + (long)this.entryCount) {
            return (uint)this.glyphIndices[(int)code - (int)this.firstCode];
        } else {
            return 0u;
        }
    }

    /// <summary>
    /// Returns the covered character codes themselves, not glyph indices; an entryCount of 0 gives
    /// an empty list.
    /// </summary>
    public override System.Collections.Generic.List<uint> GetIndices() {
        System.Collections.Generic.List<uint> indices = new System.Collections.Generic.List<uint>();
        for(uint end = (uint)((uint)(this.firstCode + this.entryCount) > uint.MaxValue ? -1 : this.firstCode + this.entryCount), code = this.firstCode; code < end; ++code) {
            indices.Add(code);
        }

        return indices;
    }
}
