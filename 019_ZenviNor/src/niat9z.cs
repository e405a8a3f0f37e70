/*
 * Resizes raster images by streaming resized pixel regions into a drawing session that is
 * committed afterwards. A change tracker forwards filled regions to derived classes, either at
 * once or buffered until the bottom-right region arrives. Animation keyframes are flattened into a
 * list of key, control and tangent entries. TrueType data is handled by a format 4 cmap subtable
 * that can be parsed, serialized and queried, and by a head table reader. Byte text is decoded
 * with a font, then document, then default code page fallback, followed by MIF escape expansion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.GLB.Animations;
internal static class RasterResizer
{
    /// <summary>
    /// Opens a resize session at the new size. For any type other than None, a loader built for
    /// that type reads the whole image and writes resized regions into the session through
    /// RegionPixelLoader. The session is committed in every case, including None, and disposed by
    /// the using block.
    /// </summary>
    public static void Resize(ZenviNor.RasterCachedImage image, Int32 newWidth, Int32 newHeight, ZenviNor.ResizeType resizeType)
    {
        using (IDrawingSession2 session = image.CreateResizeSession(newWidth, newHeight))
        {
            if (resizeType != ZenviNor.ResizeType.None)
            {
                var pixelLoader = new RasterResizer.RegionPixelLoader(session);
                var resizeLoader = ResizeLoader.Create(resizeType, image.Width, image.Height, newWidth, newHeight, pixelLoader);
                RasterImageLoadGuard.LoadPixelsGuarded(image, image.Bounds, resizeLoader);
            }

            session.Commit();
        }
    }

    /// <summary>
    /// Follows the same flow as the ResizeType overload, with settings supplying the mode. A null
    /// settings throws before any session is opened, so the image is left untouched.
    /// </summary>
    public static void Resize(ZenviNor.RasterCachedImage image, Int32 newWidth, Int32 newHeight, ZenviNor.ImageResizeSettings settings)
    {
        if (settings == null)
        {
            throw new System.ArgumentNullException(nameof(settings));
        }

        using (IDrawingSession2 session = image.CreateResizeSession(newWidth, newHeight))
        {
            if (settings.Mode != ZenviNor.ResizeType.None)
            {
                var pixelLoader = new RasterResizer.RegionPixelLoader(session);
                var resizeLoader = ResizeLoader.Create(settings.Mode, image.Width, image.Height, newWidth, newHeight, pixelLoader);
                // Only an ImageResizer loader receives the settings; other loader kinds use
                // nothing from settings beyond Mode.
                var imageResizer = resizeLoader as ImageResizer;
                if (imageResizer != null)
                {
                    imageResizer.SetResizeSettings(settings);
                }

                RasterImageLoadGuard.LoadPixelsGuarded(image, image.Bounds, resizeLoader);
            }

            session.Commit();
        }

        // Runs after the session is committed and disposed, so palette reduction works on the
        // resized image. It also runs when Mode is None.
        if (settings.ColorQuantizationMethod != ZenviNor.ColorQuantizationMethod.None)
        {
            ZenviNor.PaletteHelper.AdjustPalette.ReducePalette(image, settings.EntriesCount, (ZenviNor.ColorQuantizationMethod)settings.ColorQuantizationMethod, (ZenviNor.ColorCompareMethod)settings.ColorCompareMethod);
        }
    }

    /// <summary>
    /// Sends every region the resize loader produces straight to the session's WritePixels, passing
    /// the rectangle and start and end points through as given.
    /// </summary>
    private sealed class RegionPixelLoader : ZenviNor.IPartialArgb32PixelLoader
    {
        private readonly IDrawingSession2 session;

        public RegionPixelLoader(IDrawingSession2 session)
        {
            this.session = session;
        }

        public void Process(ZenviNor.Rectangle rectangle, Int32[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            session.WritePixels(pixels, rectangle, start, end);
        }
    }
}

internal abstract partial class RasterChangeTracker : ZenviNor.DisposableObject, IRegionFiller
{
    private readonly RasterCanvas canvas;
    /// <summary>
    /// A region whose right and bottom edges both equal these bounds is treated as the last region.
    /// </summary>
    private readonly ZenviNor.Rectangle bounds;
    /// <summary>
    /// Holds regions while buffering is on. It is disposed and set to null after the last region,
    /// so ReleaseManagedResources does not dispose it a second time.
    /// </summary>
    private PixelBuffer8<Int32> buffer;

    protected RasterChangeTracker(RasterCanvas canvas, ZenviNor.Rectangle bounds)
    {
        this.canvas = canvas;
        this.bounds = bounds;
    }

    protected RasterCanvas GetCanvas()
    {
        return canvas;
    }

    protected ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Derived classes return true to collect partial regions and report them together when the
    /// last region arrives.
    /// </summary>
    protected virtual bool IsBufferingEnabled()
    {
        return false;
    }

    /// <summary>
    /// When true, regions are not laid out on the canvas, though entries and the palette are still
    /// adjusted.
    /// </summary>
    protected virtual bool IsEdgeScanEnabled()
    {
        return false;
    }

    /// <summary>
    /// Receives the area one region at a time. Example: with bounds 0,0,100,100 filled in
    /// horizontal strips, only the strip whose right and bottom are both 100 triggers AdjustPalette
    /// and, when buffering, the flush.
    /// </summary>
    public void FillRegion(ZenviNor.Rectangle rectangle, Int32[] pixels, ZenviNor.Point start, ZenviNor.Point end)
    {
        var context = new RasterChangeTracker.WriteContext
        {
            pixels = pixels,
            bounds = rectangle,
        };
        // The last region is detected by its edges only, so regions must arrive with the
        // bottom-right one last.
        var isLastRegion = context.bounds.Right == bounds.Right && context.bounds.Bottom == bounds.Bottom;
        // A region covering the full bounds skips buffering even when buffering is enabled,
        // because it is both the first and the last region.
        if (context.bounds == bounds || !IsBufferingEnabled())
        {
            // The factory receives BuildChanges as a delegate, which wraps this region's pixels
            // and rectangle in a single outline.
            var factory = new ResultFactory2<System.Collections.Generic.IEnumerable<PolygonOutline>>(context.BuildChanges);
            AdjustEntries(factory);
            if (isLastRegion)
            {
                AdjustPalette();
            }

            if (!IsEdgeScanEnabled())
            {
                canvas.Layout(context.bounds, context.pixels);
            }

            return;
        }

        // Buffered regions are kept until the last one arrives; nothing is reported or laid out
        // before then.
        BufferRegion(context.bounds, context.pixels);
        if (isLastRegion)
        {
            // All buffered changes go to AdjustEntries in one call, then the palette is adjusted
            // and the segments are drawn. This matches the order of the unbuffered path.
            AdjustEntries(new ResultFactory2<System.Collections.Generic.IEnumerable<PolygonOutline>>(GetBufferedChanges));
            AdjustPalette();
            if (!IsEdgeScanEnabled())
            {
                foreach (BufferSegment3<Int32> segment in buffer.GetSegments(true))
                {
                    canvas.Layout(segment.Bounds, segment.Pixels);
                }
            }

            buffer.Dispose();
            buffer = null;
        }
    }

    protected virtual void AdjustPalette()
    {
    }

    /// <summary>
    /// Disposes the buffer if filling stopped before its last region, then lets the base class
    /// release its own resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Builds an outline from a buffered segment's pixels and bounds.
    /// </summary>
    private static PolygonOutline ToOutline(BufferSegment3<Int32> segment)
    {
        PolygonOutline outline;
        outline = default(PolygonOutline);
        outline.SetPixels(segment.Pixels);
        outline.SetBounds(segment.Bounds);
        return outline;
    }

    /// <summary>
    /// Derived classes consume the changed outlines here. It is called once per region when
    /// unbuffered and once in total when buffered.
    /// </summary>
    protected abstract void AdjustEntries(ResultFactory2<System.Collections.Generic.IEnumerable<PolygonOutline>> factory);

    private sealed class WriteContext
    {
        public Int32[] pixels;
        public ZenviNor.Rectangle bounds;

        internal System.Collections.Generic.IEnumerable<PolygonOutline> BuildChanges()
        {
            System.Collections.Generic.List<PolygonOutline> changes = new System.Collections.Generic.List<PolygonOutline>();
            PolygonOutline outline;
            outline = default(PolygonOutline);
            outline.SetPixels(this.pixels);
            outline.SetBounds(this.bounds);
            changes.Add(outline);
            return changes;
        }
    }
}

/// <summary>
/// Turns a builder's keyframes into a flat object list, in which each key after the first is
/// preceded by whatever its predecessor's interpolation mode places between the two keys.
/// </summary>
internal abstract class KeyframeCurveBase<T0> where T0 : struct
{
    private readonly ZenviNor.FileFormats.GLB.Animations.CurveBuilder<T0> curveBuilder;

    /// <summary>
    /// BuildEntries runs inside this constructor, so a derived class's Interpolate is called before
    /// that class's own constructor body has run.
    /// </summary>
    public KeyframeCurveBase(ZenviNor.FileFormats.GLB.Animations.CurveBuilder<T0> builder)
    {
        curveBuilder = builder;
        BuildEntries(builder);
    }

    private void BuildEntries(ZenviNor.FileFormats.GLB.Animations.CurveBuilder<T0> builder)
    {
        System.Collections.Generic.KeyValuePair<Single, Triple<T0>> keyframe;
        System.Nullable<Triple<T0>> previous;
        previous = default(System.Nullable<Triple<T0>>);
        foreach (var item in builder.GetKeyframes())
        {
            keyframe = item;
            // The first keyframe has no predecessor, so it contributes only its KeyEntry.
            if (previous.HasValue)
            {
                // Example: keys A then B, with A in mode 3, give Key A, Control with A's
                // out-tangent, Tangent with B's in-tangent, then Key B. With A in mode 1 they give
                // Key A, Control holding Interpolate(A, B), then Key B. Mode 0 gives just Key A
                // and Key B.
                switch (previous.Value.Interpolation)
                {
                    case 1:
                        this.entries.Add(new ControlPoint
                        {
                            Value = this.Interpolate(previous.Value.Value, keyframe.Value.Value),
                        });
                        break;
                    case 3:
                        this.entries.Add(new ControlPoint
                        {
                            Value = previous.Value.OutTangent,
                        });
                        this.entries.Add(new TangentEntry
                        {
                            Tangent = keyframe.Value.InTangent,
                        });
                        break;
                    case 0:
                        break;
                    case 2:
                    default:
                        // Mode 2 and any unlisted mode insert this fixed string instead of a
                        // struct, so consumers of GetEntries must handle string items.
                        this.entries.Add("##AnimationDriverPropertyRedefined ");
                        break;
                }
            }

            this.entries.Add(new KeyEntry
            {
                Time = keyframe.Key,
                Value = keyframe.Value.Value,
            });
            // The mode used for the next gap comes from this keyframe, not from the following one.
            previous = new System.Nullable<Triple<T0>>(keyframe.Value);
        }
    }

    protected abstract T0 Interpolate(T0 from, T0 to);

    /// <summary>
    /// Its field initializer runs before the constructor body, so BuildEntries can already add to
    /// it. Items are boxed structs or strings.
    /// </summary>
    private readonly System.Collections.Generic.List<object> entries = new System.Collections.Generic.List<object>();

    /// <summary>
    /// Returns a fresh array on each call, so callers cannot change the list itself.
    /// </summary>
    public object[] GetEntries()
    {
        return this.entries.ToArray();
    }

    private struct KeyEntry
    {
        public float Time;
        public T0 Value;
    }

    private struct TangentEntry
    {
        public T0 Tangent;
    }

    private struct ControlPoint
    {
        public T0 Value;
    }
}

internal sealed class DefaultSelector : NodeBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Collections.Generic.IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[]
        {
            new MarkerCodec(),
            new CrLfDetector(),
            new ObjectMatcher(),
        };
    }

    /// <summary>
    /// Switches to a new DefaultVisitorSet only for an ElementSource2 chunk whose element is
    /// NodeKind6.Default. Any other chunk, including null, keeps this selector.
    /// </summary>
    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        var source = chunk as ElementSource2;
        if (source != null && source.GetElement() == NodeKind6.Default)
        {
            return new DefaultVisitorSet();
        }

        return this;
    }
}

internal sealed class ColorBlender : ColorBlenderBase2
{
    /// <summary>
    /// Forwards to BlendChannelCore with alpha moved after the two per-color alphas.
    /// </summary>
    public override Byte BlendChannel(Byte first, Byte second, Byte alpha, Byte firstAlpha, Byte secondAlpha)
    {
        return this.BlendChannelCore(first, second, firstAlpha, secondAlpha, alpha);
    }

    /// <summary>
    /// Returns the source unchanged, ignoring opacity, when its luminance is strictly higher than
    /// the destination's; otherwise uses the base blend. Example: source 180 over destination 120
    /// returns the source, while 120 over 120 goes to the base blend.
    /// </summary>
    public override Int32 Blend(Int32 source, Int32 destination, Byte opacity)
    {
        var sourceLuminance = ColorConversion2.Luminance(source);
        if (ColorConversion2.Luminance(destination) >= sourceLuminance)
        {
            return base.Blend(source, destination, opacity);
        }

        return source;
    }
}

/// <summary>
/// Holds a format 4 character-to-glyph mapping in two forms. ReadFrom fills the parsed segment
/// arrays, and SetIds fills a sorted map. ToBytes serializes the map, and GetGlyphId reads the map
/// once the parent reports IsDone.
/// </summary>
internal sealed class CmapSubtableFormat4 : NameRecordBase
{
    private ushort segmentCount;
    private ushort[] endCodes;
    private ushort[] startCodes;
    private ushort[] idDeltas;
    private ushort[] glyphIds;
    private ushort[] idRangeOffsets;
    /// <summary>
    /// SortedList keeps character codes ascending, which format 4 requires for its segments and
    /// which puts the 0xFFFF sentinel last.
    /// </summary>
    private System.Collections.SortedList glyphMap = new System.Collections.SortedList();

    /// <summary>
    /// Uses platform 3 and encoding 1 when none are given.
    /// </summary>
    internal CmapSubtableFormat4(RecordTable2 table) : base(3, 1, table)
    {
    }

    internal CmapSubtableFormat4(ushort platformId, ushort encodingId, RecordTable2 table) : base(platformId, encodingId, table)
    {
    }

    /// <summary>
    /// Reads the fields that follow the format number: length, a skipped language field, and
    /// segCountX2 halved into segmentCount. It then skips searchRange, entrySelector and
    /// rangeShift.
    /// </summary>
    internal override void ReadFrom(BinaryStreamReader3 reader)
    {
        ushort length = reader.ReadUInt16();
        reader.ReadUInt16();
        segmentCount = (ushort)(reader.ReadUInt16() / 2);
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt16();
        endCodes = new ushort[segmentCount];
        for (int index = 0; index < endCodes.Length; index++)
        {
            endCodes[index] = reader.ReadUInt16();
        }

        // Skips the reserved pad between the endCode and startCode arrays.
        reader.ReadUInt16();
        startCodes = new ushort[segmentCount];
        idDeltas = new ushort[segmentCount];
        idRangeOffsets = new ushort[segmentCount];
        for (int index = 0; index < startCodes.Length; index++)
        {
            startCodes[index] = reader.ReadUInt16();
        }

        for (int index = 0; index < idDeltas.Length; index++)
        {
            idDeltas[index] = reader.ReadUInt16();
        }

        for (int index = 0; index < idRangeOffsets.Length; index++)
        {
            idRangeOffsets[index] = reader.ReadUInt16();
        }

        // Whatever follows the 16 header bytes and the four per-segment arrays is the glyph id
        // array. Example: length 64 with 3 segments gives (64 - 40) / 2 = 12 entries, and a length
        // too short for the arrays gives 0.
        int glyphIdCount = (length - (8 * segmentCount + 16)) / 2;
        if (glyphIdCount < 0)
        {
            glyphIdCount = 0;
        }

        glyphIds = new ushort[glyphIdCount];
        for (int index = 0; index < glyphIdCount; index++)
        {
            glyphIds[index] = reader.ReadUInt16();
        }

        base.ReadFrom(reader);
    }

    /// <summary>
    /// The first mapping wins: a code that is already present keeps its glyph.
    /// </summary>
    public override void SetIds(ushort charCode, ushort glyphId)
    {
        if (!glyphMap.ContainsKey(charCode))
        {
            glyphMap.Add(charCode, glyphId);
        }
    }

    /// <summary>
    /// Writes each mapped code as its own one-character segment, with zero idDelta and an
    /// idRangeOffset pointing into the glyph id array. The real length is then patched in at byte
    /// offset 2.
    /// </summary>
    internal override void ToBytes(out byte[] data, out uint length)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            using (BinaryStreamWriter writer = new BinaryStreamWriter(stream, true))
            {
                writer.WriteUInt16(4);
                writer.WriteUInt16(0);
                writer.WriteUInt16(0);
                // Adds the 0xFFFF terminating segment mapped to glyph 0 unless that code is
                // already mapped. It is included in count and stays in the map afterwards.
                this.SetIds(0xFFFF, 0);
                int count = glyphMap.Count;
                writer.WriteUInt16((ushort)(count * 2));
                // searchRange is twice the largest power of two not above count. Example: count 5
                // gives floor(log2 5) = 2 and searchRange 8, then entrySelector log2(4) = 2 and
                // rangeShift 10 - 8 = 2.
                ushort searchRange = (ushort)(2.0d * System.Math.Pow(2.0d, System.Math.Floor(System.Math.Log(count, 2.0d))));
                writer.WriteUInt16(searchRange);
                writer.WriteUInt16((ushort)System.Math.Log(searchRange / 2.0f, 2.0d));
                writer.WriteUInt16((ushort)(2 * count - searchRange));
                foreach (ushort key in this.glyphMap.Keys)
                {
                    writer.WriteUInt16(key);
                }

                writer.WriteUInt16(0);
                foreach (ushort key in this.glyphMap.Keys)
                {
                    writer.WriteUInt16(key);
                }

                // idDelta is zero for every segment, so stored glyph ids are used unchanged.
                foreach (ushort key in this.glyphMap.Keys)
                {
                    writer.WriteUInt16(0);
                }

                int position = 0;
                foreach (ushort key in this.glyphMap.Keys)
                {
                    // Evaluates to count * 2 for every segment. In the format 4 lookup, offset / 2
                    // + (c - start) - (segCount - i) then equals i, so segment i reads the i-th
                    // stored glyph id.
                    int rangeOffset = (count - position + position) * 2;
                    writer.WriteUInt16((ushort)rangeOffset);
                    position++;
                }

                foreach (ushort key in this.glyphMap.Keys)
                {
                    ushort glyphId = (ushort)this.glyphMap[key];
                    writer.WriteUInt16(glyphId);
                }

                // The stream position after writing equals the table size, and it is written back
                // over the placeholder at offset 2.
                length = (ushort)stream.Position;
                writer.SetPosition(2L);
                writer.WriteUInt16((ushort)length);
            }

            // MemoryStream.ToArray still returns the contents after Close.
            stream.Close();
            data = stream.ToArray();
        }
    }

    /// <summary>
    /// Returns 0 when no mapping is found. After the parent reports IsDone, only the SetIds map is
    /// consulted; before that, the parsed segment arrays are searched.
    /// </summary>
    public override int GetGlyphId(int charCode)
    {
        if (this.GetParent().IsDone())
        {
            if (this.glyphMap.ContainsKey((ushort)charCode))
            {
                return (ushort)this.glyphMap[(ushort)charCode];
            }
        }
        else
        {
            // Segments are sorted by end code, so the first segment whose end is at or above
            // charCode decides the result. If that segment's start is above charCode, the code
            // lies in a gap and the scan stops.
            for (var segment = 0; segment < this.segmentCount; segment++)
            {
                if (charCode <= this.endCodes[segment] && this.startCodes[segment] <= charCode)
                {
                    if (this.idRangeOffsets[segment] > 0)
                    {
                        // idRangeOffset counts bytes from its own slot, so subtracting
                        // segmentCount - segment turns it into a glyphIds position. Example:
                        // offset 6 in segment 1 of 3, start 0x20, charCode 0x22 gives 3 + 2 - 2 =
                        // 3.
                        var glyphIndex = this.idRangeOffsets[segment] / 2 + (charCode - this.startCodes[segment]) - (this.segmentCount - segment);
                        if (glyphIndex >= 0 && glyphIndex < this.glyphIds.Length)
                        {
                            // A zero entry means no glyph; any other entry has idDelta added
                            // modulo 65536.
                            return this.glyphIds[glyphIndex] != 0 ? (this.glyphIds[glyphIndex] + this.idDeltas[segment]) % 65536 : 0;
                        }
                    }
                    else
                    {
                        // With no range offset, the glyph is charCode plus idDelta modulo 65536,
                        // so an idDelta of 65533 acts as -3 and charCode 65 gives 62.
                        return (this.idDeltas[segment] + charCode) % 65536;
                    }
                }
                else if (charCode <= this.endCodes[segment])
                {
                    break;
                }
            }
        }

        return 0;
    }
}

/// <summary>
/// Fields follow the TrueType head table in order and are read big-endian.
/// </summary>
internal sealed class FontHeader
{
    internal uint version;
    internal uint fontRevision;
    internal uint checksumAdjustment;
    internal uint magicNumber;
    internal ushort flags;
    internal ushort unitsPerEm;
    internal short xMin;
    internal short yMin;
    internal short xMax;
    internal short yMax;
    internal ushort macStyle;
    internal ushort lowestRecPpem;
    internal short fontDirectionHint;
    internal short indexToLocFormat;
    internal short glyphDataFormat;

    /// <summary>
    /// The result numerically equals macStyle &amp; 7: bit 0 gives 1, bit 1 gives 2, bit 2 gives 4,
    /// and higher bits are dropped. Example: macStyle 0x0023 yields 3.
    /// </summary>
    internal FontStyle3 GetMacStyle()
    {
        int style = 0;
        int bold;
        int italic;
        int underline;
        if ((this.macStyle & 1) != 0)
        {
            bold = 1;
        }
        else
        {
            bold = 0;
        }

        style |= bold;
        if ((this.macStyle & 2) != 0)
        {
            italic = 2;
        }
        else
        {
            italic = 0;
        }

        style |= italic;
        if ((this.macStyle & 4) != 0)
        {
            underline = 4;
        }
        else
        {
            underline = 0;
        }

        return (FontStyle3)(style | underline);
    }

    internal FontHeader(BinaryStreamReader reader)
    {
        this.version = reader.ReadBigEndianUInt32();
        // Only one version value is accepted; any other throws NotSupportedException before
        // further fields are read.
        if (this.version != 65536u)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923522167));
        }

        this.fontRevision = reader.ReadBigEndianUInt32();
        this.checksumAdjustment = reader.ReadBigEndianUInt32();
        this.magicNumber = reader.ReadBigEndianUInt32();
        // A mismatched magic number throws as well.
        if (this.magicNumber != 1594834165u)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923522188));
        }

        this.flags = reader.ReadBigEndianUInt16();
        this.unitsPerEm = reader.ReadBigEndianUInt16();
        // Skips 16 bytes, which are the two 64-bit created and modified timestamps of the head
        // layout.
        reader.ReadBigEndianInt32();
        reader.ReadBigEndianInt32();
        reader.ReadBigEndianInt32();
        reader.ReadBigEndianInt32();
        this.xMin = reader.ReadBigEndianInt16();
        this.yMin = reader.ReadBigEndianInt16();
        this.xMax = reader.ReadBigEndianInt16();
        this.yMax = reader.ReadBigEndianInt16();
        this.macStyle = reader.ReadBigEndianUInt16();
        this.lowestRecPpem = reader.ReadBigEndianUInt16();
        this.fontDirectionHint = reader.ReadBigEndianInt16();
        this.indexToLocFormat = reader.ReadBigEndianInt16();
        this.glyphDataFormat = reader.ReadBigEndianInt16();
    }
}

internal static class TextDecoder
{
    /// <summary>
    /// Passes no document code page, so the choice falls from the font page straight to the
    /// default.
    /// </summary>
    public static string Decode(byte[] data, ZenviNor.CodePages defaultCodePage, ZenviNor.CodePages fontCodePage, ZenviNor.MifCodePages mifCodePage, bool decodeAll)
    {
        return Decode(data, defaultCodePage, 0, fontCodePage, mifCodePage, decodeAll);
    }

    /// <summary>
    /// Code page 0 means unset, so the font page is tried first, then the document page, then the
    /// default. Undecodable bytes become "?" before MIF escapes are expanded.
    /// </summary>
    public static string Decode(byte[] data, ZenviNor.CodePages defaultCodePage, ZenviNor.CodePages documentCodePage, ZenviNor.CodePages fontCodePage, ZenviNor.MifCodePages mifCodePage, bool decodeAll)
    {
        ZenviNor.CodePages codePage = fontCodePage;
        if (codePage == 0)
        {
            codePage = documentCodePage;
        }

        if (codePage == 0)
        {
            codePage = defaultCodePage;
        }

        return DecodeMifEscapes(System.Text.Encoding.GetEncoding(ZenviNor.CodePagesConvertHelper.GetIntCode(codePage), new System.Text.EncoderReplacementFallback("?"), new System.Text.DecoderReplacementFallback("?")).GetString(data), mifCodePage, decodeAll);
    }

    /// <summary>
    /// Uses the same fallback order and "?" replacement as Decode, for callers that need the
    /// Encoding itself.
    /// </summary>
    public static System.Text.Encoding GetEncoding(ZenviNor.CodePages defaultCodePage, ZenviNor.CodePages documentCodePage, ZenviNor.CodePages fontCodePage, ZenviNor.MifCodePages mifCodePage)
    {
        ZenviNor.CodePages codePage = fontCodePage;
        if (codePage == 0)
        {
            codePage = documentCodePage;
        }

        if (codePage == 0)
        {
            codePage = defaultCodePage;
        }

        return System.Text.Encoding.GetEncoding(ZenviNor.CodePagesConvertHelper.GetIntCode(codePage), new System.Text.EncoderReplacementFallback("?"), new System.Text.DecoderReplacementFallback("?"));
    }

    /// <summary>
    /// Expands two escape kinds in separate passes: first a Unicode marker followed by four hex
    /// digits, then a code page marker followed by four hex digits that are decoded as two bytes.
    /// An escape is expanded only when it is preceded by a backslash, which is dropped with it, or
    /// when decodeAll is set.
    /// </summary>
    public static string DecodeMifEscapes(string text, ZenviNor.MifCodePages mifCodePage, bool decodeAll)
    {
        int index = 0;
        string current = text;
        int start = index;
        var unicodeResult = new System.Text.StringBuilder();
        bool changed = false;
        do
        {
            index = current.IndexOf("\\<U+", index, System.StringComparison.OrdinalIgnoreCase);
            if (index >= 0 && ((index > 0 && current[index - 1] == '\\') || decodeAll))
            {
                int shift = 0;
                if (index > 0)
                {
                    if (current[index - 1] == '\\')
                    {
                        shift = 1;
                        index--;
                    }
                }

                // Requires 8 characters from the escape start plus the extra backslash. Example:
                // in x\\<U+0041z the marker is found at 2, and the backslash at 1 moves the start
                // to 1. The digits 0041 are read at 6, the output is xAz, and copying resumes at
                // 10.
                if (current.Length < index + 8 + shift)
                {
                    TextHelpers.AppendSuffix(unicodeResult, current, start);
                    break;
                }

                unicodeResult.Append(current, start, index - start);
                ushort code;
                if (ushort.TryParse(current.Substring(index + 4 + shift, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
                {
                    unicodeResult.Append(((char)code).ToString());
                    changed = true;
                    start = index + 8 + shift;
                }
                else
                {
                    // Unparsable digits leave the escape as plain text, because start stays at it
                    // and it is copied with the following stretch.
                    start = index;
                }

                // Searching resumes two characters past where the marker was found.
                index += 2 + shift;
                continue;
            }

            // A marker with no backslash while decodeAll is off is stepped over, and the search
            // continues.
            if (index >= 0)
            {
                index++;
                continue;
            }

            TextHelpers.AppendSuffix(unicodeResult, current, start);
        }
        while (index >= 0);

        current = unicodeResult.ToString();
        index = start = 0;
        var codePageResult = new System.Text.StringBuilder();
        do
        {
            index = current.IndexOf("\\M+1", index, System.StringComparison.OrdinalIgnoreCase);
            if (index >= 0 && ((index > 0 && current[index - 1] == '\\') || decodeAll))
            {
                int shift = 0;
                if (index > 0 && current[index - 1] == '\\')
                {
                    shift = 1;
                    index--;
                }

                if (current.Length < index + 8 + shift)
                {
                    TextHelpers.AppendSuffix(codePageResult, current, start);
                    break;
                }

                codePageResult.Append(current, start, index - start);
                var symbol = current.Substring(index + 3 + shift, 1);
                bool decoded = false;
                ushort pageNumber;
                // The digit after M+ must be 1 to 5. With mifCodePage 0 the code page comes from
                // that digit; otherwise it comes from mifCodePage.
                if (ushort.TryParse(symbol, out pageNumber) && pageNumber >= 1 && pageNumber <= 5)
                {
                    ZenviNor.CodePages codePage;
                    if (mifCodePage == 0)
                    {
                        codePage = ZenviNor.MifCodePageDecoder.GetCodePageFromSymbol(symbol);
                    }
                    else
                    {
                        codePage = ZenviNor.MifCodePageDecoder.GetCodePageFromMifPage(mifCodePage);
                    }

                    ushort code;
                    if (ushort.TryParse(current.Substring(index + 4 + shift, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
                    {
                        // BitConverter returns bytes in machine order, and reversing them puts the
                        // high byte first on little-endian machines. Example: digits 8140 decode
                        // as bytes 0x81 then 0x40.
                        byte[] bytes = System.BitConverter.GetBytes(code);
                        byte[] reversed = new byte[bytes.Length];
                        for (int position = 0; position < bytes.Length; position++)
                        {
                            reversed[position] = bytes[bytes.Length - 1 - position];
                        }

                        codePageResult.Append(System.Text.Encoding.GetEncoding(ZenviNor.CodePagesConvertHelper.GetIntCode(codePage)).GetString(reversed));
                        changed = true;
                        decoded = true;
                    }
                }

                if (!decoded)
                {
                    start = index;
                }
                else
                {
                    start = index + 8 + shift;
                }

                index += 2 + shift;
                continue;
            }

            if (index >= 0)
            {
                index++;
                continue;
            }

            TextHelpers.AppendSuffix(codePageResult, current, start);
        }
        while (index >= 0);

        current = codePageResult.ToString();
        // Any expansion triggers another full run of both passes, so escapes formed by expanded
        // text are expanded too. The recursion ends when a run changes nothing.
        if (changed)
        {
            return DecodeMifEscapes(current, mifCodePage, decodeAll);
        }

        return current;
    }
}

/// <summary>
/// Integer 2D offset whose operators work component by component.
/// </summary>
internal struct IntOffset
{
    public int X;
    public int Y;

    public IntOffset(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }

    public static IntOffset operator -(IntOffset left, IntOffset right)
    {
        return new IntOffset(left.X - right.X, left.Y - right.Y);
    }

    public static IntOffset operator +(IntOffset left, IntOffset right)
    {
        return new IntOffset(left.X + right.X, left.Y + right.Y);
    }
}
