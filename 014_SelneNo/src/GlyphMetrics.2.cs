/// <summary>
/// Holds a font table of line and extent metrics: a 32-bit fixed version plus 16-bit fields.
/// ReadFields reads them from big-endian table data, and ReadDecompressedData writes them back in
/// the same order, with four zero words in place of the skipped ones. When the table is
/// stream-backed, writing first calls RecalculateMetrics, which rebuilds the maximum advance, the
/// minimum bearings and the maximum extent from the CFF table, the per-glyph bounds and the
/// GetMaxProfile().cmlv() bound. AssignFrom copies every field from another instance of this type.
/// </summary>
internal sealed class GlyphMetrics : DataBlock4 {
    private float version;
    private ushort metricCount;
    private ushort advanceWidthMax;
    private short minLeftBearing;
    private short ascender;
    private short descender;
    private short lineGap;
    private short metricDataFormat;
    private short minRightBearing;
    private short maxExtent;
    private short caretSlopeRise;
    private short caretSlopeRun;
    private short caretOffset;

    /// <summary>
    /// Starts a table built in memory at version 1.0; the context-based constructor leaves version
    /// at 0 until ReadFields runs.
    /// </summary>
    internal GlyphMetrics(FontFile font, TrueTypeFont owner) : base(font, owner) {
        this.version = 1f;
    }

    internal GlyphMetrics(LayoutContext context, uint checksum, uint offset, uint length) : base(context, checksum, offset, length) {
    }

    public static string TypeTag() {
        return StringTable.GetString(1523050781);
    }

    /// <summary>
    /// Returns the unsigned count read from the header's final field, the same value SetFlags
    /// stores.
    /// </summary>
    public ushort GetFlags() {
        return this.metricCount;
    }

    internal void SetFlags(ushort value) {
        this.metricCount = value;
    }

    public ushort GetMaxX() {
        return this.advanceWidthMax;
    }

    public short GetMinEdge() {
        return this.minRightBearing;
    }

    internal void SetMinEdge(short value) {
        this.minRightBearing = value;
    }

    public short GetMinBound() {
        return this.minLeftBearing;
    }

    internal void SetMinBound(short value) {
        this.minLeftBearing = value;
    }

    public short GetMaxEdge() {
        return this.maxExtent;
    }

    internal void SetMaxEdge(short value) {
        this.maxExtent = value;
    }

    /// <summary>
    /// GetXOffset, GetYOffset and GetZOffset expose ascender, descender and lineGap respectively.
    /// </summary>
    public short GetXOffset() {
        return this.ascender;
    }

    internal void SetXOffset(short value) {
        this.ascender = value;
    }

    public short GetYOffset() {
        return this.descender;
    }

    internal void SetYOffset(short value) {
        this.descender = value;
    }

    public short GetZOffset() {
        return this.lineGap;
    }

    /// <summary>
    /// GetExtraB returns caretSlopeRun and GetExtraA returns caretSlopeRise.
    /// </summary>
    public short GetExtraB() {
        return this.caretSlopeRun;
    }

    public short GetExtraA() {
        return this.caretSlopeRise;
    }

    /// <summary>
    /// Field order here must match the writes in ReadDecompressedData, since both walk the same
    /// byte layout.
    /// </summary>
    internal override void ReadFields(BigEndianReader5 reader) {
        // Seeks to this table's data start so the result does not depend on where the reader was
        // left.
        reader.Seek(this.GetDataStart());
        this.version = reader.ReadFixed32();
        this.ascender = reader.ReadShortValue();
        this.descender = reader.ReadShortValue();
        this.lineGap = reader.ReadShortValue();
        this.advanceWidthMax = reader.ReadUShortValue();
        this.minLeftBearing = reader.ReadShortValue();
        this.minRightBearing = reader.ReadShortValue();
        this.maxExtent = reader.ReadShortValue();
        this.caretSlopeRise = reader.ReadInt16();
        this.caretSlopeRun = reader.ReadInt16();
        this.caretOffset = reader.ReadInt16();
        // Four 16-bit words are read only to step past them; ReadDecompressedData writes zeros in
        // their place.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        this.metricDataFormat = reader.ReadInt16();
        this.metricCount = reader.ReadUInt16();
        base.ReadFields(reader);
    }

