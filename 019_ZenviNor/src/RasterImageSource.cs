/*
 * Collects image rows as BufferSegment objects and turns them into output bytes in one of two
 * ways, chosen by Compression. Prepare has to run before Visit or GetEncodedData, since it stores
 * the graphics state that the color-mode, bits-per-pixel and palette queries read and creates the
 * segment list. Visit queues segments and sums their GetOffset values into segmentOffset, which
 * FlushSegments, run from GetEncodedData, adds to the written-row count. In JPEG mode the first
 * queued segment's bytes become the buffer; otherwise each segment is encoded with its own
 * compression setting and written row by row through OutputWriter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class RasterImageSource : RasterCompressor, IPathVisitor
{
    private IGraphicsState2 state;

    /// <summary>
    /// Rows accounted for so far; in JPEG mode GetRowSize reports this count instead of the base
    /// value.
    /// </summary>
    private int rowsWritten;

    private bool pending;

    /// <summary>
    /// Running sum of the queued segments' GetOffset values; FlushSegments treats it as a number of
    /// rows.
    /// </summary>
    private int segmentOffset;

    /// <summary>
    /// Null until Prepare calls ResetSegments.
    /// </summary>
    private List<BufferSegment> segments;

    public RasterImageSource(IRenderOptions options)
        : base(options)
    {
        rowsWritten = 0;
        pending = false;
    }

    public void Prepare(IGraphicsState2 graphicsState)
    {
        // state is set before SetHeight so its multiple-of-4 rounding can run; since SetHeight
        // stores into Width, this reapplies that rounding to the current Width.
        state = graphicsState;
        Rotation = 0;
        SetHeight(Width);
        // eege and YScale are multiplied by effect factors and the device opacity; each Prepare
        // call multiplies again, so repeated calls compound.
        eege = eege * graphicsState.GetEffects().bdam() * ((CanvasNode)(object)Device).GetOpacity2();
        YScale = YScale * graphicsState.GetEffects().bdao() * ((CanvasNode)(object)Device).GetOpacity2();
        // For an indexed image whose controller is a VersionedItems, its version is set from the
        // TiffTagLookup index of the quality.
        if (graphicsState.GetKind() == ColorMode3.Indexed)
        {
            if (graphicsState.GetController() != null && graphicsState.GetController() is VersionedItems)
            {
                ((VersionedItems)graphicsState.GetController()).SetVersion(TiffTagLookup.LookupIndex(graphicsState.GetQuality()));
            }
        }

        SetRowPadding(3);
        PageAreaValue = LayoutMath.ComputeRotatedPoint((CanvasNode)(object)Device, graphicsState, graphicsState.GetEffects().bdai().cudc(), graphicsState.GetEffects().bdai().cude());
        PageAreaValue.cudf(-PageAreaValue.cude());
        // A new segment list drops any segments queued before this Prepare.
        ResetSegments();
    }

    public void AppendData(byte[] data, bool reset)
    {
        // Only JPEG mode accepts raw data; other modes ignore the call.
        if (Compression != CompressionMode2.JPEG)
        {
            return;
        }

        if (eegr != BlockMode.Jpeg)
        {
            eegr = BlockMode.Jpeg;
        }

        OutputWriter = null;
        // With reset, data exactly one image in size (BytesPerRow * Height, e.g. 300 * 100 = 30000
        // bytes) is adopted as the buffer itself and marks every row written; any other size gets
        // a fresh zeroed buffer of that size.
        if (reset)
        {
            if (data.Length == BytesPerRow * Height)
            {
                EncodedData = data;
                BytesWritten = data.Length;
                rowsWritten = Height;
                return;
            }

            EncodedData = new byte[BytesPerRow * Height];
            BytesWritten = 0;
            rowsWritten = 0;
        }

        // The copy lands at BytesWritten without advancing it, since FlushSegments moves the
        // counters afterward; data longer than the space left makes Array.Copy throw.
        System.Array.Copy(data, 0, EncodedData, BytesWritten, data.Length);
    }

    protected internal int FillPadding(int rows)
    {
        // Clamps the request to rows not yet written, e.g. Height 100 with 95 written turns 10
        // into 5, and returns their size in bytes.
        int remaining = Height - rowsWritten;
        if (rows > remaining)
        {
            rows = remaining;
        }

        for (int i = 0; i < rows; i++)
        {
            ArrayHelpers3.Fill(EncodedData, BytesWritten, BytesPerRow * rows, (byte)0);
        }

        return BytesPerRow * rows;
    }

    public override byte[] GetEncodedData(bool includeHeader)
    {
        // Queued segments are flushed first so the buffer or output holds every row before it is
        // returned.
        FlushSegments();
        if (Compression == CompressionMode2.JPEG)
        {
            eegn = null;
            TextPositioning.ApplyOffsetByRotation(this);
            TextPositioning.ComputeTextAnchor(this);
            return EncodedData;
        }

        byte[] encoded = base.GetEncodedData(includeHeader);
        // For RGB output whose source gives OpcodeLookup.LookupFirst 3, the encoded bytes go
        // through SwapRedBlue.
        if (state.GetKind() == ColorMode3.Rgb && OpcodeLookup.LookupFirst(state.GetSource()) == 3)
        {
            return SwapRedBlue(encoded);
        }

        return encoded;
    }

    protected internal override void __nfa2961ba77e5fb98bd78eabe()
    {
        eegs = new BitmapHeader3();
        eegs.__n7ad3cee5585f69aca8decce8(Height);
        eegs.SetWidth(Width);
        eegs.SetXPelsPerMeter(eefy);
        eegs.SetYPelsPerMeter(eefy);
        // Palette choice: an indexed image uses its controller; other images of 8 bits per pixel
        // or less get a grayscale palette for a Gray source or a color cube spanning 0–255 per
        // channel otherwise; deeper images get no palette and a color count of 0.
        if (state.GetKind() == ColorMode3.Indexed && state.GetController() != null)
        {
            eegs.SetPalette(state.GetController());
            eegs.SetColorsUsed(eegs.GetPalette().GetColors().Length);
        }
        else if (GetBitsPerPixel2() <= 8)
        {
            VersionedItems palette = null;
            palette = ((state.GetSource() != ColorModel3.Gray) ? ColorMapCodec.CreateColorCube(GetBitsPerPixel2(), 0f, 255f, 0f, 255f, 0f, 255f) : ColorMapCodec.CreateGrayscalePalette(GetBitsPerPixel2()));
            if (palette != null)
            {
                eegs.SetPalette(palette);
                eegs.SetColorsUsed(palette.GetColors().Length);
            }
        }
        else
        {
            eegs.SetPalette(null);
            eegs.SetColorsUsed(0);
        }

        eegs.SetBitsPerPixel(GetBitsPerPixel2());
        eegs.SetPlanes(1);
        // Runs last so it sees the final palette, color count and bits per pixel.
        eegs.ComputeSizes();
    }

    protected internal override ColorMode3 GetColorMode()
    {
        return state.GetKind();
    }

    protected internal override int GetBitsPerPixel2()
    {
        // Indexed images return the controller's color count; others return the product of the
        // quality's TiffTagLookup index and the source's OpcodeLookup value.
        if (GetColorMode() == ColorMode3.Indexed)
        {
            return state.GetController().GetColorCount();
        }

        return TiffTagLookup.LookupIndex(state.GetQuality()) * OpcodeLookup.LookupFirst(state.GetSource());
    }

    public override int GetRowSize()
    {
        // Reports rowsWritten, a row count, rather than the base value.
        if (Compression == CompressionMode2.JPEG)
        {
            return rowsWritten;
        }

        return base.GetRowSize();
    }

    public override int ConvertIndex(int rows)
    {
        if (HasNoRemainingRows())
        {
            return 0;
        }

        int remaining = GetRemainingRows();
        int count = rows;
        if (count > remaining)
        {
            count = remaining;
        }

        // Every blank segment shares the same zeroed eegn array, and each Visit adds that
        // segment's GetOffset value to segmentOffset.
        ArrayHelpers3.Fill(eegn, 0, eegn.Length, (byte)0);
        for (int i = 0; i < count; i++)
        {
            BufferSegment segment = new BufferSegment(eegn, 1, CompressionMode2.UNENCODED, segmentOffset);
            Visit(segment);
        }

        return BytesPerRow * count;
    }

    public bool HasPending()
    {
        return pending;
    }

    public void SetPending(bool value)
    {
        pending = value;
    }

    [SpecialName]
    public override int GetHeight()
    {
        return Width;
    }

    [SpecialName]
    public override void SetHeight(int value)
    {
        Width = value;
        // GetBitsPerPixel2 needs state, hence the null check; above 8 bits per pixel a Width of
        // 103 is rounded down to 100.
        if (state != null && GetBitsPerPixel2() > 8 && Width % 4 > 0)
        {
            Width = 4 * (Width / 4);
        }
    }

    private void ResetSegments()
    {
        segments = new List<BufferSegment>();
        segmentOffset = 0;
    }

    public void Visit(BufferSegment segment)
    {
        segments.Add(segment);
        // FlushSegments later adds this total to rowsWritten.
        segmentOffset += segment.GetOffset();
    }

    public override int __n648eb8568c2c3baba6ce7a0e()
    {
        return segmentOffset;
    }

    public void SetRowWidth(int bytesPerRow)
    {
        BytesPerRow = bytesPerRow;
        int bitsPerPixel = 1;
        if (GetColorMode() != ColorMode3.Monochrome)
        {
            bitsPerPixel = GetBitsPerPixel2();
        }

        // Monochrome counts 1 bit per pixel: 300 bytes per row give 2400 pixels, or 100 pixels at
        // 24 bits per pixel; setting Width directly skips the rounding in SetHeight.
        Width = BytesPerRow * 8 / bitsPerPixel;
        ComputeScale();
    }

    private void FlushSegments()
    {
        if (Compression == CompressionMode2.JPEG)
        {
            // Only the first queued segment's data is used, appended with reset so it replaces the
            // buffer, then both counters advance by segmentOffset rows; with no segments nothing
            // changes.
            if (segments.Count > 0)
            {
                BufferSegment first = segments[0];
                AppendData(first.GetData(), true);
                BytesWritten += BytesPerRow * segmentOffset;
                rowsWritten += segmentOffset;
                return;
            }
        }
        else
        {
            // A single segment is written straight to the current OutputWriter with its own
            // compression, offset and flags; the counters go back to 0 and 4 afterward.
            if (segments.Count == 1)
            {
                BufferSegment single = segments[0];
                SetCompression((int)single.GetDecoder());
                DefaultIndexSettings.SetPrimaryCounter(single.GetOffset());
                DefaultIndexSettings.SetSecondaryCounter(single.GetFlags());
                WriteBytes(single.GetData(), single.GetData().Length, true);
                DefaultIndexSettings.SetPrimaryCounter(0);
                DefaultIndexSettings.SetSecondaryCounter(4);
            }
            else
            {
                // Each segment is encoded into its own in-memory writer and its data replaced by
                // the encoded bytes, so the segments are changed; the caller's writer is restored
                // before the rows are written, and with no segments nothing is written.
                BinaryWriterBase savedWriter = OutputWriter;
                List<BufferSegment> encodedSegments = new List<BufferSegment>();
                for (int i = 0; i < segments.Count; i++)
                {
                    BufferSegment segment = segments[i];
                    SetCompression((int)segment.GetDecoder());
                    OutputWriter = new BinaryWriterBase(new System.IO.MemoryStream());
                    DefaultIndexSettings.SetPrimaryCounter(segment.GetOffset());
                    DefaultIndexSettings.SetSecondaryCounter(segment.GetFlags());
                    WriteBytes(segment.GetData(), segment.GetData().Length, true);
                    segment.SetData(((System.IO.MemoryStream)OutputWriter.BaseStream).ToArray());
                    encodedSegments.Add(segment);
                    DefaultIndexSettings.SetPrimaryCounter(0);
                    DefaultIndexSettings.SetSecondaryCounter(4);
                }

                OutputWriter = savedWriter;
                try
                {
                    // Delta-row mode writes segments and their rows in reverse, last row first;
                    // other modes write them in order.
                    if (Compression == CompressionMode2.PCL6_DELTA_ROW)
                    {
                        for (int segmentIndex = segments.Count - 1; segmentIndex > -1; segmentIndex--)
                        {
                            byte[] data = encodedSegments[segmentIndex].GetData();
                            // Rows are cut in BytesPerRow chunks; bytes beyond the last whole row
                            // are not written.
                            for (int row = data.Length / BytesPerRow - 1; row > -1; row--)
                            {
                                OutputWriter.djdd(data, row * BytesPerRow, BytesPerRow);
                            }
                        }
                    }
                    else
                    {
                        for (int segmentIndex = 0; segmentIndex < segments.Count; segmentIndex++)
                        {
                            byte[] data = encodedSegments[segmentIndex].GetData();
                            int rowCount = data.Length / BytesPerRow;
                            for (int row = 0; row < rowCount; row++)
                            {
                                OutputWriter.djdd(data, row * BytesPerRow, BytesPerRow);
                            }
                        }
                    }
                }
                catch (System.IO.IOException exception)
                {
                    throw new System.Exception("Error writting image data.", exception);
                }
            }

            // Both single and multi-segment paths count segmentOffset as rows written.
            rowsWritten += segmentOffset;
        }
    }

    protected internal override void ApplyScale(float scale, float density)
    {
        Scale = scale;
        Density = density;
    }

    protected internal override void ApplyPageOffsets()
    {
        // Adds the effect value to HeaderBytes on every call, so repeated calls accumulate;
        // without state nothing is added.
        if (state != null)
        {
            HeaderBytes += state.GetEffects().bdak();
        }
    }

    /// <summary>
    /// Assumes a 54-byte header and 3-byte pixels. The loop covers every pixel up to the end.
    /// </summary>
    private static byte[] SwapRedBlue(byte[] data)
    {
        byte[] result = new byte[data.Length];
        int headerSize = 54;
        System.Array.Copy(data, 0, result, 0, headerSize);
        int step = OpcodeLookup.LookupFirst(ColorModel3.Rgb);
        // Bytes 0 and 2 of each step-sized group are exchanged and byte 1 kept; a remainder
        // shorter than step is not copied and stays zero in the result.
        for (int i = headerSize; i <= data.Length - step; i += step)
        {
            result[i] = data[i + 2];
            result[i + 1] = data[i + 1];
            result[i + 2] = data[i];
        }

        return result;
    }
}
