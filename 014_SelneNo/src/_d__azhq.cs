/*
 * Turns WMF records into handler objects, derives block-level segments for an image encoder,
 * converts viewport units, and writes small binary header records. RecordHandlerFactory looks up
 * each record's exact runtime type and creates a fresh handler, such as PatBltHandler, which
 * reports a record's area to the caller's border settings. PatternEncoder.EncodeBlock scores
 * prediction modes for one block at a time, using scratch statistics it shares between calls, and
 * counts the block's level in a histogram. CompressImage then clusters that histogram into at most
 * four segments, may smooth them, and writes per-segment delta and level values. ScaledViewport,
 * SignatureBlock and RatioRecord are standalone value and serialization types.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class RenderState4
{
    public int Count;
    public byte Kind;
    public byte Flags;
    public bool IsEnabled;
}

/// <summary>
/// Accepts only WmfPatBlt records; when computeBounds is false a valid record has no effect.
/// </summary>
internal sealed class PatBltHandler : WmfObjectHandler
{
    public override void ProcessObject(WmfObject record, bool computeBounds, IBorderSettings border)
    {
        WmfPatBlt patBlt = record as WmfPatBlt;
        if (patBlt == null)
        {
            // The message joins this handler's type name, a text from the string table and the
            // record's actual type name, so a wrong dispatch names both sides.
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }

        if (computeBounds)
        {
            // The area starts at the record's point, and its unsigned-looking width and height are
            // cast to int before the rectangle is built.
            border.SetArea(new Rectangle(patBlt.Point.X, patBlt.Point.Y, (int)patBlt.Width, (int)patBlt.Height));
        }
    }
}

/// <summary>
/// Subclasses must supply GetLayers and GetVersion, while SetOrigin and SetScale do nothing unless
/// overridden. The owner and page count are plain stored values that the helpers below read.
/// </summary>
[Label] internal abstract class RecordHandlerBase2 : IDocumentSettings
{
    private ContextPair2 owner;
    private int pageCount;

    public abstract List<INodeBase> GetLayers();
    public abstract int GetVersion();
    public virtual void SetOrigin(NamedValueDictionary origin) { }
    public virtual void SetScale(ItemCollection4 scale) { }
    public ContextPair2 GetOwner() { return owner; }
    public void SetOwner(ContextPair2 value) { owner = value; }
    public int GetPageCount() { return pageCount; }
    public void SetPageCount(int value) { pageCount = value; }

    /// <summary>
    /// Both ColorFF000000 and Empty map to the white palette entry. Every other color keeps its
    /// red, green and blue, and alpha is dropped.
    /// </summary>
    protected PaletteIndex ToColor(ArgbColor color)
    {
        if (color == ArgbColor.ColorFF000000 || color == ArgbColor.Empty)
        {
            return PaletteIndex.White();
        }

        return new PaletteIndex(color.GetRed(), color.GetGreen(), color.GetBlue());
    }

    protected void SetLabel(INodeBase node, ContextPair2 context)
    {
        // The node always gets the same fixed name from the string table, whatever the context
        // holds.
        node.SetName2(StringTable.GetString(1522932355));
    }

    protected void SetIndexText(CadNamedObject target, int index)
    {
        // The layer name is page count plus index, formatted with a format string from the table.
        // For example, page count 3 and index 2 give 5 in that format.
        target.SetLayerName((GetPageCount() + index).ToString(StringTable.GetString(1522883978)));
    }
}

/// <summary>
/// Stores the palette array reference exactly as it is passed in.
/// </summary>
[Label] internal sealed class PaletteHolder : TargetHolder
{
    private Point3D[] palette;

    public Point3D[] GetPalette() { return palette; }
    public void SetPalette(Point3D[] value) { palette = value; }
}

/// <summary>
/// Equality combines the base check with the two vectors and the fill color. Label, pattern and
/// hatch take no part in it, and fillColor starts at Point3D.Zero.
/// </summary>
[Label] internal sealed class GradientBrush : RouteShapeBase
{
    private Vector4 startVector;
    private Vector4 endVector;
    private string label;
    private PlaneSurfaceEntity pattern;
    private CadRegion hatch;
    private Point3D fillColor = Point3D.Zero;

    public PlaneSurfaceEntity GetPattern() { return pattern; }
    public void SetPattern(PlaneSurfaceEntity value) { pattern = value; }
    public CadRegion GetHatch() { return hatch; }
    public void SetHatch(CadRegion value) { hatch = value; }
    public string GetLabel() { return label; }
    public void SetLabel(string value) { label = value; }
    internal Point3D GetFillColor() { return fillColor; }
    internal void SetFillColor(Point3D value) { fillColor = value; }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664134);
    }

    /// <summary>
    /// Expects at least nine floats: owner pelvilia, start pelvilia and end pelvilia, each given w = 1. A label is
    /// taken only from a third string that is non-empty.
    /// </summary>
    public override void Load(string name, List<int> integers, List<float> floats, List<string> strings)
    {
        // The base loads first, then floats 0 to 8 are read by index. A list with fewer than nine
        // floats makes the List indexer throw ArgumentOutOfRangeException.
        base.Load(name, integers, floats, strings);
        SetOwner(new Vector4(floats[0], floats[1], floats[2], 1d));
        startVector = new Vector4(floats[3], floats[4], floats[5], 1d);
        endVector = new Vector4(floats[6], floats[7], floats[8], 1d);
        // A null or empty third string leaves any earlier label in place rather than clearing it.
        if (strings.Count > 2 && !string.IsNullOrEmpty(strings[2]))
        {
            label = strings[2];
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        GradientBrush other = obj as GradientBrush;
        if (other == null)
        {
            return false;
        }

        // Two brushes that differ only in label, pattern or hatch compare equal here.
        return startVector == other.startVector && endVector == other.endVector && fillColor.Equals(other.fillColor);
    }

    public override int GetHashCode()
    {
        // Hashing goes to the base alone, so brushes that pass this Equals also pass the base
        // check the hash relies on.
        return base.GetHashCode();
    }
}

/// <summary>
/// The lookup uses the record's exact runtime type, so a subclass of a mapped record type does not
/// match. Unmapped types get a NoOpRecordHandler instead of an error.
/// </summary>
internal static class RecordHandlerFactory
{
    /// <summary>
    /// Each value type must have a public parameterless constructor and derive from
    /// WmfObjectHandler. Otherwise CreateHandler fails when that record type first shows up.
    /// </summary>
    private static readonly Dictionary<Type, Type> HandlerTypes = new Dictionary<Type, Type>
    {
        { typeof(WmfExtTextOut), typeof(ExtTextOutRecordHandler) },
        { typeof(WmfSetWindowExt), typeof(SetWindowExtHandler) },
        { typeof(WmfSetWindowOrg), typeof(SetWindowOrgHandler) },
        { typeof(WmfSetMapMode), typeof(WmfSetMapModeHandler2) },
        { typeof(WmfSetBkMode), typeof(SetBkModeHandler) },
        { typeof(WmfSetPolyFillMode), typeof(WmfSetPolyFillModeHandler) },
        { typeof(WmfSetTextAlign), typeof(WmfSetTextAlignHandler) },
        { typeof(WmfSetTextColor), typeof(WmfSetTextColorHandler) },
        { typeof(WmfSetRop2), typeof(Rop2RecordHandler) },
        { typeof(WmfEscape), typeof(WmfObjectValidator) },
        { typeof(WmfCreatePenInDirect), typeof(CreatePenHandler) },
        { typeof(WmfCreateBrushInDirect), typeof(CreateBrushHandler) },
        { typeof(WmfCreateFontInDirect), typeof(WmfCreateFontHandler2) },
        { typeof(WmfPolygon), typeof(PolygonHandler) },
        { typeof(WmfPolyPolygon), typeof(PolyPolygonHandler) },
        { typeof(WmfPolyLine), typeof(PolyLineHandler) },
        { typeof(WmfMoveTo), typeof(WmfMoveToHandler) },
        { typeof(WmfLineTo), typeof(LineToRecordHandler) },
        { typeof(WmfSaveDc), typeof(WmfNoOpHandler) },
        { typeof(WmfRestoreDc), typeof(RestoreDcRecordHandler) },
        { typeof(WmfIntersectClipRect), typeof(WmfIntersectClipRectHandler2) },
        { typeof(WmfSelectObject), typeof(WmfSelectObjectHandler2) },
        { typeof(WmfDeleteObject), typeof(WmfDeleteObjectHandler) },
        { typeof(WmfCreatePalette), typeof(WmfCreatePaletteHandler2) },
        { typeof(WmfSelectPalette), typeof(WmfSelectPaletteHandler) },
        { typeof(WmfRealizePalette), typeof(StateResetHandler) },
        { typeof(WmfSetPalentries), typeof(WmfSetPalEntriesHandler) },
        { typeof(WmfSetTextJustification), typeof(WmfSetTextJustificationHandler) },
        { typeof(WmfSetBkColor), typeof(WmfSetBkColorHandler) },
        { typeof(WmfSetStretchbltMode), typeof(WmfSetStretchBltModeHandler) },
        { typeof(WmfRectangle), typeof(WmfRectangleHandler) },
        { typeof(WmfEllipse), typeof(WmfEllipseHandler) },
        { typeof(WmfDibStrechBlt), typeof(WmfDibStretchHandler) },
        { typeof(WmfSelectClipRegion), typeof(WmfSelectClipRegionHandler) },
        { typeof(WmfSetTextCharExtra), typeof(SetTextCharExtraHandler) },
        { typeof(WmfResizePalette), typeof(ResizePaletteHandler2) },
        { typeof(WmfDibCreatePatternBrush), typeof(WmfPatternBrushHandler) },
        { typeof(WmfSetLayout), typeof(SetLayoutHandler) },
        { typeof(WmfOffsetViewPortOrg), typeof(WmfViewportOriginHandler) },
        { typeof(WmfOffsetClipRgn), typeof(WmfOffsetClipRgnHandler) },
        { typeof(WmfFillRegion), typeof(WmfFillRegionHandler) },
        { typeof(WmfSetMapperFlags), typeof(WmfSetMapperFlagsRecordHandler) },
        { typeof(WmfSetViewportOrg), typeof(SetViewportOrgHandler) },
        { typeof(WmfSetViewportExt), typeof(ViewportExtHandler) },
        { typeof(WmfOffsetWindowOrg), typeof(WmfOffsetWindowOrgHandler) },
        { typeof(WmfScaleWindowExt), typeof(WmfScaleWindowExtHandler) },
        { typeof(WmfScaleViewportExt), typeof(ScaleViewportExtHandler) },
        { typeof(WmfExcludeClipRect), typeof(WmfExcludeClipRectHandler) },
        { typeof(WmfFloodFill), typeof(FloodFillValidator) },
        { typeof(WmfFrameRegion), typeof(WmfFrameRegionHandler2) },
        { typeof(WmfAnimatePalette), typeof(WmfAnimatePaletteHandler) },
        { typeof(WmfTextOut), typeof(TextOutHandler) },
        { typeof(WmfExtFloodFill), typeof(FloodFillValidator2) },
        { typeof(WmfSetPixel), typeof(WmfSetPixelHandler) },
        { typeof(WmfRoundRect), typeof(RoundRectRecordHandler) },
        { typeof(WmfPatBlt), typeof(PatBltHandler) },
        { typeof(WmfPie), typeof(WmfPieRecordHandler) },
        { typeof(WmfStretchBlt), typeof(StretchBltHandler) },
        { typeof(WmfInvertRegion), typeof(WmfInvertRegionValidator) },
        { typeof(WmfPaintRegion), typeof(PaintRegionHandler) },
        { typeof(WmfArc), typeof(WmfArcHandler) },
        { typeof(WmfChord), typeof(WmfChordHandler) },
        { typeof(WmfBitBlt), typeof(WmfBitBltRecordHandler) },
        { typeof(WmfSetDibToDev), typeof(SetDibToDevHandler) },
        { typeof(WmfDibBitBlt), typeof(WmfDibBitBltHandler) },
        { typeof(WmfStretchDib), typeof(StretchDibRecordHandler) },
        { typeof(WmfCreatePatternBrush), typeof(PatternBrushRecordHandler2) },
        { typeof(WmfCreateRegion), typeof(WmfCreateRegionHandler) },
        { typeof(WmfSetRelabs), typeof(WmfObjectProcessor) },
        { typeof(WmfEof), typeof(NoOpWmfHandler) },
    };

    internal static WmfObjectHandler CreateHandler(WmfObject record)
    {
        Type handlerType;
        if (HandlerTypes.TryGetValue(record.GetType(), out handlerType))
        {
            // A new handler is created on every call, so handlers share no state between records.
            return (WmfObjectHandler)Activator.CreateInstance(handlerType);
        }

        return new NoOpRecordHandler();
    }
}

/// <summary>
/// The single zoom object and the two-element zoomPair are scratch statistics, reset with
/// SetDefaults before each use. SelectPrimaryMode and SearchBestMode both reuse zoom, so their
/// results live only until the next reset.
/// </summary>
internal sealed class PatternEncoder
{
    private readonly FrameCoder coder;
    private readonly ZoomState zoom = new ZoomState();
    private readonly ZoomState[] zoomPair = new ZoomState[] { new ZoomState(), new ZoomState() };

    public PatternEncoder(FrameCoder coder)
    {
        this.coder = coder;
    }

    public static void EncodePrimaryRow(FrameCoder frame)
    {
        // A neighbour buffer is passed only when the column or row position is non-zero. A null
        // tells the native predictor that no neighbour exists on that edge of the image.
        byte[] left = frame.GetLumaColPos() != 0 ? frame.GetPredictorLeft() : null;
        byte[] top = frame.GetMbRow() != 0 ? frame.GetTopEdge() : null;
        NativeCodec.PredictPrimary(frame.GetWorkBuffer(), frame.GetWorkOffsetV(), left, frame.GetPointerU(), top, frame.GetLumaRowPos());
    }

    public static void EncodeRawRow(FrameCoder frame)
    {
        NativeCodec.PredictRaw(frame.GetWorkBuffer(), frame.GetWorkOffsetV(), frame.GetBitBuffer(), frame.GetBitPos());
    }

    public static void EncodeSecondaryRow(FrameCoder frame)
    {
        byte[] left = frame.GetLumaColPos() != 0 ? frame.GetPredictorLeft() : null;
        // The top argument comes from GetLeftEdge when the macroblock row is non-zero, and is null
        // on the first row.
        byte[] top = frame.GetMbRow() != 0 ? frame.GetLeftEdge() : null;
        NativeCodec.PredictSecondary(frame.GetWorkBuffer(), frame.GetWorkOffsetV(), left, frame.GetLumaStart(), top, frame.GetLeftPos());
    }

    /// <summary>
    /// The histogram needs at least 256 entries. primaryTotal receives the inverted combined level,
    /// while chromaTotal receives the raw chroma score.
    /// </summary>
    public void EncodeBlock(int[] histogram, ref int primaryTotal, ref int chromaTotal)
    {
        // Before scoring, the block is reset to mode 0 with the skip flag cleared and segment 0.
        coder.FillBlock(0);
        coder.SetSkipFlag(false);
        SetBlockSegment(0);
        int score = SelectPrimaryMode();
        // Only method 5 and above run the per-position search, which replaces the score only when
        // it does strictly better.
        if (coder.GetImage().GetMethod() >= 5)
        {
            score = SearchBestMode(score);
        }

        int chromaScore = SelectChromaMode();
        // Weights the primary score 3:1 over the chroma score, with rounding. For example, 100 and
        // 40 give (300+40+2)>>2 = 85, which InvertLevel turns into 170.
        score = (3 * score + chromaScore + 2) >> 2;
        score = InvertLevel(score);
        histogram[score]++;
        coder.GetImage().GetBlockInfos()[coder.GetRowIndex()].SetFlagsByte((byte)score);
        primaryTotal += score;
        chromaTotal += chromaScore;
    }

    /// <summary>
    /// For each position visited through LoadNextMode, two modes are tried and the better one is
    /// recorded in modes. The winner's statistics are folded into merged by a field-wise maximum.
    /// The chosen modes are copied into the block only if the merged score beats bestScore.
    /// </summary>
    public int SearchBestMode(int bestScore)
    {
        const int modeCount = 2;
        // Indexed by coder.GetMode(), so mode indices must stay below 16.
        byte[] modes = new byte[16];
        // merged is the shared zoom object, so whatever SelectPrimaryMode left there is reset at
        // this point.
        ZoomState merged = zoom.SetDefaults();
        ZoomState[] pair = zoomPair;
        int slot = 0;
        coder.BuildPredictorEdges();
        do
        {
            int best = -1;
            int source = coder.GetCursor() + ArithmeticTables.ModeOffsets[coder.GetMode()];
            // The raw prediction is written into the work buffer before its statistics are taken
            // from it.
            EncodeRawRow(coder);
            for (int mode = 0; mode < modeCount; mode++)
            {
                pair[slot].SetDefaults();
                NativeCodec.CollectStats(coder.GetWorkBuffer(), source, coder.GetWorkBuffer(), coder.GetWorkOffsetV() + ArithmeticTables.SecondaryOffsets[mode], 0, 1, pair[slot]);
                int score = pair[slot].ComputeScaledValue();
                if (score > best)
                {
                    best = score;
                    modes[coder.GetMode()] = (byte)mode;
                    // Toggling the slot keeps the best result in pair[slot ^ 1]. Mode 0 fills
                    // pair[0] and flips slot to 1. If mode 1 then wins, it filled pair[1] and slot
                    // returns to 0; if not, slot stays 1 and pair[0] still holds the winner.
                    slot ^= 1;
                }
            }

            MergeBounds(pair[slot ^ 1], merged);
        }
        while (coder.LoadNextMode(0));

        int total = merged.ComputeScaledValue();
        if (total > bestScore)
        {
            coder.CopyBlockFrom(modes);
            bestScore = total;
        }

        return bestScore;
    }

    /// <summary>
    /// Raises each field of target to the larger of the two, independently. Source (numerator 3,
    /// denominator 10) and target (5, 4) leave target at (5, 10), a pair that came from neither
    /// input.
    /// </summary>
    public static void MergeBounds(ZoomState source, ZoomState target)
    {
        if (source.GetDenominator() > target.GetDenominator())
        {
            target.SetDenominator(source.GetDenominator());
        }

        if (source.GetNumerator() > target.GetNumerator())
        {
            target.SetNumerator(source.GetNumerator());
        }
    }

    /// <summary>
    /// Segmentation runs only for progressive output, more than one row, or method 0. The result is
    /// true on every path.
    /// </summary>
    public static bool CompressImage(EncoderOptions2 options, ScanState3 scan, BlockEncoder image)
    {
        bool result = true;
        if (options.Progressive || scan.GetRowCount() > 1 || image.GetMethod() == 0)
        {
            int height = image.GetBlockHeight();
            int blockCount = height * image.GetBlockWidth();
            LzwDecoder decoder = new LzwDecoder(image, 0, height);
            decoder.Decode();
            // The averages are integer quotients of the decoder totals over the block count. A
            // block count of zero throws DivideByZeroException.
            image.SetCurrentAverage(decoder.GetCurrentCode() / blockCount);
            image.SetPreviousAverage(decoder.GetPreviousCode() / blockCount);
            BuildSegments(decoder.GetCodeTable(), options, scan, image);
        }

        return result;
    }

    /// <summary>
    /// A one-dimensional k-means over the 256-bin histogram with up to four centers. It stops after
    /// six passes or once the centers move less than 5 in total. It then maps every block's level
    /// onto its segment.
    /// </summary>
    private static void BuildSegments(int[] histogram, EncoderOptions2 options, ScanState3 scan, BlockEncoder image)
    {
        int segmentCount = scan.GetRowCount() < 4 ? scan.GetRowCount() : 4;
        int[] centers = new int[4];
        int[] counts = new int[4];
        int[] sums = new int[4];
        int[] assignment = new int[256];
        int weightedAverage = 0;

        int minValue = 0;
        // minValue and maxValue bound the lowest and highest non-empty bins, so clustering ignores
        // empty tails.
        while (minValue <= 255 && histogram[minValue] == 0)
        {
            minValue++;
        }

        int maxValue = 255;
        while (maxValue > minValue && histogram[maxValue] == 0)
        {
            maxValue--;
        }

        int range = maxValue - minValue;
        // The starting centers sit at odd multiples of range/(2n). With min 20, max 220 and n 4
        // they are 45, 95, 145 and 195.
        for (int index = 0, step = 1; index < segmentCount; index++, step += 2)
        {
            centers[index] = minValue + step * range / (2 * segmentCount);
        }

        for (int iteration = 0; iteration < 6; iteration++)
        {
            for (int index = 0; index < segmentCount; index++)
            {
                counts[index] = 0;
                sums[index] = 0;
            }

            int current = 0;
            for (int value = minValue; value <= maxValue; value++)
            {
                if (histogram[value] != 0)
                {
                    // Values are scanned upward and the centers stay ordered, so current only
                    // moves forward. The strict comparison leaves a tied value with the lower
                    // segment.
                    while (current + 1 < segmentCount && Math.Abs(value - centers[current + 1]) < Math.Abs(value - centers[current]))
                    {
                        current++;
                    }

                    assignment[value] = current;
                    sums[current] += value * histogram[value];
                    counts[current] += histogram[value];
                }
            }

            int displacement = 0;
            int total = 0;
            weightedAverage = 0;
            for (int index = 0; index < segmentCount; index++)
            {
                // An empty segment keeps its old center and adds nothing to the movement or the
                // weighted average.
                if (counts[index] != 0)
                {
                    // The center is the rounded mean value of its members. For example, a sum of
                    // 1000 over a count of 3 gives (1000+1)/3 = 333.
                    int center = (sums[index] + counts[index] / 2) / counts[index];
                    displacement += Math.Abs(centers[index] - center);
                    centers[index] = center;
                    weightedAverage += center * counts[index];
                    total += counts[index];
                }
            }

            // This is the population-weighted mean of the centers, rounded. AssignSegmentLevels
            // uses it as the zero point for the deltas.
            weightedAverage = (weightedAverage + total / 2) / total;
            if (displacement < 5)
            {
                break;
            }
        }

        // Each block gets its segment id through SetLineJoin, and its stored level is replaced by
        // that segment's center.
        for (int index = 0; index < image.GetBlockWidth() * image.GetBlockHeight(); index++)
        {
            DrawingState2 state = image.GetBlockInfos()[index];
            int level = state.GetFlagsByte();
            state.SetLineJoin((byte)assignment[level]);
            state.SetFlagsByte((byte)centers[assignment[level]]);
        }

        // Smoothing needs more than one segment and bit 0 of the options flags.
        if (segmentCount > 1 && (options.Flags & 1) != 0)
        {
            SmoothSegments(image);
        }

        AssignSegmentLevels(centers, weightedAverage, scan, image);
    }

    /// <summary>
    /// For example, 85 becomes 170, and an input of 300 gives -45, which is clamped to 0.
    /// </summary>
    private static int InvertLevel(int level)
    {
        level = 255 - level;
        return MathUtils.Clamp((double)level, 0, 255);
    }

    /// <summary>
    /// Writes the secondary prediction, compares two modes on the shared zoom statistics and fills
    /// the block with the winner. A tie keeps mode 0.
    /// </summary>
    private int SelectPrimaryMode()
    {
        const int modeCount = 2;
        int best = -1;
        int bestMode = 0;
        EncodeSecondaryRow(coder);
        ZoomState stats = zoom;
        for (int mode = 0; mode < modeCount; mode++)
        {
            stats.SetDefaults();
            NativeCodec.CollectStats(coder.GetWorkBuffer(), coder.GetCursor(), coder.GetWorkBuffer(), coder.GetWorkOffsetV() + ArithmeticTables.PrimaryOffsets[mode], 0, 16, stats);
            int score = stats.ComputeScaledValue();
            if (score > best)
            {
                best = score;
                bestMode = mode;
            }
        }

        coder.FillBlock((byte)bestMode);
        return best;
    }

    /// <summary>
    /// Works at a cursor offset of 16 with a fresh statistics object for each mode, then passes the
    /// winning mode to AddDelta.
    /// </summary>
    private int SelectChromaMode()
    {
        int best = -1;
        int bestMode = 0;
        EncodePrimaryRow(coder);
        for (int mode = 0; mode < 2; mode++)
        {
            ZoomState stats = new ZoomState();
            NativeCodec.CollectStats(coder.GetWorkBuffer(), coder.GetCursor() + 16, coder.GetWorkBuffer(), coder.GetWorkOffsetV() + ArithmeticTables.ChromaOffsets[mode], 16, 24, stats);
            int score = stats.ComputeScaledValue();
            if (score > best)
            {
                best = score;
                bestMode = mode;
            }
        }

        coder.AddDelta(bestMode);
        return best;
    }

    private void SetBlockSegment(byte segment)
    {
        coder.GetImage().GetBlockInfos()[coder.GetRowIndex()].SetLineJoin(segment);
    }

    /// <summary>
    /// Spreads the segment centers over 0 to 255 as levels, and scales their distance from the
    /// average into deltas clamped to ±127. With centers 50, 100, 150 and 200 and average 120, the
    /// span is 150. For 50 this gives delta -119 and level 0; for 200, delta 136, clamped to 127,
    /// and level 255.
    /// </summary>
    private static void AssignSegmentLevels(int[] centers, int average, ScanState3 scan, BlockEncoder image)
    {
        int count = scan.GetRowCount();
        int minCenter = centers[0];
        int maxCenter = centers[0];
        if (count > 1)
        {
            for (int index = 0; index < count; index++)
            {
                if (minCenter > centers[index])
                {
                    minCenter = centers[index];
                }

                if (maxCenter < centers[index])
                {
                    maxCenter = centers[index];
                }
            }
        }

        // Equal extremes, such as a single segment, widen the span to 1 so the divisions below
        // cannot divide by zero.
        if (maxCenter == minCenter)
        {
            maxCenter = minCenter + 1;
        }

        for (int index = 0; index < count; index++)
        {
            int delta = 255 * (centers[index] - average) / (maxCenter - minCenter);
            int level = 255 * (centers[index] - minCenter) / (maxCenter - minCenter);
            image.GetSegments()[index].SetDelta(MathUtils.Clamp((double)delta, -127, 127));
            image.GetSegments()[index].SetLevel(MathUtils.Clamp((double)level, 0, 255));
        }
    }

    /// <summary>
    /// A majority filter over the eight neighbours of each interior block; border rows and columns
    /// keep their segments. With a threshold of 5 out of 8, at most one segment can win.
    /// </summary>
    private static void SmoothSegments(BlockEncoder image)
    {
        int width = image.GetBlockWidth();
        int height = image.GetBlockHeight();
        const int threshold = 5;
        byte[] smoothed = new byte[width * height];
        for (int row = 1; row < height - 1; row++)
        {
            for (int column = 1; column < width - 1; column++)
            {
                // Sized for segment ids 0 to 3, the most BuildSegments produces.
                int[] votes = new int[4];
                int index = column + width * row;
                int segment = image.GetBlockInfos()[index].GetLineJoin();
                votes[image.GetBlockInfos()[index - width - 1].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index - width].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index - width + 1].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index - 1].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index + 1].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index + width - 1].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index + width].GetLineJoin()]++;
                votes[image.GetBlockInfos()[index + width + 1].GetLineJoin()]++;
                for (int candidate = 0; candidate < 4; candidate++)
                {
                    if (votes[candidate] >= threshold)
                    {
                        segment = candidate;
                        break;
                    }
                }

                // Results go into a separate buffer so blocks already changed do not affect their
                // neighbours' votes in the same pass.
                smoothed[column + row * width] = (byte)segment;
            }
        }

        for (int row = 1; row < height - 1; row++)
        {
            for (int column = 1; column < width - 1; column++)
            {
                image.GetBlockInfos()[column + width * row].SetLineJoin(smoothed[column + row * width]);
            }
        }
    }
}

internal sealed class EmptyState3
{
    public EmptyState3() { }
}

/// <summary>
/// Converts between stored and logical units with the ratio scale/scaleNumerator. A scaleNumerator
/// of 0 turns every conversion into an identity. A checksum ties the stored fields together.
/// </summary>
internal sealed class ScaledViewport
{
    private int checksum;
    private int offset;
    private int scaleNumerator;
    private int seed;
    private Rectangle bounds;
    private Size size;
    private int scale;
    private bool active;

    public int GetChecksum() { return checksum; }
    public void SetChecksum(int value) { checksum = value; }
    public int GetOffset() { return offset; }
    public void SetOffset(int value) { offset = value; }
    public int GetScaleNumerator() { return scaleNumerator; }
    public void SetScaleNumerator(int value) { scaleNumerator = value; }
    public int GetSeed() { return seed; }
    public void SetSeed(int value) { seed = value; }
    public Rectangle GetBounds() { return bounds; }
    public void SetBounds(Rectangle value) { bounds = value; }
    /// <summary>
    /// Both scaled-bounds getters convert the stored bounds on each call, and the stored value is
    /// left unchanged.
    /// </summary>
    public RectangleF GetScaledBoundsF() { return ToLogicalFloat(GetBounds()); }
    public Rectangle GetScaledBounds() { return ToLogicalUnits(GetBounds()); }
    public Size GetSize() { return size; }
    public void SetSize(Size value) { size = value; }
    public Size GetScaledSize() { return new Size(ToLogicalUnits(GetSize().Width), ToLogicalUnits(GetSize().Height)); }
    internal int GetScale() { return scale; }
    internal void SetScale(int value) { scale = value; }
    internal bool GetActive() { return active; }
    internal void SetActive(bool value) { active = value; }

    public long ComputeChecksum()
    {
        // XORs two constants, the offset, the low 16 bits of each bounds edge, the scale
        // numerator, and both 16-bit halves of the seed. VerifyChecksum compares this value with
        // the stored checksum.
        return 0xCDD7L ^ 0x9AC6L ^ GetOffset()
            ^ (0xFFFF & GetBounds().Left)
            ^ (0xFFFF & GetBounds().Top)
            ^ (0xFFFF & GetBounds().Right)
            ^ (0xFFFF & GetBounds().Bottom)
            ^ GetScaleNumerator()
            ^ (GetSeed() & 0xFFFFL)
            ^ ((GetSeed() & 0xFFFF0000L) >> 16);
    }

    public bool VerifyChecksum()
    {
        return ComputeChecksum() == GetChecksum();
    }

    public int ToLogicalUnits(int value)
    {
        // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
        return (int)Math.Round((double)ToLogicalFloat(value));
    }

    public float ToLogicalFloat(int value)
    {
        if (GetScaleNumerator() == 0)
        {
            return value;
        }

        // For example, scale 1440, numerator 576 and value 100 give 250.
        return (float)value * (float)GetScale() / GetScaleNumerator();
    }

    public int ToPhysicalUnits(int value)
    {
        // The inverse of ToLogicalFloat: 250 × 576 / 1440 gives back 100. The product is computed
        // in int before it is converted to double.
        return (int)(GetScaleNumerator() != 0 ? Math.Round((double)(value * GetScaleNumerator()) / (double)GetScale()) : value);
    }

    public int ToPhysicalUnitsF(float value)
    {
        return (int)(GetScaleNumerator() != 0 ? Math.Round((double)(value * GetScaleNumerator()) / (double)GetScale()) : value);
    }

    public Rectangle ToPhysicalUnits(Rectangle value)
    {
        // Width and height are converted on their own, not through the right and bottom edges.
        // Rounding can therefore place the far edge differently from converting it directly.
        return new Rectangle(ToPhysicalUnits(value.Left), ToPhysicalUnits(value.Top), ToPhysicalUnits(value.Width), ToPhysicalUnits(value.Height));
    }

    public Rectangle ToPhysicalUnitsF(RectangleF value)
    {
        return new Rectangle(ToPhysicalUnitsF(value.Left), ToPhysicalUnitsF(value.Top), ToPhysicalUnitsF(value.Width), ToPhysicalUnitsF(value.Height));
    }

    public RectangleF ToLogicalFloat(Rectangle value)
    {
        return new RectangleF(ToLogicalFloat(value.Left), ToLogicalFloat(value.Top), ToLogicalFloat(value.Width), ToLogicalFloat(value.Height));
    }

    public Rectangle ToLogicalUnits(Rectangle value)
    {
        return new Rectangle(ToLogicalUnits(value.Left), ToLogicalUnits(value.Top), ToLogicalUnits(value.Width), ToLogicalUnits(value.Height));
    }
}

/// <summary>
/// Holds a four-byte channel signature. It is built either from a channel through the Signatures
/// map or from raw bytes of exactly that length. GetKind reverses the map.
/// </summary>
[Configuration(FormatKind.Binary)] [Label] internal sealed class SignatureBlock : ImageHeaderBase
{
    [Serialized] private byte[] payload;

    [DefaultConstructor] protected SignatureBlock() { }

    public SignatureBlock(ChannelId channel)
    {
        // Unknown is rejected up front. Any other channel missing from Signatures would throw
        // KeyNotFoundException from the indexer.
        if (channel == ChannelId.Unknown)
        {
            throw new PsdFormatException2(StringTable.GetString(1522734646));
        }

        payload = EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetBytes(Signatures[channel]);
    }

    public SignatureBlock(byte[] data)
    {
        if (data.Length != 4)
        {
            throw new Exception(StringTable.GetString(1522734604));
        }

        payload = data;
    }

    /// <summary>
    /// Both the channel constructor and GetKind depend on this map. If two texts were equal, which
    /// channel GetKind returns would depend on dictionary enumeration order.
    /// </summary>
    private static readonly Dictionary<ChannelId, string> Signatures = new Dictionary<ChannelId, string>
    {
        { ChannelId.Red, StringTable.GetString(1522734830) },
        { ChannelId.Green, StringTable.GetString(1522734803) },
        { ChannelId.Blue, StringTable.GetString(1522734788) },
        { ChannelId.Alpha, StringTable.GetString(1522734793) },
    };

    [System.Runtime.CompilerServices.SpecialName] public override int GetSignature() => 943868237;
    [System.Runtime.CompilerServices.SpecialName] public override int GetVersion() => 1819177842;

    public byte[] GetPayload() { return payload; }

    public ChannelId GetKind()
    {
        // The payload is decoded with the same named encoding that the channel constructor uses,
        // and the text is matched against each entry in turn.
        string text = EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetString(payload, 0, payload.Length);
        foreach (KeyValuePair<ChannelId, string> entry in Signatures)
        {
            if (entry.Value == text)
            {
                return entry.Key;
            }
        }

        return ChannelId.Unknown;
    }

    /// <summary>
    /// Returns the payload length, or 0 when the payload is still null after the default
    /// constructor.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] public override int GetFlags()
    {
        int length = 0;
        if (payload != null)
        {
            length += payload.Length;
        }

        return length;
    }

    [System.Runtime.CompilerServices.SpecialName] public override int GetReserved() => 6;

    /// <summary>
    /// Writes the header signature and then the payload bytes to the stream; the length argument is
    /// not used.
    /// </summary>
    public override void ReadFields(StreamContainer stream, int length)
    {
        WriteSignature(stream);
        stream.Write(payload);
    }
}

[Configuration(FormatKind.Binary)] [Label] internal sealed class RatioRecord : BinaryRecord
{
    /// <summary>
    /// The constructor sets flags to 1064 for every new record.
    /// </summary>
    [DefaultConstructor]
    public RatioRecord()
    {
        SetFlags(1064);
    }

    [System.Runtime.CompilerServices.SpecialName] public override int GetDataLength() => 12;
    [System.Runtime.CompilerServices.SpecialName] public override int GetFixedLength() => 8;
    [Serialized] public int Index { get; set; }
    [Serialized] public double Weight { get; set; }

    /// <summary>
    /// Writes a 4-byte big-endian index followed by an 8-byte big-endian double, 12 bytes in total,
    /// which matches GetDataLength.
    /// </summary>
    protected override void WriteData(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Index));
        stream.Write(BigEndianConverter.GetBytesBigEndianDouble(Weight));
    }
}

/// <summary>
/// Fixes only the signature value, the same one SignatureBlock returns.
/// </summary>
[Configuration(FormatKind.Binary)] [Label] internal abstract class AbstractTagBlock : ImageHeaderBase
{
    protected AbstractTagBlock() { }
    [System.Runtime.CompilerServices.SpecialName] public override int GetSignature() => 943868237;
}

/// <summary>
/// Hands back whatever CoefficientTables exposes without copying it here, so writes through the
/// returned arrays reach the shared tables.
/// </summary>
internal sealed class LookupTables2
{
    public static double[] GetTableA()
    {
        return CoefficientTables.PrimaryCoefficients;
    }

    public static double[] GetTableB()
    {
        return CoefficientTables.SecondaryCoefficients;
    }
}
