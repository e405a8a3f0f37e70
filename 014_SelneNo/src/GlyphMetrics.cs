/*
 * Holds a fixed-layout record of glyph measurements and moves it between a binary stream and these
 * fields. WriteBody reads every field in one fixed order. When the resource is new,
 * SerializeAndChecksum writes the same order after LoadFromStream recomputes the extent, bound and
 * spacing fields from the source's records, its tail values and each page's bounds; otherwise
 * serialization falls to the base class. CopyFrom copies every field from another GlyphMetrics,
 * and the internal setters change single values.
 */
using System.IO;

/// <inheritdoc/>
internal sealed class GlyphMetrics : ResourceSerializer
{
    private float m_version;
    private ushort m_weight;
    private ushort m_maxExtent;
    private short m_minExtent;
    private short m_ascender;
    private short m_descender;
    private short m_lineGap;
    private short m_format;
    private short m_spacing;
    private short m_maxBound;
    private short m_kerning;
    private short m_offset;
    private short m_caretOffset;

    /// <summary>
    /// A new instance starts with version 1, which SerializeAndChecksum writes as a fixed-point
    /// value unless WriteBody or CopyFrom has replaced it.
    /// </summary>
    internal GlyphMetrics(ElementContext context, FontFile5 font)
        : base(context, font) => this.m_version = 1;

    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    /// <returns>This method returns the string value.</returns>
    public static string GetTagName() => StringDecoder.DecodeString(312653266);

    /// <summary>Gets the weight.</summary>
    /// <returns>This method returns the ushort value.</returns>
    public ushort GetWeight() => this.m_weight;

    internal void SetWeight(ushort value) => this.m_weight = value;

    /// <summary>Gets the maximum extent.</summary>
    /// <returns>This method returns the ushort value.</returns>
    public ushort GetMaxExtent() => this.m_maxExtent;

    /// <summary>Gets the spacing.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetSpacing() => this.m_spacing;

    internal void SetSpacing(short value) => this.m_spacing = value;

    /// <summary>Gets the minimum extent.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetMinExtent() => this.m_minExtent;

    internal void SetMinExtent(short value) => this.m_minExtent = value;

    /// <summary>Gets the maximum bound.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetMaxBound() => this.m_maxBound;

    internal void SetMaxBound(short value) => this.m_maxBound = value;

    /// <summary>Gets the ascender.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetAscender() => this.m_ascender;

    internal void SetAscender(short value) => this.m_ascender = value;

    /// <summary>Gets the descender.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetDescender() => this.m_descender;

    internal void SetDescender(short value) => this.m_descender = value;

    /// <summary>Gets the line gap.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetLineGap() => this.m_lineGap;

    /// <summary>Gets the offset.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetOffset() => this.m_offset;

    /// <summary>Gets the kerning.</summary>
    /// <returns>This method returns the short value.</returns>
    public short GetKerning() => this.m_kerning;

    /// <inheritdoc />
    internal override void WriteBody(BinaryStreamReader reader)
    {
        // The reader is moved to the position GetByteCount gives before reading. The reads below
        // must keep the same order and widths as the writes in SerializeAndChecksum, or every
        // field after the first mismatch loads from the wrong bytes.
        reader.Seek(GetByteCount());
        m_version = reader.ReadFixed();
        m_ascender = reader.ReadShort();
        m_descender = reader.ReadShort();
        m_lineGap = reader.ReadShort();
        m_maxExtent = reader.ReadUShort();
        m_minExtent = reader.ReadShort();
        m_spacing = reader.ReadShort();
        m_maxBound = reader.ReadShort();
        m_kerning = reader.ReadInt16();
        m_offset = reader.ReadInt16();
        m_caretOffset = reader.ReadInt16();
        // Four 16-bit values sit between the caret offset and the format field; they are read only
        // to advance the stream and are then discarded.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        m_format = reader.ReadInt16();
        m_weight = reader.ReadUInt16();
        // The base class's WriteBody runs only after every field of this class has been read.
        base.WriteBody(reader);
    }

    /// <summary>
    /// Serializes the values to a byte array.
    /// </summary>
    /// <param name="rawData">The raw data.</param>
    /// <param name="size">The raw data size.</param>
    /// <param name="blockSize">The raw data block size.</param>
    internal override void SerializeAndChecksum(out byte[] rawData, out uint size, out uint blockSize)
    {
        if (this.IsNew())
        {
            using (var dataStream = new MemoryStream())
            {
                using (var writer = new BinaryStreamWriter2(dataStream, true))
                {
                    // Max extent, min extent, spacing and max bound are recomputed from the source
                    // before writing, so on this path any value set earlier through SetMinExtent,
                    // SetSpacing or SetMaxBound is overwritten.
                    this.LoadFromStream();
                    writer.WriteFixedFloat(m_version);
                    writer.WriteShort(m_ascender);
                    writer.WriteShort(m_descender);
                    writer.WriteShort(m_lineGap);
                    writer.WriteUShort(m_maxExtent);
                    writer.WriteShort(m_minExtent);
                    writer.WriteShort(m_spacing);
                    writer.WriteShort(m_maxBound);
                    writer.WriteInt16(m_kerning);
                    writer.WriteInt16(m_offset);
                    writer.WriteInt16(m_caretOffset);
                    // The four discarded slots are written as zero, which keeps the layout that
                    // WriteBody expects.
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(m_format);
                    writer.WriteUInt16(m_weight);
                    // PadAndFinish fills rawData, size and blockSize while the writer and the
                    // stream are both still open inside the using blocks.
                    this.PadAndFinish(writer, dataStream, out rawData, out size, out blockSize);
                }
            }

            return;
        }

        base.SerializeAndChecksum(out rawData, out size, out blockSize);
    }

