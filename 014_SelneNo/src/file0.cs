/*
 * Supplies custom font bytes on demand and writes the current session font in a compact container
 * form. FontRequestFactory wraps LoadFontData and its arguments in a DeferredCall. When that call
 * runs, the CustomFontSource delegate is invoked and each returned CustomFontData becomes a
 * ByteArrayStreamSource. FontFileWriter works on the font held by FontSession and emits two table
 * records. The first record's bytes are rebuilt by splitting every glyph across parallel memory
 * streams plus a per-glyph bitmap, then joining them after a header of their sizes. SaveContent
 * needs a session font with a head table to exist before it is called.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CustomFontHandler;

internal sealed class FontRequestFactory
{
    private readonly object[] _args;
    private readonly CustomFontSource _source;

    /// <summary>
    /// Both values are stored as given; with a null source, LoadFontData later returns null.
    /// </summary>
    public FontRequestFactory(CustomFontSource source, params object[] args)
    {
        _source = source;
        _args = args;
    }

    /// <summary>
    /// Only binds LoadFontData to the stored arguments; the font source is not called until the
    /// DeferredCall runs it.
    /// </summary>
    internal DeferredCall CreateRequest()
    {
        DeferredCall.ResultFactory thunk = new DeferredCall.ResultFactory(LoadFontData);
        return new DeferredCall(thunk, _args);
    }

    // Calls the CustomFontSource and converts the returned CustomFontData
    // instances into byte array sources.
    internal ByteArrayStreamSource[] LoadFontData(object[] args)
    {
        CustomFontData[] returnedFonts = null;

        // With no source, or when the source returns null, the result is null rather than an empty
        // array.
        if (_source != null)
        {
            try
            {
                // The source receives the arguments captured at construction.
                returnedFonts = _source(_args);
                if (returnedFonts != null)
                {
                    CustomFontData[] registered = returnedFonts;
                    // The converter delegate is built on first use and kept in a static field, so
                    // later loads reuse it.
                    Converter<CustomFontData, ByteArrayStreamSource> source = ConverterCache._quavalior;
                    if (source == null)
                    {
                        source = new Converter<CustomFontData, ByteArrayStreamSource>(ConverterCache.Instance.ConvertFontData);
                        ConverterCache._quavalior = source;
                    }
                    // ConvertAll keeps order and count: three font data entries give three stream
                    // sources.
                    return Array.ConvertAll<CustomFontData, ByteArrayStreamSource>(registered, source);
                }
            }
            catch (Exception ex)
            {
                // Failures in the source call or in the conversion both surface as a FontException
                // whose message is a fixed decoded prefix followed by the inner message.
                throw new FontException(StringDecoder.DecodeString(312610231) + ex.Message);
            }
        }
        return null;
    }

    /// <summary>
    /// Holds the shared converter: a static delegate set lazily and the single instance whose
    /// method it targets.
    /// </summary>
    [Serializable]
    private sealed class ConverterCache
    {
        public static Converter<CustomFontData, ByteArrayStreamSource> _quavalior;
        public static readonly ConverterCache Instance = new ConverterCache();

        internal ByteArrayStreamSource ConvertFontData(CustomFontData data)
        {
            CustomFontData fontData = data;
            // Each font data item maps to one stream source built from its FontData bytes.
            return new ByteArrayStreamSource(fontData.FontData, true);
        }
    }
}

/// <summary>
/// Writes the session font as two table records: a transformed glyph table, then a metrics table
/// that is recorded without bytes.
/// </summary>
internal sealed class FontFileWriter : BaseFontWriter
{
    private IPathSink _context;

    public FontFileWriter(FontFile5 writer, Stream output, DocumentBase.SaveOptions layout, IPathSink context)
        : base(writer, output, layout)
    {
        _context = context;
    }

    public override void SaveContent()
    {
        // Precondition: a current font with a head table, because WriteTables and BuildFontFile
        // read both without further checks.
        if (FontSession.GetCurrentFont() == null || FontSession.GetCurrentFont().GetHeadTable() == null)
        {
            throw new ContainerException(StringDecoder.DecodeString(312482826));
        }
        // The path entry is added before and removed after the base save, so the context holds it
        // only while content is written.
        _context.AddPath(null);
        base.SaveContent();
        _context.RemovePath(null);
    }

    protected override void WriteTables(MemoryStream output, BinaryStreamWriter2 directory, ref uint totalLength)
    {
        // Each record is written to the directory and its length added to the running total, so
        // the total sums both tables.
        TableModel.TableRecord record = BuildGlyphTable(output, FontSession.GetCurrentFont().Tables[StringDecoder.DecodeString(312653223)]);
        WriteTableRecord(record, directory);
        totalLength += record.GetLength();

        record = BuildMetricsTable(output, FontSession.GetCurrentFont().Tables[StringDecoder.DecodeString(312653242)]);
        WriteTableRecord(record, directory);
        totalLength += record.GetLength();
    }

    /// <summary>
    /// Writes only the transformed bytes to output. The record stores both the transformed length
    /// and the length of the table's normal serialization.
    /// </summary>
    protected TableModel.TableRecord BuildGlyphTable(MemoryStream output, ResourceSerializer table)
    {
        var data = new TableModel.TableRecord();
        FontFile2 glyphTable = table as FontFile2;
        BuildFontFile(glyphTable, out byte[] transformedData, out uint transformedLength);
        // The normal serialization is produced here only so its length can go into the record.
        table.SerializeAndChecksum(out byte[] originalData, out uint originalLength, out uint checksum);
        byte flags = GetTableFlags(StringDecoder.DecodeString(312653223));
        data.SetFlags(flags);
        data.SetTransformLength(transformedLength);
        data.SetOrigLength(originalLength);
        output.Write(transformedData, 0, transformedData.Length);
        return data;
    }

    protected TableModel.TableRecord BuildMetricsTable(MemoryStream output, ResourceSerializer table)
    {
        var data = new TableModel.TableRecord();
        // Only the normal length is recorded. A transform length of zero goes with no bytes being
        // written to output for this table.
        table.SerializeAndChecksum(out byte[] originalData, out uint originalLength, out uint checksum);
        byte flags = GetTableFlags(StringDecoder.DecodeString(312653242));
        data.SetFlags(flags);
        data.SetOrigLength(originalLength);
        data.SetTransformLength(0u);
        return data;
    }

    protected void BuildFontFile(FontFile2 font, out byte[] data, out uint length)
    {
        data = null;
        length = 0;

        // One presence flag per glyph id, later packed into the bitmap.
        int glyphCount = font.GetContext().GetMaxProfile().GetGlyphCount();
        bool[] presentGlyphs = new bool[glyphCount];

        using (MemoryStream indexData = new MemoryStream())
        using (MemoryStream flagData = new MemoryStream())
        using (MemoryStream coordData = new MemoryStream())
        using (MemoryStream lengthData = new MemoryStream())
        using (MemoryStream compositeData = new MemoryStream())
        using (MemoryStream extraData = new MemoryStream())
        using (MemoryStream boundsData = new MemoryStream())
        using (MemoryStream instructionData = new MemoryStream())
        {
            // The writers share one presence array and are filled glyph by glyph, so each stream
            // holds its part of every glyph in glyph-id order.
            GlyphStreams streams = new GlyphStreams(
                new BinaryStreamWriter2(indexData, false),
                new BinaryStreamWriter2(flagData, false),
                new BinaryStreamWriter2(coordData, false),
                new BinaryStreamWriter2(lengthData, false),
                new BinaryStreamWriter2(compositeData, false),
                new BinaryStreamWriter2(extraData, false),
                new BinaryStreamWriter2(boundsData, false),
                new BinaryStreamWriter2(instructionData, false),
                presentGlyphs);

            // Ids run from 0 to count minus 1; a missing glyph aborts the whole table, and its id
            // goes into the message.
            for (uint i = 0; i < glyphCount; i++)
            {
                CachedPage glyph = font.GetGlyph(i);
                if (glyph == null)
                {
                    throw new ContainerException(string.Format(StringDecoder.DecodeString(312482878), i));
                }

                WriteGlyph(glyph, i, streams);
            }

            // One bit per glyph, rounded up to whole 32-bit words: 100 glyphs give floor(131 / 32)
            // = 4 words, which is 16 bytes.
            uint bitmapLength = (uint)(4.0 * Math.Floor((glyphCount + 31) / 32.0));
            byte[] bitmap = new byte[(int)bitmapLength];
            FillBitmap(streams.presentGlyphs, bitmap);

            using (MemoryStream result = new MemoryStream())
            {
                using (BinaryStreamWriter2 header = new BinaryStreamWriter2(result, false))
                {
                    // Header: a zero fixed value, then the glyph count and the index-to-location
                    // format from the head table.
                    header.WriteFixedFloat(0f);
                    // The count is cast to ushort, so only counts up to 65535 fit.
                    header.WriteUInt16((ushort)glyphCount);
                    header.WriteUInt16((ushort)FontSession.GetCurrentFont().GetHeadTable().GetIndexToLocFormat());
                    // Seven 32-bit sizes follow in the order WriteTo appends the data. The sixth
                    // covers the bitmap plus the bounds together.
                    header.WriteFixed32((uint)lengthData.Length);
                    header.WriteFixed32((uint)coordData.Length);
                    header.WriteFixed32((uint)flagData.Length);
                    header.WriteFixed32((uint)indexData.Length);
                    header.WriteFixed32((uint)compositeData.Length);
                    header.WriteFixed32((uint)(bitmapLength + boundsData.Length));
                    header.WriteFixed32((uint)instructionData.Length);
                }

                result.Seek(0L, SeekOrigin.End);
                // The writers are left at their ends after writing. Seeking them back to zero is
                // needed because CopyTo copies from the current position.
                streams.ResetStreams();
                streams.WriteTo(result, bitmap, bitmapLength);
                result.Close();

                // MemoryStream.ToArray still returns the contents after Close.
                data = result.ToArray();
                length = (uint)data.Length;
            }
        }
    }

    /// <summary>
    /// Contour count comes first in the length stream: -1 marks a composite, and 0 ends the glyph
    /// with nothing else written.
    /// </summary>
    private void WriteGlyph(CachedPage glyph, uint glyphId, GlyphStreams streams)
    {
        TableModel.GlyphInfo info = GetGlyphInfo(glyph);
        if (!(glyph is MeshAggregate))
        {
            int contourCount = info.GetContourCount();
            streams.lengthStream.WriteInt16((short)contourCount);
            if (contourCount == 0)
            {
                return;
            }

            WriteSimpleGlyph(glyph, glyphId, info, streams);
            return;
        }

        streams.lengthStream.WriteInt16(-1);
        WriteCompositeGlyph(glyph as MeshAggregate, glyphId, info, streams);
    }

    /// <summary>
    /// Serialize a simple glyph.
    /// </summary>
    private void WriteSimpleGlyph(CachedPage glyph, uint glyphId,
                                  TableModel.GlyphInfo info,
                                  GlyphStreams streams)
    {
        // An empty outline must also have all-zero stored bounds; anything else is rejected.
        if (info.IsEmpty())
        {
            Quad glyphBounds = glyph.GetBounds();
            if (glyphBounds.GetFirstValue() != 0 || glyphBounds.GetThirdValue() != 0 || glyphBounds.GetSecondValue() != 0 || glyphBounds.GetFourthValue() != 0)
            {
                throw new ContainerException(StringDecoder.DecodeString(312483804));
            }
        }

        Quad bounds = info.GetBounds();
        // Bounds are written explicitly, and the glyph's bit set, only when the computed bounds
        // differ from the stored ones.
        if (!bounds.IsSameAs(glyph.GetBounds()))
        {
            streams.presentGlyphs[(int)glyphId] = true;
            streams.boundsStream.WriteInt16((short)bounds.GetFirstValue());
            streams.boundsStream.WriteInt16((short)bounds.GetSecondValue());
            streams.boundsStream.WriteInt16((short)bounds.GetThirdValue());
            streams.boundsStream.WriteInt16((short)bounds.GetFourthValue());
        }

        // Each contour's point count goes to the coordinate stream in the 255UInt16
        // variable-length form.
        ushort[] pointCounts = info.GetPointCounts();
        for (int i = 0; i < pointCounts.Length; i++)
        {
            Write255UInt16(pointCounts[i], streams.coordStream);
        }

        FontFile2.GlyphContour[] contours = info.GetContours();
        foreach (FontFile2.GlyphContour contour in contours)
        {
            WriteContour(contour, streams.flagStream, streams.indexStream);
        }

        byte[] instructions = info.GetInstructions();
        // Simple glyphs always record an instruction length, even zero, but write instruction
        // bytes only when there are any.
        Write255UInt16(instructions.Length, streams.indexStream);
        if (instructions.Length != 0)
        {
            streams.instructionStream.WriteBytes(instructions);
        }
    }

    /// <summary>
    /// Serialize a composite glyph.
    /// </summary>
    private void WriteCompositeGlyph(MeshAggregate glyph, uint glyphId,
                                     TableModel.GlyphInfo info,
                                     GlyphStreams streams)
    {
        // Composites always set their bitmap bit and store bounds explicitly.
        Quad bounds = glyph.GetBounds();
        streams.presentGlyphs[(int)glyphId] = true;
        streams.boundsStream.WriteInt16((short)bounds.GetFirstValue());
        streams.boundsStream.WriteInt16((short)bounds.GetSecondValue());
        streams.boundsStream.WriteInt16((short)bounds.GetThirdValue());
        streams.boundsStream.WriteInt16((short)bounds.GetFourthValue());

        byte[] instructions = info.GetInstructions();

        for (int p = 0; p < glyph.GetItems().Count; p++)
        {
            Descriptor part = glyph.GetItems()[p];
            ushort partFlags = 0;
            // Bits 1 and 2 of the part code become the words and xy-values flags; the two-by-two
            // flag is always set.
            if ((part.GetCode() & 1) != 0)
            {
                partFlags |= 1; // ARG_1_AND_2_ARE_WORDS
            }

            partFlags |= 128;   // WE_HAVE_A_TWO_BY_TWO

            if ((part.GetCode() & 2) != 0)
            {
                partFlags |= 2; // ARGS_ARE_XY_VALUES
            }

            // Every component but the last gets more-components. With three components and
            // instructions, parts 0 and 1 get 32 and part 2 gets 256.
            if (p < glyph.GetItems().Count - 1)
            {
                partFlags |= 32; // MORE_COMPONENTS
            }
            else if (instructions.Length != 0)
            {
                partFlags |= 256; // WE_HAVE_INSTRUCTIONS
            }

            streams.compositeStream.WriteUInt16(partFlags);
            // The component glyph index comes from the owner's reference key, and it must be a
            // PackedColor.
            PackedColor componentGlyphIndex = part.GetOwner().GetReference().GetKey() as PackedColor;
            if (componentGlyphIndex == null)
            {
                throw new ContainerException(string.Format(StringDecoder.DecodeString(312483715), glyphId));
            }
            streams.compositeStream.WriteUInt16((ushort)componentGlyphIndex.GetValue());

            short match1 = part.GetFirstValue();
            short match2 = part.GetSecondValue();
            // Arguments take two bytes each when the words flag is set, and are truncated to one
            // byte otherwise.
            if ((partFlags & 1) != 0)
            {
                streams.compositeStream.WriteInt16(match1);
                streams.compositeStream.WriteInt16(match2);
            }
            else
            {
                streams.compositeStream.WriteSingleByte((byte)match1);
                streams.compositeStream.WriteSingleByte((byte)match2);
            }

            // Four F2Dot14 matrix entries always follow, matching the two-by-two flag set above.
            streams.compositeStream.WriteF2Dot14(part.GetTarget().GetM11());
            streams.compositeStream.WriteF2Dot14(part.GetTarget().GetM12());
            streams.compositeStream.WriteF2Dot14(part.GetTarget().GetM21());
            streams.compositeStream.WriteF2Dot14(part.GetTarget().GetM22());
        }

        // Unlike simple glyphs, an instruction length is written only when instructions exist,
        // which flag 256 on the last component signals.
        if (instructions.Length != 0)
        {
            Write255UInt16(instructions.Length, streams.indexStream);
            streams.instructionStream.WriteBytes(instructions);
        }
    }

    /// <summary>
    /// Packs flags most significant bit first: glyph 10 sets bit 7 - 2 = 5 of byte 1, that is 0x20.
    /// </summary>
    private void FillBitmap(bool[] flags, byte[] bitmap)
    {
        for (int i = 0; i < flags.Length; i++)
        {
            if (flags[i])
            {
                int n = (int)Math.Floor(i / 8.0);
                int b = 7 - (i % 8);

                bitmap[n] = (byte)(bitmap[n] | (byte)Math.Pow(2, b));
            }
        }
    }

    /// <summary>
    /// Groups the per-part writers and the presence flags so the glyph writers and the final
    /// assembly share them.
    /// </summary>
    private sealed class GlyphStreams
    {
        public BinaryStreamWriter2 indexStream;
        public BinaryStreamWriter2 flagStream;
        public BinaryStreamWriter2 coordStream;
        public BinaryStreamWriter2 lengthStream;
        public BinaryStreamWriter2 compositeStream;
        public BinaryStreamWriter2 extraStream;
        public BinaryStreamWriter2 boundsStream;
        public BinaryStreamWriter2 instructionStream;
        public bool[] presentGlyphs;

        public GlyphStreams(BinaryStreamWriter2 index, BinaryStreamWriter2 flags, BinaryStreamWriter2 coords, BinaryStreamWriter2 lengths,
                            BinaryStreamWriter2 composites, BinaryStreamWriter2 extra, BinaryStreamWriter2 bounds, BinaryStreamWriter2 instructions,
                            bool[] present)
        {
            indexStream = index;
            flagStream = flags;
            coordStream = coords;
            lengthStream = lengths;
            compositeStream = composites;
            extraStream = extra;
            boundsStream = bounds;
            instructionStream = instructions;
            presentGlyphs = present;
        }

        public void ResetStreams()
        {
            lengthStream.SeekToOffset(0L);
            coordStream.SeekToOffset(0L);
            flagStream.SeekToOffset(0L);
            indexStream.SeekToOffset(0L);
            compositeStream.SeekToOffset(0L);
            boundsStream.SeekToOffset(0L);
            instructionStream.SeekToOffset(0L);
        }

        /// <summary>
        /// The append order must match the header's size order, with the bitmap placed between the
        /// composite and bounds data.
        /// </summary>
        public void WriteTo(Stream output, byte[] bitmap, uint bitmapLength)
        {
            lengthStream.GetBaseStream().CopyTo(output);
            coordStream.GetBaseStream().CopyTo(output);
            flagStream.GetBaseStream().CopyTo(output);
            indexStream.GetBaseStream().CopyTo(output);
            compositeStream.GetBaseStream().CopyTo(output);
            output.Seek(0L, SeekOrigin.End);
            output.Write(bitmap, 0, (int)bitmapLength);
            boundsStream.GetBaseStream().CopyTo(output);
            instructionStream.GetBaseStream().CopyTo(output);
        }
    }
}
