/*
 * Reads and writes TrueType glyf-style glyph outlines. Reads go GetGlyph → ReadGlyph, which picks
 * the container's per-glyph output or one buffer of all serialized glyphs, → ReadGlyphCore, which
 * takes metrics from GetCffTable() and then decodes a simple glyph or a composite, recursing into
 * components. Writing starts with Reset, which empties this table and the related offset, count
 * and metric tables; MergeGlyphs or AppendGlyphs then call SerializeGlyph and RegisterGlyph per
 * glyph. glyphData, glyphIndices and cachedSource are shared: each append clears cachedSource and
 * maps the glyph's key to its new index.
 */
using System;
using System.Collections.Generic;

using System.Text;
/// <summary>
/// Glyph i spans offsets[i] to offsets[i+1] of GetGlyphOffsets(), relative to GetDataOffset();
/// after Reset a glyph's index is its position in glyphData.
/// </summary>
internal class GlyphTable : DataBlock4
{
    /// <summary>
    /// Concatenation of glyphData built on demand by BuildCachedSource; reset to null whenever
    /// glyphData changes, so the next read rebuilds it.
    /// </summary>
    private StreamSource2 cachedSource;
    /// <summary>
    /// Encoded bytes of each glyph in index order; ReadDecompressedData and BuildCachedSource write
    /// them back to back.
    /// </summary>
    private List<byte[]> glyphData = new List<byte[]>();
    /// <summary>
    /// Maps a GetGlyphKey key to a glyph index, so SerializeGlyph encodes a glyph once and
    /// composites can look up their components' indices.
    /// </summary>
    private Dictionary<string, ushort> glyphIndices = new Dictionary<string, ushort>();
    private struct GlyphListWrapper
    {
        private GlyphTable.Contour contour;
        public GlyphListWrapper(GlyphTable.Contour contour) { this.contour = contour; }
    }
    /// <summary>
    /// One closed outline from BuildContours: points in drawing order, each a delta from the point
    /// before it.
    /// </summary>
    internal sealed class Contour : List<GlyphTable.GlyphPoint>
    {
        public Contour() { }
    }
    /// <summary>
    /// Flags holds bit 1 for an on-curve point; DeltaX and DeltaY are relative to the previous
    /// point, which may lie in an earlier contour.
    /// </summary>
    internal struct GlyphPoint
    {
        public byte Flags;
        public int DeltaX;
        public int DeltaY;
    }
    internal GlyphTable(FontFile font, TrueTypeFont owner) : base(font, owner) { }
    internal GlyphTable(LayoutContext context, uint tag, uint offset, uint length) : base(context, tag, offset, length) { }
    public static string TableTag()
    {
        return StringTable.GetString(1523050944);
    }
    /// <summary>
    /// The bound is the max-profile value that RegisterGlyph raises by one per glyph and Reset sets
    /// to 0.
    /// </summary>
    public virtual bool IsValidIndex(int index)
    {
        return index >= 0 && index < GetSource().GetMaxProfile().GetFlags();
    }
    public virtual Drawable GetGlyph(uint index)
    {
        // The range check applies only when the container's flags are zero; otherwise an
        // out-of-range index still reaches ReadGlyph.
        if ((int)GetContainer().GetFlags() == 0 && index >= GetSource().GetMaxProfile().GetFlags())
            return null;
        return ReadGlyph((int)index);
    }
    /// <summary>
    /// Adds each direct component index of a composite glyph to components once; components of
    /// components are not followed, and simple or empty glyphs add nothing.
    /// </summary>
    internal void CollectComponents(int glyphIndex, ObservableList components)
    {
        using (BigEndianReader5 reader = new BigEndianReader5(GetContainer().GetOutputAt(glyphIndex)))
        {
            int skip;
            ushort flags;
            uint start = GetSource().GetGlyphOffsets().arth()[glyphIndex];
            UIntValue component;
            uint end = GetSource().GetGlyphOffsets().arth()[glyphIndex + 1];
            // Equal offsets mean the glyph has no data.
            if (Math.Abs((int)(end - start)) <= 0)
                return;
            reader.Seek(GetDataOffset() + start);
            short contourCount = reader.ReadInt16();
            // A non-negative contour count marks a simple glyph, which has no components.
            if (contourCount >= 0)
            {
                return;
            }
            // Skips the four int16 bounds values after the contour count.
            reader.Seek(reader.GetPosition() + 8);
            do
            {
                flags = reader.ReadUInt16();
                component = new UIntValue(reader.ReadUInt16());
                if (!components.ContainsItem(component))
                {
                    components.AddItem(component);
                }
                // Bit 32 (more components) clear means this record was the last, so the loop ends
                // before computing a skip.
                if ((flags & 32) == 0)
                    return;
                // The skip covers the rest of the record: arguments take 4 bytes with bit 1, else
                // 2; then one F2Dot14 scale (bit 8, 2 bytes), two (bit 64, 4) or a 2x2 matrix (bit
                // 128, 8). Example: flags 41 (bits 1, 8, 32) skips 4 + 2 = 6 bytes.
                if ((flags & 1) != 0)
                    skip = 4;
                else
                    skip = 2;
                if ((flags & 8) != 0)
                    skip = skip + 2;
                else if ((flags & 64) != 0)
                    skip = skip + 4;
                if ((flags & 128) != 0)
                    skip = skip + 8;
                reader.Seek(reader.GetPosition() + skip);
            }
            while ((flags & 32) != 0);
        }
    }
    /// <summary>
    /// Applies the post table's rotation to the result. A truncated glyph is reported through
    /// ErrorReporter and replaced by an empty Drawable of kind 1, the kind ReadGlyphCore also sets
    /// when the composite count reaches 50.
    /// </summary>
    private Drawable ReadGlyph(int index)
    {
        Drawable glyph;
        StreamSource2 source;
        // After Reset the table is stream-backed, so reads come from the concatenated serialized
        // glyphs rather than the container.
        if (!IsStreamBacked())
            source = GetContainer().GetOutputAt(index);
        else
            source = BuildCachedSource();
        using (BigEndianReader5 reader = new BigEndianReader5(source))
        {
            // depth is shared by reference through every recursive ReadGlyphCore and
            // ReadCompositeGlyph call of this read.
            int depth = 0;
            try
            {
                ReadGlyphCore(reader, index, out glyph, ref depth);
                glyph.SetRotation((int)GetSource().GetPostTable().bkpr());
            }
            catch (System.IO.EndOfStreamException ex)
            {
                ErrorReporter.apdz(string.Format(StringTable.GetString(1522881782), index, ex.ToString()));
                glyph = new Drawable();
                glyph.SetRotation((int)GetSource().GetPostTable().bkpr());
                glyph.SetKind((ShapeKind)1);
            }
        }
        return glyph;
    }
    /// <summary>
    /// Metrics are looked up first, then the header and outline are decoded; an empty byte range
    /// yields an empty outline carrying the same metrics.
    /// </summary>
    private void ReadGlyphCore(BigEndianReader5 reader, int index, out Drawable glyph, ref int depth)
    {
        double sideBearing;
        BoundsBox bounds;
        double advance;
        uint start;
        int trailingIndex, extraIndex;
        uint end;
        // An EntryTreeAdapter hands out one source per glyph, so that glyph's data spans the whole
        // reader.
        if (GetContainer() is EntryTreeAdapter)
        {
            start = 0;
            end = (uint)reader.GetLength();
        }
        else
        {
            start = GetSource().GetGlyphOffsets().arth()[index];
            end = GetSource().GetGlyphOffsets().arth()[index + 1];
        }
        sideBearing = 0d;
        double topBearing = 0d;
        advance = 0d;
        double top = 0d;
        bounds = new BoundsBox();
        sideBearing = 0d;
        topBearing = 0d;
        // With a single entry every glyph shares its advance and takes trailing value 0 as side
        // bearing; an index inside the entries uses that entry's key and value; a later index
        // below the glyph count uses the last key and trailing value index minus entry count (3
        // entries, index 5 → trailing value 2). Past the glyph count, GetMaxX of the kerning table
        // supplies the advance. Unmatched cases leave 0.
        if (GetSource().GetCffTable() != null)
        {
            if (GetSource().GetCffTable().GetEntries().agrc() == 1)
            {
                advance = GetSource().GetCffTable().GetEntries().agrd(0).GetKey();
                if (GetSource().GetCffTable().GetTrailingValues().Length != 0)
                {
                    sideBearing = GetSource().GetCffTable().GetTrailingValues()[0];
                }
            }
            else if (index <= GetSource().GetCffTable().GetEntries().agrc() - 1)
            {
                advance = GetSource().GetCffTable().GetEntries().agrd(index).GetKey();
                sideBearing = GetSource().GetCffTable().GetEntries().agrd(index).GetValue();
            }
            else if (index < GetSource().GetMaxProfile().GetFlags())
            {
                advance = GetSource().GetCffTable().GetLastKey();
                trailingIndex = index - GetSource().GetCffTable().GetEntries().agrc();
                if (trailingIndex >= 0 && trailingIndex < GetSource().GetCffTable().GetTrailingValues().Length)
                {
                    sideBearing = GetSource().GetCffTable().GetTrailingValues()[trailingIndex];
                }
            }
            else if (GetSource().GetKerningTable() != null)
            {
                advance = GetSource().GetKerningTable().GetMaxX();
                extraIndex = index - GetSource().GetCffTable().GetEntries().agrc();
                if (extraIndex >= 0 && extraIndex < GetSource().GetCffTable().GetTrailingValues().Length)
                {
                    sideBearing = GetSource().GetCffTable().GetTrailingValues()[extraIndex];
                }
            }
        }
        // Header: contour count, then xMin, yMin, xMax, yMax as int16.
        if (Math.Abs((int)(end - start)) > 0)
        {
            reader.Seek(GetDataOffset() + start);
            short contourCount = reader.ReadInt16();
            short yMin;
            CompositeGlyph composite;
            short xMin = reader.ReadShortValue();
            yMin = reader.ReadShortValue();
            short xMax = reader.ReadShortValue();
            short yMax = reader.ReadShortValue();
            bounds = new BoundsBox();
            bounds.SetLeft(xMin);
            bounds.SetRight(xMax);
            // Top gets yMin and Bottom yMax; SerializeGlyph writes them back in this order.
            bounds.SetTop(yMin);
            bounds.SetBottom(yMax);
            // top is yMin; topBearing stays 0 for every glyph.
            top = yMin;
            // Negative counts mark a composite; SerializeGlyph writes -1.
            if (contourCount > -1)
            {
                glyph = new Drawable();
                ReadSimpleGlyph(reader, index, glyph, start, contourCount);
            }
            else
            {
                composite = new CompositeGlyph();
                glyph = composite;
                ReadCompositeGlyph(reader, index, ref depth, composite);
                // Once the composite count reaches 50 the glyph is marked kind 1, whatever
                // components were collected.
                if (depth >= 50)
                {
                    glyph.SetKind((ShapeKind)1);
                }
            }
        }
        else
        {
            // An empty range still gets a style with empty raw data, so it has a key.
            glyph = new Drawable();
            glyph.SetStyle(new Drawable.PathStyle(GetContainer(), new UIntValue((uint)index), new byte[0]));
            AccumulationBuffer emptyBuffer = AccumulationBuffer.Create();
            glyph.SetGeometry(emptyBuffer);
        }
        glyph.SetMinX(sideBearing);
        glyph.SetMinY(topBearing);
        glyph.SetX(advance);
        glyph.SetY(top);
        glyph.SetBounds(bounds);
    }
    /// <summary>
    /// Decodes end points, instructions, flags and coordinates into an AccumulationBuffer, then
    /// keeps the raw bytes from header to last coordinate as the style's data so SerializeGlyph can
    /// copy them unchanged.
    /// </summary>
    private void ReadSimpleGlyph(BigEndianReader5 reader, int index, Drawable glyph, uint start, short contourCount)
    {
        AccumulationBuffer buffer;
        // Zero contours: an empty buffer and no style set here.
        if (contourCount == 0)
        {
            buffer = AccumulationBuffer.Create();
            glyph.SetGeometry(buffer);
            return;
        }
        buffer = AccumulationBuffer.CreateEmpty();
        glyph.SetGeometry(buffer);
        // PointCount receives the contour count, not the number of points.
        buffer.PointCount = contourCount;
        buffer.ContourEnds = new ushort[contourCount];
        int xIndex, yIndex, flagIndex;
        short[] xDeltas, yDeltas;
        int endIndex;
        for (endIndex = 0; endIndex < contourCount; endIndex++)
        {
            buffer.ContourEnds[endIndex] = reader.ReadUInt16();
        }
        int hintIndex;
        byte flag;
        int repeatIndex;
        ushort hintLength = reader.ReadUInt16();
        byte[] hints = new byte[hintLength];
        for (hintIndex = 0; hintIndex < hintLength; hintIndex++)
        {
            hints[hintIndex] = reader.ReadByteChecked();
        }
        buffer.PointHints = hints;
        buffer.ActiveCount = 0;
        // The point count is the largest end point plus one, whatever their order; ends {3, 7}
        // give 8 points.
        foreach (ushort contourEnd in buffer.ContourEnds)
        {
            if (buffer.ActiveCount < contourEnd)
                buffer.ActiveCount = contourEnd;
        }
        buffer.ActiveCount++;
        buffer.ContourStarts = new bool[buffer.ActiveCount];
        buffer.ContourClosed = new bool[buffer.ActiveCount];
        buffer.PointFlags = new byte[buffer.ActiveCount];
        for (flagIndex = 0; flagIndex < buffer.ActiveCount; flagIndex++)
        {
            flag = reader.ReadByteChecked();
            buffer.PointFlags[flagIndex] = flag;
            // Bit 8 repeats this flag for as many following points as the next byte says; the
            // repeat stops at the last point, so a large count cannot run past the array.
            if ((flag & 8) != 0)
            {
                int repeatCount = reader.ReadByteChecked();
                for (repeatIndex = 0; repeatIndex < repeatCount && flagIndex + 1 < buffer.ActiveCount; repeatIndex++)
                {
                    flagIndex++;
                    buffer.PointFlags[flagIndex] = flag;
                }
            }
        }
        xDeltas = new short[buffer.ActiveCount];
        buffer.XCoords = new double[buffer.ActiveCount];
        for (xIndex = 0; xIndex < buffer.ActiveCount; xIndex++)
        {
            // Bit 2 means a one-byte delta whose sign comes from bit 16 (set is positive); without
            // bit 2, bit 16 means a delta of 0, else a signed int16 follows.
            if ((buffer.PointFlags[xIndex] & 2) != 0)
            {
                if ((buffer.PointFlags[xIndex] & 16) != 0)
                {
                    xDeltas[xIndex] = reader.ReadByteChecked();
                }
                else
                {
                    xDeltas[xIndex] = (short)(-reader.ReadByteChecked());
                }
            }
            else if ((buffer.PointFlags[xIndex] & 16) != 0)
            {
                xDeltas[xIndex] = 0;
            }
            else
            {
                xDeltas[xIndex] = reader.ReadInt16();
            }
            // Coordinates are running sums of deltas; deltas 10, -3, 0 give 10, 7, 7.
            if (xIndex == 0)
            {
                buffer.XCoords[xIndex] = xDeltas[xIndex];
            }
            else
            {
                buffer.XCoords[xIndex] = xDeltas[xIndex] + buffer.XCoords[xIndex - 1];
            }
        }
        yDeltas = new short[buffer.ActiveCount];
        buffer.YCoords = new double[buffer.ActiveCount];
        for (yIndex = 0; yIndex < buffer.ActiveCount; yIndex++)
        {
            // Same scheme as x, with bit 4 for a one-byte delta and bit 32 for its sign or a zero
            // delta.
            if ((buffer.PointFlags[yIndex] & 4) != 0)
            {
                if ((buffer.PointFlags[yIndex] & 32) != 0)
                {
                    yDeltas[yIndex] = reader.ReadByteChecked();
                }
                else
                {
                    yDeltas[yIndex] = (short)(-reader.ReadByteChecked());
                }
            }
            else if ((buffer.PointFlags[yIndex] & 32) != 0)
            {
                yDeltas[yIndex] = 0;
            }
            else
            {
                yDeltas[yIndex] = reader.ReadInt16();
            }
            if (yIndex == 0)
            {
                buffer.YCoords[yIndex] = yDeltas[yIndex];
            }
            else
            {
                buffer.YCoords[yIndex] = yDeltas[yIndex] + buffer.YCoords[yIndex - 1];
            }
        }
        // Rewinds to the glyph start and copies everything read; bytes after the last coordinate
        // are left out.
        uint endPosition = (uint)reader.GetPosition();
        reader.Seek(GetDataOffset() + start);
        byte[] rawData = reader.ReadBytes((int)(endPosition - (GetDataOffset() + start)));
        glyph.SetStyle(new Drawable.PathStyle(GetContainer(), new UIntValue((uint)index), rawData));
    }
    /// <summary>
    /// Default-style glyphs have no key, so they never count as present.
    /// </summary>
    internal bool HasGlyph(Drawable glyph)
    {
        if (glyph.GetStyle() == Drawable.PathStyle.Default)
            return false;
        string key = GetGlyphKey(glyph);
        return glyphIndices.ContainsKey(key);
    }
    /// <summary>
    /// The dictionary throws when the key is absent or null.
    /// </summary>
    internal ushort GetGlyphIndex(Drawable glyph)
    {
        string key = GetGlyphKey(glyph);
        ushort glyphIndex = glyphIndices[key];
        return glyphIndex;
    }
    /// <summary>
    /// Reads component records until one lacks bit 32, decoding each component glyph and storing it
    /// with its transform, flags and arguments. depth rises by one per call and is never lowered,
    /// so it counts every composite read under one ReadGlyph; at 50 the loop stops before reading
    /// another component glyph.
    /// </summary>
    private void ReadCompositeGlyph(BigEndianReader5 reader, int index, ref int depth, CompositeGlyph composite)
    {
        depth = depth + 1;
        AffineMatrix3 transform;
        ushort flags;
        BlockDecoder decoder;
        ushort componentIndex;
        int hintIndex;
        short argX, argY;
        byte[] hints;
        do
        {
            flags = reader.ReadUInt16();
            componentIndex = reader.ReadUInt16();
            transform = new AffineMatrix3();
            // Bit 1: arguments are int16; otherwise signed bytes.
            if ((flags & 1) != 0)
            {
                argX = reader.ReadInt16();
                argY = reader.ReadInt16();
            }
            else
            {
                argX = reader.ReadSByteChecked();
                argY = reader.ReadSByteChecked();
            }
            // Bit 8 gives one uniform scale, bit 64 separate x and y scales, bit 128 a full 2x2
            // matrix; the first set bit in this order wins.
            if ((flags & 8) != 0)
            {
                transform.SetM11(reader.ReadF2Dot14());
                transform.SetM22(transform.GetM11());
            }
            else if ((flags & 64) != 0)
            {
                transform.SetM11(reader.ReadF2Dot14());
                transform.SetM22(reader.ReadF2Dot14());
            }
            else if ((flags & 128) != 0)
            {
                transform.SetM11(reader.ReadF2Dot14());
                transform.SetM12(reader.ReadF2Dot14());
                transform.SetM21(reader.ReadF2Dot14());
                transform.SetM22(reader.ReadF2Dot14());
            }
            // Offset factors are each row's larger absolute entry, doubled when |M11| equals |M21|
            // (or |M12| equals |M22| for y), then multiplied by the arguments under bit 2.
            // Example: M11 = M22 = 0.5, M12 = M21 = 0, argX 100 gives OffsetX 50. Without bit 2
            // the bare factors remain.
            transform.SetOffsetX(Math.Max(Math.Abs(transform.GetM11()), Math.Abs(transform.GetM12())));
            transform.SetOffsetY(Math.Max(Math.Abs(transform.GetM21()), Math.Abs(transform.GetM22())));
            if (Math.Abs(Math.Abs(transform.GetM11()) - Math.Abs(transform.GetM21())) <= 0)
                transform.SetOffsetX(2 * transform.GetOffsetX());
            if (Math.Abs(Math.Abs(transform.GetM12()) - Math.Abs(transform.GetM22())) <= 0)
                transform.SetOffsetY(2 * transform.GetOffsetY());
            if ((flags & 2) != 0)
            {
                transform.SetOffsetX(transform.GetOffsetX() * argX);
                transform.SetOffsetY(transform.GetOffsetY() * argY);
            }
            Drawable componentGlyph;
            StreamSource2 componentSource;
            // Saved so the reader can come back here after a recursive read seeks to another
            // glyph.
            long position = reader.GetPosition();
            // Tested after the record is consumed; flags keep this record's value for the bit 256
            // test below.
            if (depth >= 50)
            {
                break;
            }
            // A component naming the glyph itself is skipped.
            if (index != componentIndex)
            {
                componentGlyph = null;
                if (GetContainer() is EntryTreeAdapter)
                {
                    componentSource = ((EntryTreeAdapter)GetContainer()).GetOutputAt(componentIndex);
                    // A missing per-glyph source leaves componentGlyph null, so the component is
                    // left out.
                    if (componentSource != null)
                    {
                        using (BigEndianReader5 componentReader = new BigEndianReader5(componentSource))
                        {
                            ReadGlyphCore(componentReader, componentIndex, out componentGlyph, ref depth);
                        }
                    }
                }
                else
                {
                    // All glyphs share this reader here, so the component read seeks away and
                    // position restores it.
                    ReadGlyphCore(reader, (int)componentIndex, out componentGlyph, ref depth);
                }
                if (componentGlyph != null)
                {
                    composite.aimq().Add(new GlyphComponent(componentGlyph, transform, flags, argX, argY));
                }
            }
            reader.Seek(position);
        }
        while ((flags & 32) != 0);
        // Bit 256 on the last record means instructions follow: an int16 length, then that many
        // bytes.
        if ((flags & 256) != 0)
        {
            hints = new byte[reader.ReadInt16()];
            for (hintIndex = 0; hintIndex < hints.Length; hintIndex++)
            {
                hints[hintIndex] = reader.ReadByteChecked();
            }
            ((AccumulationBuffer)composite.GetGeometry()).PointHints = hints;
            // An exception here goes to the service locator's policy only when the current locale
            // is chch; otherwise it propagates.
            try
            {
                if (GetContainer().GetLayout().IsUsable())
                {
                    decoder = new BlockDecoder(GetSource().GetGposTable().diar(), GetSource().GetGposTable().GetContainer());
                    decoder.ahip(); decoder.ahii.dhbf(composite);
                    decoder = new BlockDecoder(composite, GetContainer(), decoder.ahii);
                    decoder.ahip();
                }
            }
            catch (Exception ex)
            {
                if (LocalizationHub.Current().GetLocale() == LocalizationHub.Locale.chch)
                {
                    ServiceLocator.Instance().GetPolicy().xio().bmjs(ex);
                }
                else
                { throw; }
            }
        }
        // Raw data is null; SerializeGlyph re-encodes composites instead of copying.
        composite.SetStyle(new Drawable.PathStyle(GetContainer(), new UIntValue((uint)index), null));
    }
    /// <summary>
    /// Maps the key to the glyph id in the pen, whereas SerializeGlyph maps it to the position in
    /// glyphData. A default-style glyph has a null key, which the dictionary rejects.
    /// </summary>
    internal string AddGlyph(Drawable glyph)
    {
        string key = GetGlyphKey(glyph);
        glyphIndices[key] = (ushort)((UIntValue)glyph.GetStyle().GetPen()).GetValue();
        return key;
    }
    internal void RemoveGlyph(string key)
    {
        glyphIndices.Remove(key);
    }
    /// <summary>
    /// Appends the encoded glyph and sets added true, or returns the stored bytes with added false
    /// when the key is already mapped. A glyph without a key is appended every time and stays
    /// unmapped.
    /// </summary>
    internal void SerializeGlyph(Drawable glyph, out byte[] data, out bool added)
    {
        ByteSink compositeWriter, simpleWriter;
        ushort flags;
        GlyphComponent component;
        string key = GetGlyphKey(glyph);
        byte[] hints;
        CompositeGlyph composite;
        int componentNumber;
        List<Contour> contours;
        bool hasHints;
        AccumulationBuffer buffer;
        System.IO.MemoryStream compositeStream;
        int compositeHintIndex;
        System.IO.MemoryStream simpleStream;
        int simpleHintIndex, flagIndex, xIndex, yIndex, pointTotal;
        short argX, argY;
        string componentKey;
        ushort componentGlyphIndex;
        GlyphPoint flagPoint, xPoint, yPoint;
        ushort existingIndex;
        if (key == null || !glyphIndices.ContainsKey(key))
        {
            // Kind 1 glyphs are stored as zero bytes.
            if (glyph.GetKind() == (ShapeKind)1)
            {
                data = new byte[0];
                glyphData.Add(data);
                cachedSource = null;
                added = true;
                if (key != null)
                {
                    glyphIndices[key] = (ushort)(glyphData.Count - 1);
                }
                return;
            }
            hasHints = false;
            hints = null;
            buffer = glyph.GetGeometry() as AccumulationBuffer;
            // Hints are taken only from an AccumulationBuffer geometry with non-empty PointHints.
            if (buffer != null && buffer.PointHints != null && buffer.PointHints.Length != 0)
            {
                hasHints = true;
                hints = buffer.PointHints;
            }
            composite = glyph as CompositeGlyph;
            // Encode anew for composites, default-style glyphs, a container without parent, or a
            // glyph from another source; otherwise the raw bytes ReadSimpleGlyph kept are copied
            // below.
            if (composite != null || GetContainer().GetParent() == null || glyph.GetStyle() == Drawable.PathStyle.Default || !IsSameSource(GetContainer().GetParent(), glyph.GetStyle().GetBrush()))
            {
                // A composite with no components falls to the simple encoder.
                if (composite != null && composite.aimq().Count > 0)
                {
                    compositeStream = new System.IO.MemoryStream();
                    try
                    {
                        using (compositeWriter = new ByteSink(compositeStream))
                        {
                            compositeWriter.WriteInt16(-1);
                            compositeWriter.WriteInt16((short)glyph.GetBounds().GetLeft());
                            compositeWriter.WriteInt16((short)glyph.GetBounds().GetTop());
                            compositeWriter.WriteInt16((short)glyph.GetBounds().GetRight());
                            compositeWriter.WriteInt16((short)glyph.GetBounds().GetBottom());
                            for (componentNumber = 0; componentNumber < composite.aimq().Count; componentNumber++)
                            {
                                component = composite.aimq()[componentNumber];
                                flags = 0;
                                if ((component.asis() & 1) != 0)
                                    flags |= 1;
                                // Every component is written with bit 128 and four F2Dot14 values,
                                // whatever scale form it was read with; bits 1 and 2 carry over.
                                flags |= 128;
                                if ((component.asis() & 2) != 0)
                                    flags |= 2;
                                // Bit 32 goes on all but the last record; bit 256 goes on the last
                                // only when hints exist.
                                if (componentNumber < composite.aimq().Count - 1)
                                {
                                    flags |= 32;
                                }
                                else if (hasHints)
                                {
                                    flags |= 256;
                                }
                                compositeWriter.WriteUInt16(flags);
                                componentKey = GetGlyphKey(composite.aimq()[componentNumber].asiq());
                                // Each component glyph must already have a key in glyphIndices,
                                // i.e. have been serialized earlier, or this lookup throws.
                                componentGlyphIndex = glyphIndices[componentKey];
                                compositeWriter.WriteUInt16(componentGlyphIndex);
                                argX = component.asit();
                                argY = component.asiu();
                                if ((flags & 1) != 0)
                                {
                                    compositeWriter.WriteInt16(argX);
                                    compositeWriter.WriteInt16(argY);
                                }
                                else
                                {
                                    // Without bit 1 each argument is truncated to one byte.
                                    compositeWriter.WriteByte((byte)argX);
                                    compositeWriter.WriteByte((byte)argY);
                                }
                                compositeWriter.WriteFixed2Dot14(component.asir().GetM11());
                                compositeWriter.WriteFixed2Dot14(component.asir().GetM12());
                                compositeWriter.WriteFixed2Dot14(component.asir().GetM21());
                                compositeWriter.WriteFixed2Dot14(component.asir().GetM22());
                            }
                            if (hasHints)
                            {
                                compositeWriter.WriteUInt16((ushort)hints.Length);
                                for (compositeHintIndex = 0; compositeHintIndex < hints.Length; compositeHintIndex++)
                                {
                                    compositeWriter.WriteUInt8(hints[compositeHintIndex]);
                                }
                            }
                        }
                        // MemoryStream.ToArray still works after Close.
                        compositeStream.Close();
                        data = compositeStream.ToArray();
                    }
                    finally
                    {
                        if (compositeStream != null)
                            ((IDisposable)(compositeStream)).Dispose();
                    }
                }
                else
                {
                    // Every point is encoded at full width: flags hold only bit 1, so bits 2, 4,
                    // 8, 16 and 32 stay clear and a reader takes each delta as an int16, matching
                    // the writes below.
                    contours = BuildContours(glyph.GetNodes());
                    simpleStream = new System.IO.MemoryStream();
                    try
                    {
                        using (simpleWriter = new ByteSink(simpleStream))
                        {
                            // No contours: nothing is written and data is empty.
                            if (contours.Count > 0)
                            {
                                simpleWriter.WriteInt16((short)contours.Count);
                                simpleWriter.WriteInt16((short)glyph.GetBounds().GetLeft());
                                simpleWriter.WriteInt16((short)glyph.GetBounds().GetTop());
                                simpleWriter.WriteInt16((short)glyph.GetBounds().GetRight());
                                simpleWriter.WriteInt16((short)glyph.GetBounds().GetBottom());
                                pointTotal = 0;
                                // End points are running point totals minus one; contours of 4 and
                                // 3 points give 3 and 6.
                                foreach (Contour endContour in contours)
                                {
                                    pointTotal = pointTotal + endContour.Count;
                                    simpleWriter.WriteUInt16((ushort)(pointTotal - 1));
                                }
                                if (!hasHints)
                                {
                                    simpleWriter.WriteUInt16(0);
                                }
                                else
                                {
                                    simpleWriter.WriteUInt16((ushort)hints.Length);
                                    for (simpleHintIndex = 0; simpleHintIndex < hints.Length; simpleHintIndex++)
                                    {
                                        simpleWriter.WriteUInt8(hints[simpleHintIndex]);
                                    }
                                }
                                foreach (Contour flagContour in contours)
                                {
                                    for (flagIndex = 0; flagIndex < flagContour.Count; flagIndex++)
                                    {
                                        flagPoint = flagContour[flagIndex];
                                        simpleWriter.WriteUInt8(flagPoint.Flags);
                                    }
                                }
                                foreach (Contour xContour in contours)
                                {
                                    for (xIndex = 0; xIndex < xContour.Count; xIndex++)
                                    {
                                        xPoint = xContour[xIndex];
                                        simpleWriter.WriteInt16((short)xPoint.DeltaX);
                                    }
                                }
                                foreach (Contour yContour in contours)
                                {
                                    for (yIndex = 0; yIndex < yContour.Count; yIndex++)
                                    {
                                        yPoint = yContour[yIndex];
                                        simpleWriter.WriteInt16((short)yPoint.DeltaY);
                                    }
                                }
                            }
                        }
                        simpleStream.Close();
                        data = simpleStream.ToArray();
                    }
                    finally
                    {
                        if (simpleStream != null)
                            ((IDisposable)(simpleStream)).Dispose();
                    }
                }
            }
            else
            {
                // Same source: reuse the bytes ReadSimpleGlyph captured.
                data = glyph.GetStyle().GetDash();
            }
            // The new glyph's index is glyphData.Count - 1; clearing cachedSource makes the next
            // BuildCachedSource include it.
            glyphData.Add(data);
            cachedSource = null;
            added = true;
            if (key != null)
            {
                glyphIndices[key] = (ushort)(glyphData.Count - 1);
            }
        }
        else
        {
            existingIndex = glyphIndices[key];
            data = glyphData[existingIndex];
            added = false;
        }
    }
    /// <summary>
    /// The key combines the brush's hash code with the pen's glyph id, so glyphs agreeing in both
    /// share a key; default-style glyphs get null.
    /// </summary>
    private static string GetGlyphKey(Drawable glyph)
    {
        if (glyph.GetStyle() == Drawable.PathStyle.Default)
            return null;
        int sourceHash = glyph.GetStyle().GetBrush().GetHashCode();
        uint glyphId = ((UIntValue)glyph.GetStyle().GetPen()).GetValue();
        return string.Format(StringTable.GetString(1522884072), sourceHash, glyphId);
    }
    /// <summary>
    /// Stores the point as a delta from (lastX, lastY), then moves that reference to the point.
    /// </summary>
    private static void AddPoint(Contour contour, int x, int y, byte flags, ref int lastX, ref int lastY)
    {
        GlyphPoint point;
        point.Flags = 0;
        point.DeltaX = 0;
        point.DeltaY = 0;
        point.Flags |= flags;
        point.DeltaX = x - lastX;
        point.DeltaY = y - lastY;
        contour.Add(point);
        lastX = x;
        lastY = y;
    }
    /// <summary>
    /// ClosePathSegment ends the current contour and the next item opens a new one. lastX and lastY
    /// carry across contours, so a contour's first point is relative to the previous contour's end,
    /// and the very first to (0, 0). An item of an unhandled type still opens a contour, which may
    /// stay empty.
    /// </summary>
    internal static List<Contour> BuildContours(CloneableItemList items)
    {
        Contour current;
        TriangleBounds curve;
        List<Contour> contours = new List<Contour>();
        current = null;
        Point2D point;
        MutablePoint mutablePoint;
        int lastX = 0, lastY = 0;
        int startX, startY;
        foreach (ICloneablePath item in items.GetItems())
        {
            if (item is ClosePathSegment)
            {
                current = null;
                continue;
            }
            if (current == null)
            {
                current = new Contour();
                contours.Add(current);
            }
            // Point2D and MutablePoint become on-curve points (flag 1) with coordinates truncated
            // to int.
            if ((point = item as Point2D) != null)
            {
                AddPoint(current, (int)point.GetX(), (int)point.GetY(), 1, ref lastX, ref lastY);
            }
            else if ((mutablePoint = item as MutablePoint) != null)
            {
                AddPoint(current, (int)mutablePoint.GetX(), (int)mutablePoint.GetY(), 1, ref lastX, ref lastY);
            }
            else if ((curve = item as TriangleBounds) != null)
            {
                // A curve becomes two off-curve points, each 3/4 of the way from an end toward its
                // neighbouring control point, then its on-curve end. Example: start x 0, X1 40, X2
                // 80, X3 120 gives 30, 90, 120.
                startX = lastX;
                startY = lastY;
                AddPoint(current, (int)((curve.GetX1() * 3 + startX) / 4), (int)((curve.GetY1() * 3 + startY) / 4), 0, ref lastX, ref lastY);
                AddPoint(current, (int)((curve.GetX2() * 3 + curve.GetX3()) / 4), (int)((curve.GetY2() * 3 + curve.GetY3()) / 4), 0, ref lastX, ref lastY);
                AddPoint(current, (int)curve.GetX3(), (int)curve.GetY3(), 1, ref lastX, ref lastY);
            }
        }
        return contours;
    }
    /// <summary>
    /// Rebuilds the table from two key-sorted sets in ascending key order; on equal keys first's
    /// glyph is kept. Example: first {1, 3}, second {2, 3, 4} gives first[1], second[2], first[3],
    /// second[4]. New indices follow this order, not the keys.
    /// </summary>
    internal void MergeGlyphs(System.Collections.Generic.SortedDictionary<int, Drawable> first, System.Collections.Generic.SortedDictionary<int, Drawable> second)
    {
        // Must run first so offsets start as {0} and the counts at 0.
        Reset();
        System.Collections.Generic.IEnumerator<int> firstKeys = first.Keys.GetEnumerator(), secondKeys = second.Keys.GetEnumerator();
        if (first.Count == 0)
        {
            AppendGlyphs(second);
            return;
        }
        if (second.Count == 0)
        {
            AppendGlyphs(first);
            return;
        }
        bool firstHasMore = true, secondHasMore = true;
        int firstKey;
        // An exhausted side's key is set to int.MaxValue so every comparison favours the other
        // side.
        if (!firstKeys.MoveNext())
        {
            firstHasMore = false;
            firstKey = int.MaxValue;
        }
        else
            firstKey = firstKeys.Current;
        int secondKey;
        if (!secondKeys.MoveNext())
        {
            secondHasMore = false;
            secondKey = int.MaxValue;
        }
        else
            secondKey = secondKeys.Current;
        while (firstHasMore || secondHasMore)
        {
            if (firstHasMore && firstKey < secondKey)
            {
                if (secondHasMore)
                    secondKey = secondKeys.Current;
                while (firstKeys.Current < secondKey)
                {
                    byte[] data;
                    bool added;
                    SerializeGlyph(first[firstKeys.Current], out data, out added);
                    RegisterGlyph(first[firstKeys.Current], data);
                    if (!firstKeys.MoveNext())
                    {
                        firstHasMore = false;
                        firstKey = int.MaxValue;
                        break;
                    }
                }
                if (firstHasMore)
                    firstKey = firstKeys.Current;
            }
            else if (secondHasMore)
            {
                if (firstHasMore)
                    firstKey = firstKeys.Current;
                // A second key equal to the first's current key is skipped, so first wins ties.
                while (secondKeys.Current <= firstKey)
                {
                    byte[] data;
                    bool added;
                    if (secondKeys.Current < firstKey)
                    {
                        SerializeGlyph(second[secondKeys.Current], out data, out added);
                        RegisterGlyph(second[secondKeys.Current], data);
                    }
                    if (!secondKeys.MoveNext())
                    {
                        secondHasMore = false;
                        secondKey = int.MaxValue;
                        break;
                    }
                }
                if (secondHasMore)
                    secondKey = secondKeys.Current;
            }
        }
    }
    /// <summary>
    /// Serializes and registers each glyph in ascending key order.
    /// </summary>
    private void AppendGlyphs(System.Collections.Generic.SortedDictionary<int, Drawable> glyphs)
    {
        foreach (int glyphKey in glyphs.Keys)
        {
            byte[] data;
            bool added;
            SerializeGlyph(glyphs[glyphKey], out data, out added);
            RegisterGlyph(glyphs[glyphKey], data);
        }
    }
    /// <summary>
    /// Grows the tables by one glyph: end offset = last offset + data length ({0, 40} and 24 bytes
    /// → 64), kerning-table flags +1, a metric entry of X (advance) and MinX (side bearing)
    /// truncated to 16 bits, max-profile count +1. Needs at least one offset, as Reset provides.
    /// </summary>
    private void RegisterGlyph(Drawable glyph, byte[] data)
    {
        uint lastOffset = GetSource().GetGlyphOffsets().arth()[GetSource().GetGlyphOffsets().arth().Count - 1];
        GetSource().GetGlyphOffsets().arth().Add((uint)(lastOffset + data.Length));
        GlyphMetrics metrics = GetSource().GetKerningTable();
        metrics.SetFlags((ushort)(metrics.GetFlags() + 1));
        GetSource().GetCffTable().GetEntries().agrf(new PaletteRecord.PaletteEntry((ushort)glyph.GetX(), (short)glyph.GetMinX()));
        CadRenderSettings maxProfile = GetSource().GetMaxProfile();
        ushort glyphCount = maxProfile.GetFlags();
        maxProfile.SetFlags((ushort)(glyphCount + 1));
    }
    /// <summary>
    /// Empties this table, sets offsets to {0}, zeroes the counts, clears the metric entries and
    /// marks every related table and this one stream-backed, so later reads use serialized data.
    /// </summary>
    internal void Reset()
    {
        glyphData.Clear();
        cachedSource = null;
        glyphIndices.Clear();
        GetSource().GetGlyphOffsets().SetStreamBacked(true);
        GetSource().GetGlyphOffsets().arth().GetOffsetsList().Clear();
        GetSource().GetGlyphOffsets().arth().Add(0);
        GetSource().GetKerningTable().SetStreamBacked(true);
        GetSource().GetKerningTable().SetFlags(0);
        GetSource().GetCffTable().SetStreamBacked(true);
        GetSource().GetCffTable().GetEntries().agrg().Clear();
        GetSource().GetMaxProfile().SetStreamBacked(true);
        GetSource().GetMaxProfile().SetFlags(0);
        GetSource().GetPostTable().SetStreamBacked(true);
        SetStreamBacked(true);
    }
    internal void InvalidateCache()
    {
        cachedSource = null;
    }
    /// <summary>
    /// Stream-backed data starts at the first glyph, so offsets apply directly; otherwise they are
    /// relative to GetDataStart().
    /// </summary>
    private uint GetDataOffset()
    {
        if (!IsStreamBacked())
        {
            return GetDataStart();
        }
        else
            return 0;
    }
    /// <summary>
    /// When stream-backed, the output is the glyphs back to back in index order, matching
    /// RegisterGlyph's offsets; PadAndFinish yields data, checksum and length.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] data, out uint checksum, out uint length)
    {
        if (!IsStreamBacked())
        {
            base.ReadDecompressedData(out data, out checksum, out length);
            return;
        }
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            ByteSink writer = new ByteSink(stream, true);
            try
            {
                foreach (byte[] glyphBytes in glyphData)
                {
                    writer.WriteBytes(glyphBytes);
                }
                PadAndFinish(writer, stream, out data, out checksum, out length);
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)(writer)).Dispose();
            }
            return;
        }
    }
    /// <summary>
    /// Built once and reused until SerializeGlyph, Reset or InvalidateCache clears cachedSource.
    /// </summary>
    private StreamSource2 BuildCachedSource()
    {
        if (cachedSource != null)
            return cachedSource;
        byte[] buffer;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            using (ByteSink writer = new ByteSink(stream, true))
            {
                foreach (byte[] glyphBytes in glyphData)
                {
                    writer.WriteBytes(glyphBytes);
                }
            }
            // GetBuffer returns the stream's internal array, which can be longer than the bytes
            // written.
            buffer = stream.GetBuffer();
        }
        cachedSource = new ByteArrayStreamSource(buffer);
        return cachedSource;
    }
    /// <summary>
    /// Throws while nothing is cached, as after any append, Reset or InvalidateCache.
    /// </summary>
    internal StreamSource2 GetCachedDataOrThrow()
    {
        if (cachedSource == null)
            throw new System.Exception(StringTable.GetString(1522881728));
        return cachedSource;
    }
    /// <summary>
    /// True when both contexts have sources with equal aisn and aiso, both aisp streams are
    /// readable, seekable and equally long, and the layouts have equal headers and page counts.
    /// Stream contents are not compared; any null side gives false.
    /// </summary>
    private bool IsSameSource(LayoutContext first, LayoutContext second)
    {
        if (first == null || second == null)
            return false;
        if (first.GetSource() == null || second.GetSource() == null)
            return false;
        if (!System.Object.Equals(first.GetSource().aisn(), second.GetSource().aisn()))
            return false;
        if (!System.Object.Equals(first.GetSource().aiso(), second.GetSource().aiso()))
            return false;
        using (System.IO.Stream firstStream = first.GetSource().aisp().OpenStream())
        using (System.IO.Stream secondStream = second.GetSource().aisp().OpenStream())
        {
            if (!firstStream.CanRead || !secondStream.CanRead || !firstStream.CanSeek || !secondStream.CanSeek)
                return false;
            if (firstStream.Length != secondStream.Length)
                return false;
            if (!System.Object.Equals(first.GetLayout().GetHeader(), second.GetLayout().GetHeader()))
                return false;
            if (first.GetLayout().GetPageCount() != second.GetLayout().GetPageCount())
                return false;
            return true;
        }
    }
}
