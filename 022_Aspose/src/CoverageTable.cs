/// <summary>
/// Reads a record made of a coverage list, a count-prefixed glyph sequence, a second coverage list
/// and count-prefixed pairs of 16-bit values, then validates the pairs against the sequence count.
/// ReadFrom must run before the coverage and backtrack getters are used, because those lists are
/// null until then. All array getters return copies.
/// </summary>
internal sealed class CoverageTable : RecordBase {
    
    private System.Collections.Generic.List<ushort> coverageGlyphs;
    
    private System.Collections.Generic.List<ushort> backtrackGlyphs;
    
    private System.Collections.Generic.List<ushort> sequenceGlyphs = new System.Collections.Generic.List<ushort>();
    
    private System.Collections.Generic.List<UShortPair> records = new System.Collections.Generic.List<UShortPair>();
    
    internal CoverageTable(long offset) : 
            base(offset) {
    }
    
    public int GetCoverageCount() {
        return coverageGlyphs.Count;
    }
    
    public ushort[] GetCoverageGlyphs() {
        return coverageGlyphs.ToArray();
    }
    
    /// <summary>
    /// Adds back the one glyph that sequenceGlyphs does not store, so the result equals the count
    /// read from the data.
    /// </summary>
    public int GetSequenceCount() {
        return sequenceGlyphs.Count + 1;
    }
    
    public ushort[] GetSequenceGlyphs() {
        return this.sequenceGlyphs.ToArray();
    }
    
    public int GetBacktrackCount() {
        return this.backtrackGlyphs.Count;
    }
    
    public ushort[] GetBacktrackGlyphs() {
        return this.backtrackGlyphs.ToArray();
    }
    
    public int GetRecordCount() {
        return records.Count;
    }
    
    public UShortPair GetRecord(int index) {
        return this.records[index];
    }
    
    public UShortPair[] GetRecords() {
        return this.records.ToArray();
    }

    internal override void ReadFrom(BigEndianReader2 reader) {
        reader.SetPosition((long)offset);
        this.coverageGlyphs = ReadCoverage(reader);
        ushort sequenceCount = reader.ReadUInt16Raw();
        // Only count minus one glyphs follow the count. A count of 3 reads 2 glyphs; a count of 0
        // reads none, yet GetSequenceCount still reports 1.
        for (int i = 0; i < sequenceCount - 1; i++) {
            this.sequenceGlyphs.Add(reader.ReadUInt16Raw());
        }
        backtrackGlyphs = ReadCoverage(reader);
        ushort recordCount = reader.ReadUInt16Raw();
        for (int j = 0; j < recordCount; j++) {
            ushort first = reader.ReadUInt16Raw();
            ushort second = reader.ReadUInt16Raw();
            this.records.Add(new UShortPair(first, second));
        }
        RangeSegment.ValidateItems(this.records, GetSequenceCount());
    }
}