    /// <summary>
    /// Produces the serialized bytes, checksum and length: a stream-backed table is rebuilt from
    /// its fields, and anything else falls back to the base data.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] data, out uint checksum, out uint length) {
        if (this.IsStreamBacked()) {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                using (ByteSink sink = new ByteSink(stream, true)) {
                    // Recalculating before writing makes the written maximum advance, minimum
                    // bearings and maximum extent reflect the current glyph data rather than the
                    // values read earlier.
                    this.RecalculateMetrics();
                    sink.WriteFixed32(this.version);
                    sink.WriteInt16Value(this.ascender);
                    sink.WriteInt16Value(this.descender);
                    sink.WriteInt16Value(this.lineGap);
                    sink.WriteUInt16Value(this.advanceWidthMax);
                    sink.WriteInt16Value(this.minLeftBearing);
                    sink.WriteInt16Value(this.minRightBearing);
                    sink.WriteInt16Value(this.maxExtent);
                    sink.WriteInt16(this.caretSlopeRise);
                    sink.WriteInt16(this.caretSlopeRun);
                    sink.WriteInt16(this.caretOffset);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(0);
                    sink.WriteInt16(this.metricDataFormat);
                    sink.WriteUInt16(this.metricCount);
                    this.PadAndFinish(sink, stream, out data, out checksum, out length);
                    return;
                }
            }
        }

        base.ReadDecompressedData(out data, out checksum, out length);
    }

    internal override void AssignFrom(DataBlock4 other) {
        // A null source leaves this table unchanged; a source of another table type throws
        // ExceptionBase.
        if (other == null) {
            return;
        }

        var source = other as GlyphMetrics;
        if (source == null) {
            throw new ExceptionBase(StringTable.GetString(1522881681));
        }

        this.version = source.version;
        this.metricCount = source.GetFlags();
        this.advanceWidthMax = source.advanceWidthMax;
        this.minLeftBearing = source.minLeftBearing;
        this.ascender = source.ascender;
        this.descender = source.descender;
        this.lineGap = source.lineGap;
        this.metricDataFormat = source.metricDataFormat;
        this.minRightBearing = source.minRightBearing;
        this.maxExtent = source.maxExtent;
        this.caretSlopeRise = source.caretSlopeRise;
        this.caretSlopeRun = source.GetExtraB();
        this.caretOffset = source.caretOffset;
    }

    /// <summary>
    /// Rebuilds advanceWidthMax, minLeftBearing, minRightBearing and maxExtent. Without a CFF table
    /// all four end as 0, because the finally block turns the untouched markers into 0.
    /// </summary>
    private void RecalculateMetrics() {
        this.advanceWidthMax = 0;
        this.maxExtent = 0;
        // 32767, the largest short, marks both minimum bearings as not yet seen, so any real
        // bearing replaces it.
        this.minLeftBearing = 32767;
        this.minRightBearing = 32767;
        try {
            if (this.GetSource().GetCffTable() != null) {
                // With exactly one metric entry, its advance is the maximum, and its bearing and
                // the first tail bearing give the minimum. The right bearing is derived as advance
                // minus left bearing, for example 1000 - 50 = 950.
                if (this.GetSource().GetCffTable().agqo().agrc() == 1) {
                    this.advanceWidthMax = this.GetSource().GetCffTable().agqo().agrd(0).agqx();
                    this.minLeftBearing = this.GetSource().GetCffTable().agqo().agrd(0).agqz();
                    if (this.GetSource().GetCffTable().agqp().Length != 0) {
                        if (this.GetSource().GetCffTable().agqp()[0] < this.minLeftBearing) {
                            this.minLeftBearing = this.GetSource().GetCffTable().agqp()[0];
                        }
                    }

                    this.minRightBearing = ((short)(this.advanceWidthMax - this.minLeftBearing));
                    // maxExtent stays 0 on this path.
                    return;
                }
                else {
                    int index;
                    // Walks every glyph index below GetMaxProfile().cmlv(). Indexes covered by
                    // agqo() entries update all four values; later ones update only the left
                    // bearing.
                    for (index = 0; index < this.GetSource().GetMaxProfile().cmlv(); ++index) {
                        var glyph = this.GetContainer().GetLayout().GetGlyphByIndex(((uint)index));
                        if (index <= this.GetSource().GetCffTable().agqo().agrc() - 1) {
                            ushort advance = this.GetSource().GetCffTable().agqo().agrd(index).agqx();
                            short bearing = this.GetSource().GetCffTable().agqo().agrd(index).agqz();
                            if (this.GetSource().GetCffTable().agqo().agrd(index).agqx() > this.advanceWidthMax) {
                                this.advanceWidthMax = advance;
                            }

                            if (bearing < this.minLeftBearing) {
                                this.minLeftBearing = bearing;
                            }

                            // Right bearing is advance minus bearing minus the bounds width (adpg
                            // minus adpc): for advance 600, bearing 40 and width 500 it is 60.
                            double rightBearing = advance - bearing - (glyph.GetBounds().adpg() - glyph.GetBounds().adpc());
                            if (rightBearing < this.minRightBearing) {
                                this.minRightBearing = ((short)rightBearing);
                            }

                            // Extent is bearing plus bounds width: 40 + 500 = 540 in the same
                            // example.
                            double extent = bearing + (glyph.GetBounds().adpg() - glyph.GetBounds().adpc());
                            if (extent > this.maxExtent) {
                                this.maxExtent = ((short)extent);
                            }
                        }
                        else {
                            // Indexes past the agrc() entries read agqp() at index - agrc(): for
                            // agrc() = 3, glyph 5 reads agqp()[2]. Out-of-range positions are
                            // skipped.
                            int bearingIndex = index - this.GetSource().GetCffTable().agqo().agrc();
                            if (bearingIndex >= 0 && bearingIndex < this.GetSource().GetCffTable().agqp().Length && this.GetSource().GetCffTable().agqp()[bearingIndex] < this.minLeftBearing) {
                                this.minLeftBearing = this.GetSource().GetCffTable().agqp()[bearingIndex];
                            }
                        }
                    }
                }
            }
        }
        finally {
            // Runs even on the early single-entry return or on an exception, replacing any bearing
            // still at the marker with 0.
            if (this.minLeftBearing == 32767) {
                this.minLeftBearing = 0;
            }

            if (this.minRightBearing == 32767) {
                this.minRightBearing = 0;
            }
        }
    }
}
