/*
 * Holds several unrelated codec and rendering helpers. AvifEncoderContext decodes a frame into a
 * shared SubContainerState, then decodes one tile from the bytes left over and appends it to that
 * same state. Adler32Checksum continues a running Adler-32 value, and TileLayout2 clips
 * fixed-height strips to a bounding rectangle. ScaleEncoderBase searches a level by comparing
 * penalised costs and keeps whichever of two block lists has the lower entropy estimate. The two
 * OpenDocument classes draw rectangles and swap graphic styles in and out around styled objects.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.PathResources;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

internal sealed class AvifEncoderContext : TileDecodingContext {
    private readonly Dictionary<int, short> codeTable;
    /// <summary>
    /// Shared result: GetOutputBuffer returns it, and each EncodeImage call sets its host and
    /// appends one more entry to it.
    /// </summary>
    private readonly SubContainerState subContainerState;

    public AvifEncoderContext(RenderState renderState, BitStreamReader3 reader, BitStreamReader source, SelneNo.FileFormats.Avif.AvifImage image, CodecContext options, Dictionary<int, short> codeTable) : base(reader, source, image, options) {
        this.codeTable = codeTable;
        subContainerState = new SubContainerState(renderState);
    }

    public SubContainerState GetOutputBuffer() {
        return this.subContainerState;
    }

    /// <summary>
    /// Despite the name, this decodes: first a frame, then a tile from whatever part of length the
    /// frame did not consume. Example: start at bit 80 and, after alignment, end at bit 240, so
    /// (240 - 80) / 8 = 20 bytes are read; a length of 100 leaves 80 for the tile.
    /// </summary>
    public SubContainerState EncodeImage(int length) {
        int startPosition = checked((int) this.Source.BitPosition());
        TileDecoder2 decoder = new TileDecoder2(this.subContainerState, this.BitReader, this.bgey, this.Options, this.Options.GetFrameBuffer(), this.codeTable, this.Source);
        this.subContainerState.SetHost(decoder.DecodeFrame());
        // Aligning before measuring makes the bit count a whole number of bytes, so the division
        // by 8 below drops nothing and the tile starts on a byte boundary.
        this.AlignToByte();
        int bytesRead = checked((int) this.Source.BitPosition() - startPosition) / 8;
        length = checked(length - bytesRead);
        AvifTileDecoder tileDecoder = new AvifTileDecoder(new RenderState(), this.bgey, this.BitReader, this.Source, this.Options);
        this.subContainerState.GetEntries().Add(tileDecoder.DecodeTile(length));
        return this.subContainerState;
    }
}

internal static class Adler32Checksum {
    /// <summary>
    /// Continues an Adler-32 checksum from adler over count bytes starting at offset; passing 1
    /// starts a fresh one. Example: adler 1 and the single byte 97 give sumA 98 and sumB 98, so the
    /// result is 0x00620062. With count 0 the input value comes back unchanged.
    /// </summary>
    public static uint ComputeAdler32(uint adler, IList<byte> data, int offset, int count) {
        // A null buffer yields 1, the Adler-32 starting value, whatever adler was.
        if (data == null) {
            return 1u;
        }

        uint sumA = adler & 65535u;
        uint sumB = ((adler >> 16) & 65535u);
        while (count > 0) {
            // 5552 is the largest run for which sumB cannot overflow 32 bits before the modulo
            // below, so the reduction runs once per chunk instead of once per byte.
            int chunk = ((count >= 5552) ? 5552 : count);
            count -= chunk;
            for (; chunk >= 16; chunk -= 16) {
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
                sumA += data[offset++];
                sumB += sumA;
            }

            if (chunk != 0) {
                int remaining;
                do {
                    sumA += data[offset++];
                    sumB += sumA;
                    remaining = chunk - 1;
                    chunk = remaining;
                } while (remaining != 0);
            }

            // 65521 is the Adler-32 modulus, the largest prime below 65536.
            sumA %= 65521u;
            sumB %= 65521u;
        }

        return (sumB << 16) | sumA;
    }
}

internal sealed class TileLayout2 {
    /// <summary>
    /// Returns the part of bounds covered by one strip of 8 * blockRows rows, clipping the first
    /// and last strips to bounds and keeping its full width. Example: blockRows 2 gives strips 16
    /// high; with bounds.Y 10 and Bottom 50, strip 0 spans rows 10 to 16 (height 6), strip 1 spans
    /// 16 to 32, and last strip 3 spans 48 to 50 (height 2).
    /// </summary>
    public static SelneNo.Rectangle ComputeTileRectangle(int stripIndex, int lastStripIndex, int blockRows, SelneNo.Rectangle bounds) {
        int stripHeight = 8 * blockRows;
        int firstStrip = bounds.Y / stripHeight;
        int top = ((stripIndex == firstStrip) ? bounds.Y : (stripIndex * stripHeight));
        int height = stripHeight;
        if (stripIndex == lastStripIndex) {
            if (stripIndex == firstStrip)
                height = bounds.Bottom - bounds.Y;
            else
                height = bounds.Bottom - stripIndex * stripHeight;
        }
        else if (stripIndex == firstStrip) {
            height = ((stripIndex + 1) * stripHeight - bounds.Y);
        }

        return new SelneNo.Rectangle(bounds.X, top, bounds.Width, height);
    }
}

internal sealed class PngFormatProvider : PngChunkReader {
    /// <summary>
    /// Binds this reader to the gAMA chunk, whose PNG payload is one four-byte integer.
    /// </summary>
    public override ChunkType GetChunkType() {
        return ChunkType.gAMA;
    }

    /// <summary>
    /// length is not used: exactly four bytes are read, so any extra bytes in a longer chunk are
    /// left unread.
    /// </summary>
    protected override SerializableBlock LoadImageBody(PngStream stream, int length) {
        StampRecord record = new StampRecord();
        record.SetStoredValue(stream.ReadInt32());
        return record;
    }
}

internal abstract partial class ScaleEncoderBase {
    protected abstract bool __na408babc73b8a4dd01f110c7(EncodeContext context, int level, bool firstPass, BlockList2 blocks);

    protected abstract bool TryCheckSecondary(EncodeContext context, BlockList2 blocks);

    protected abstract double MeasureCost(EncodeContext context, int level, BlockList2 blocks);

    protected abstract bool __n76ddacabfeb8b512b6c52de4(EncodeContext context, BlockList2 blocks);

    protected abstract bool TryImproveCandidate(EncodeContext context, BlockList2 blocks);

    protected sealed partial class EncodeContext {
        public readonly int Stride;

        public readonly int Count;

        public readonly int Offset;

        public readonly IList<int> Data;

        public readonly int[] Partitions;

        public readonly LongestMatchFinder MatchFinder;

        public readonly bool FastMode;

        public readonly int Quality;

        public readonly BlockList2[] Candidates;

        public readonly BufferPool2 Options;

        private int level;

        public int GetLevel() {
            return this.level;
        }

        public void SetLevel(int value) {
            this.level = value;
        }
    }

    /// <summary>
    /// level is read as the starting upper bound for the search and overwritten with the level
    /// finally chosen. The result is null when any step fails, and the subclass is chosen only by
    /// whether the context has partitions.
    /// </summary>
    public static BlockList2 Encode(int stride, int count, IList<int> data, int quality, bool fastMode, ref int level, LongestMatchFinder matchFinder, BlockList2[] candidates, BufferPool2 pool) {
        EncodeContext context = new EncodeContext(stride, count, data, quality, fastMode, level, matchFinder, candidates, pool);
        return ((context.Partitions == null) ? ((ScaleEncoderBase)new RasterRleCompressor()) : ((ScaleEncoderBase)new RunLengthEncoder2())).SelectBlocks(context, out level);
    }

    protected int EstimateOverhead(int size, bool compact) {
        return ((!compact) ? 8 : 6) + size * size / 128;
    }

    /// <summary>
    /// Higher quality gives a larger scale. Above 75 the result is the cap 1048456; otherwise size
    /// is shifted left by 8, 6 or 4 bits for the bands above 50, above 25 and the rest. Example:
    /// quality 60 and size 1000 give 256000, while size 5000 would give 1280000, clamped to
    /// 1048456.
    /// </summary>
    protected int ClampScale(int quality, int size) {
        int scale = ((quality <= 75) ? ((quality <= 50) ? ((quality <= 25) ? (size << 4) : (size << 6)) : (size << 8)) : 1048456);
        return (scale <= 1048456) ? scale : 1048456;
    }

    protected int ClampLimit(int value) {
        return (value < 4096) ? value : 4096;
    }

    /// <summary>
    /// Splits value into a row and a column by stride. Positions in the first rows near either edge
    /// are replaced from a 16-wide table row, and every other value is raised by 120. Example: with
    /// stride 100, value 203 is row 2, column 3, giving index 37; value 199 is row 1, column 99, so
    /// the right-edge branch uses index 2 * 16 + 8 + 1 = 41.
    /// </summary>
    protected int MapLevel(int stride, int value) {
        int row = value / stride;
        int column = value - row * stride;
        if (column <= 8 && row < 8) {
            return DeflateTables.biqt[row * 16 + 8 - column] + 1;
        }

        if (column > stride - 8 && row < 7) {
            return DeflateTables.biqt[(row + 1) * 16 + 8 + (stride - column)] + 1;
        }

        return value + 120;
    }

    private BlockList2 SelectBlocks(EncodeContext context, out int level) {
        BlockList2 result = ((!context.FastMode) ? EncodeBest(context) : EncodeFast(context));
        level = context.GetLevel();
        return result;
    }

    private BlockList2 EncodeFast(EncodeContext context) {
        BlockList2 blocks = context.Candidates[0];
        context.SetLevel(0);
        if (!__na408babc73b8a4dd01f110c7(context, 0, true, blocks)) {
            return null;
        }

        ApplyLevelMapping(context, blocks);
        return blocks;
    }

    /// <summary>
    /// Searches a level on the first candidate and fills the second. It then keeps whichever
    /// candidate has the smaller entropy estimate at that level, with ties going to the second. At
    /// quality 25 or more, a copy of a winning first list gets one improvement attempt.
    /// </summary>
    private BlockList2 EncodeBest(EncodeContext context) {
        BlockList2 primary = context.Candidates[0];
        BlockList2 secondary = context.Candidates[1];
        int searched;
        if (!SearchLevel(context, primary, out searched))
            return null;
        if (searched != 0) {
            if (context.GetLevel() > 0 && !__n76ddacabfeb8b512b6c52de4(context, primary)) {
                return null;
            }
        }
        else if (!__na408babc73b8a4dd01f110c7(context, context.GetLevel(), false, primary)) {
            return null;
        }

        if (!TryCheckSecondary(context, secondary)) {
            return null;
        }

        EntropyHistogram histogram = new EntropyHistogram(context.GetLevel());
        histogram.InitializeFrom(primary, context.GetLevel());
        double primaryBits = histogram.EstimateBits();
        histogram = new EntropyHistogram(context.GetLevel());
        histogram.InitializeFrom(secondary, context.GetLevel());
        double secondaryBits = histogram.EstimateBits();
        BlockList2 best;
        if (primaryBits < secondaryBits) {
            best = primary;
            if (context.Quality >= 25) {
                if (!secondary.CopyFrom(primary)) {
                    return null;
                }

                if (TryImproveCandidate(context, secondary)) {
                    histogram.InitializeFrom(secondary, context.GetLevel());
                    if (histogram.EstimateBits() < primaryBits) {
                        best = secondary;
                    }
                }
            }
        }
        else {
            best = secondary;
        }

        ApplyLevelMapping(context, best);
        return best;
    }

    private void ApplyLevelMapping(EncodeContext context, BlockList2 blocks) {
        LayerEnumerator enumerator = new LayerEnumerator(blocks);
        while (enumerator.TryAdvance()) {
            if (enumerator.GetCurrentItem().cdgn()) {
                int value = enumerator.GetCurrentItem().__na71fcd1deb211e7101a6d7b1();
                int mapped = MapLevel(context.Stride, value);
                enumerator.GetCurrentItem().__n5b7eb9d88ff34da0fafc272f(mapped);
            }

            enumerator.Advance();
        }
    }

    /// <summary>
    /// Narrows a level between 0 and the starting level by halving the range toward the cheaper
    /// end. searched is 1 only when the loop ran, and the blocks are built once at level 0
    /// beforehand. Example: start 8, cost 100 at 0 and 90 * 1.004 = 90.36 at 8: level becomes 8 and
    /// low moves to 4, 6, then 7; (7 + 8) / 2 leaves low at 7, so the loop stops.
    /// </summary>
    private bool SearchLevel(EncodeContext context, BlockList2 blocks, out int searched) {
        bool lowChanged = true;
        bool highChanged = true;
        double lowCost = 1e30f;
        double highCost = 1e30f;
        int low = 0;
        int high = ((context.Quality > 25) ? context.GetLevel() : 0);
        searched = 0;
        if (high == 0) {
            context.SetLevel(0);
            return true;
        }

        if (!__na408babc73b8a4dd01f110c7(context, low, false, blocks)) {
            return false;
        }

        do {
            if (lowChanged) {
                lowCost = MeasureCost(context, low, blocks);
                // Multiplies the cost by 1 + 0.0005 * level, so a higher level must be cheaper by
                // more than that fraction to win.
                lowCost += lowCost * low * 0.0005;
                lowChanged = false;
            }

            if (highChanged) {
                highCost = MeasureCost(context, high, blocks);
                highCost += highCost * high * 0.0005;
                highChanged = false;
            }

            // When the high end is cheaper it becomes the chosen level and low moves halfway up;
            // otherwise low is chosen and high moves halfway down. The loop ends when neither end
            // moves.
            if (highCost < lowCost) {
                int previousLow = low;
                context.SetLevel(high);
                low = (low + high) / 2;
                if (low != previousLow) {
                    lowChanged = true;
                }
            }
            else {
                context.SetLevel(low);
                high = (low + high) / 2;
                if (high != low) {
                    highChanged = true;
                }
            }
        } while (lowChanged || highChanged);
        searched = 1;
        return true;
    }
}

internal sealed class RoundedRectangleRenderer : OdStyledObjectPainter {
    /// <summary>
    /// Objects other than OdRectangle are ignored.
    /// </summary>
    protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) {
        if (!(odObject is SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdRectangle rectangle)) {
            return;
        }

        // A radius of exactly zero draws square corners; any other value passes a corner size of
        // twice the radius in both directions.
        if (rectangle.CornerRadius == 0f) {
            context.GetRasterizer().AddRectangle(rectangle.Rectangle);
        }
        else {
            context.GetRasterizer().AddRoundedRectangle(rectangle.Rectangle, new SelneNo.SizeF(rectangle.CornerRadius * 2f, rectangle.CornerRadius * 2f));
        }
    }
}

internal abstract class StyledObjectRenderer : OdObjectVisitor {
    private SelneNo.FileFormats.OpenDocument.Objects.OdGraphicStyle previousStyle;

    protected abstract void ApplyObjectContent(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject);

    /// <summary>
    /// For a styled object with a non-null style, this saves the context style, installs the
    /// object's style and pushes it to the rasterizer, then calls ApplyObjectContent. Objects that
    /// are not styled are skipped entirely, ApplyObjectContent included.
    /// </summary>
    protected override void VisitObject(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) {
        if (!(odObject is SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdStyledObject styledObject)) {
            return;
        }

        SelneNo.FileFormats.OpenDocument.Objects.OdGraphicStyle style = styledObject.Style;
        if (style != null) {
            previousStyle = context.GetGraphicStyle();
            context.SetGraphicStyle(style);
            ApplyStyle(context.GetRasterizer(), style);
        }

        ApplyObjectContent(context, odObject);
    }

    /// <summary>
    /// Renders the body first, so it still sees the object's style, then puts the saved style back
    /// on the rasterizer and the context.
    /// </summary>
    protected override void __n4808c779c6bbca1812459ae2(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) {
        RenderObjectBody(context, odObject);
        if (previousStyle != null) {
            ApplyStyle(context.GetRasterizer(), previousStyle);
            context.SetGraphicStyle(previousStyle);
        }
    }

    protected virtual void RenderObjectBody(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject) {
    }

    private void ApplyStyle(OdTextRenderer renderer, SelneNo.FileFormats.OpenDocument.Objects.OdGraphicStyle style) {
        if (style != null) {
            renderer.SetBrush(style.Brush);
            renderer.SetPen(style.Pen);
            renderer.SetFont(style.Font);
            renderer.SetPageIndex(style.TextColor);
        }
    }
}