    /// <inheritdoc/>
    internal override void CopyFrom(ResourceSerializer obj)
    {
        // A null source is ignored and leaves every field unchanged, while a source of any other
        // type throws ParseException2.
        if (obj == null)
        {
            return;
        }

        if (!(obj is GlyphMetrics sourceObj))
        {
            throw new ParseException2(StringDecoder.DecodeString(312477782));
        }

        // Caret offset and format are copied too, even though this class shows no getter for them.
        this.m_version = sourceObj.m_version;
        this.m_weight = sourceObj.GetWeight();
        this.m_maxExtent = sourceObj.m_maxExtent;
        this.m_minExtent = sourceObj.m_minExtent;
        this.m_ascender = sourceObj.m_ascender;
        this.m_descender = sourceObj.m_descender;
        this.m_lineGap = sourceObj.m_lineGap;
        this.m_format = sourceObj.m_format;
        this.m_spacing = sourceObj.m_spacing;
        this.m_maxBound = sourceObj.m_maxBound;
        this.m_kerning = sourceObj.m_kerning;
        this.m_offset = sourceObj.GetOffset();
        this.m_caretOffset = sourceObj.m_caretOffset;
    }

    /// <summary>
    /// Min extent and spacing start at short.MaxValue so that the first real value always replaces
    /// them. The finally block turns a value still at that start into 0, which also covers a null
    /// bpbv() and the early return below.
    /// </summary>
    private void LoadFromStream()
    {
        m_maxExtent = 0;
        m_maxBound = 0;
        m_minExtent = short.MaxValue;
        m_spacing = short.MaxValue;

        try
        {
            if (GetSource().bpbv() != null)
            {
                // With exactly one record, its index stands for every entry, and its bearing and
                // the first tail value are compared.
                if (GetSource().bpbv().GetRecords().acuu() == 1)
                {
                    var record = GetSource().bpbv().GetRecords().acuv(0);
                    m_maxExtent = record.GetIndex();
                    m_minExtent = record.GetValue();

                    // An empty tail leaves the record's bearing as the min extent.
                    if (GetSource().bpbv().GetTail().Length != 0 && GetSource().bpbv().GetTail()[0] < m_minExtent)
                    {
                        m_minExtent = GetSource().bpbv().GetTail()[0];
                    }

                    // For example, an index of 500 and a value of 20, with a tail start of 10,
                    // give a min extent of 10 and a spacing of 490. Max bound stays 0 in this
                    // case.
                    m_spacing = (short)(m_maxExtent - m_minExtent);
                    return;
                }

                // The loop runs bpbl().ckra() times. Indices covered by a record update all four
                // values, and later indices read the tail array counting from zero.
                for (var index = 0; index < GetSource().bpbl().ckra(); index++)
                {
                    var page = GetContext().crwl().__n489ac0d4a0c32c38db0a3a81((uint)index);
                    if (index <= GetSource().bpbv().GetRecords().acuu() - 1)
                    {
                        var advance = GetSource().bpbv().GetRecords().acuv(index).GetIndex();
                        var bearing = GetSource().bpbv().GetRecords().acuv(index).GetValue();
                        if (advance > m_maxExtent)
                        {
                            m_maxExtent = advance;
                        }

                        if (bearing < m_minExtent)
                        {
                            m_minExtent = bearing;
                        }

                        // The width is brzx() minus brzt() of the page's colb(). For example,
                        // advance 600, bearing 50 and a width of 400 (500 minus 100) give 150 here
                        // and 450 as the extent below.
                        double rightBearing = advance - bearing - (page.colb().brzx() - page.colb().brzt());
                        if (rightBearing < m_spacing)
                        {
                            // The cast back to short drops any fraction of the double.
                            m_spacing = (short)rightBearing;
                        }

                        double extent = bearing + (page.colb().brzx() - page.colb().brzt());
                        if (extent > m_maxBound)
                        {
                            m_maxBound = (short)extent;
                        }
                    }
                    else
                    {
                        // With 5 records, index 7 compares tail element 2; the range check skips
                        // indices past the end of the tail.
                        var tailIndex = index - GetSource().bpbv().GetRecords().acuu();
                        if (tailIndex >= 0 && tailIndex < GetSource().bpbv().GetTail().Length && GetSource().bpbv().GetTail()[tailIndex] < m_minExtent)
                        {
                            m_minExtent = GetSource().bpbv().GetTail()[tailIndex];
                        }
                    }
                }
            }
        }
        finally
        {
            if (m_minExtent == short.MaxValue)
            {
                m_minExtent = 0;
            }

            if (m_spacing == short.MaxValue)
            {
                m_spacing = 0;
            }
        }
    }
}
