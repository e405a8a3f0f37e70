/*
 * Holds a set of separate helpers for drawing, image decoding and encoding. A scene walker
 * composes transforms down a node tree and sends each path's index buckets to point, line or
 * triangle routines on a canvas. A chunk handler lookup probes a rewound stream against a fixed
 * ordered list and returns the first match. A histogram and a symbol-statistics model collect
 * counts and turn them into entropy-based cost estimates, and two models can be merged when their
 * combined cost stays under a bound. The rest packs palette bits, parses a big-endian entry table,
 * describes one format and runs a load task on a new worker thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor;

[Serializable]
internal abstract class ScalarBase : DisposableObject
{
    private float value;

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float val)
    {
        value = val;
    }
}

internal sealed class ResourcePair2
{
    private DrawingModel primary;

    private AffineMatrix secondary;

    /// <summary>
    /// Stores both references as given, with no null checks.
    /// </summary>
    public ResourcePair2(DrawingModel plot, AffineMatrix rect)
    {
        primary = plot;
        secondary = rect;
    }

    public DrawingModel GetPrimary()
    {
        return primary;
    }

    public AffineMatrix GetSecondary()
    {
        return secondary;
    }
}

internal static class NodeDispatcher
{
    /// <summary>
    /// Maps the primitive kind to the matching rasterizer routine. Any kind other than the five
    /// listed throws NotImplementedException. WriteNode only ever passes PointList, LineList or
    /// TriangleList.
    /// </summary>
    public static void EmitByKind<TVIn, TFIn>(RasterCanvas2 ctx, NodeKind2 traits, IEntityFactory<TVIn, TFIn> visitor, IVertexSource<TVIn> g) where TFIn : IPositioned<TFIn>
    {
        switch (traits)
        {
            case NodeKind2.PointList:
                TriangleRasterizer<TVIn, TFIn>.PointList.DrawPoints(ctx, visitor, g);
                break;
            case NodeKind2.LineList:
                TriangleRasterizer<TVIn, TFIn>.LinePrimitives.LineList.DrawLineList(ctx, visitor, g);
                break;
            case NodeKind2.LineStrip:
                TriangleRasterizer<TVIn, TFIn>.LinePrimitives.LineStrip.DrawLineStrip(ctx, visitor, g);
                break;
            case NodeKind2.TriangleList:
                TriangleRasterizer<TVIn, TFIn>.TriangleClipper.TriangleList.DrawTriangleList(ctx, visitor, g);
                break;
            case NodeKind2.TriangleStrip:
                TriangleRasterizer<TVIn, TFIn>.TriangleClipper.TriangleStrip.DrawTriangleStrip(ctx, visitor, g);
                break;
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Multiplies the parent matrix by this node's own transform, draws every path the node
    /// references with that product, then recurses into the children with it. Because of this, each
    /// level draws with the accumulated transform of all its ancestors, and a parent's paths are
    /// drawn before its children's.
    /// </summary>
    private static void WriteNode(RasterCanvas2 ctx, TreeNode10 info, Matrix42 matrix, DrawingGroup g)
    {
        Matrix42 transform = matrix * info.Transform;
        foreach (int pathIndex in info.PathIndices)
        {
            ObjectRecord8 record = g.GetPaths()[pathIndex];
            // Paths whose record index has an image go through a projection mapper and are drawn
            // only as triangle lists. The continue stops the same path from also reaching the
            // untextured branch below.
            if (g.HasImage(record.Index))
            {
                ProjectionMapper mapper = new ProjectionMapper(g.GetImages()[record.Index]);
                mapper.Initialize(g.GetFilter(), transform, g.GetEffects());
                foreach (IndexBucket bucket in record.Metadata.GetIndexBuckets())
                {
                    int count = bucket.indices.Count;
                    // Buckets with one or two indices are skipped here; for example, a count of 2
                    // draws nothing and a count of 3 draws triangles. A count of 0 also passes
                    // this test.
                    if (count < 1 || count > 2)
                    {
                        EmitByKind<EndpointPair, Vertex>(ctx, NodeKind2.TriangleList, mapper, new VertexSource(bucket, record));
                    }
                }
                continue;
            }
            // Records without notes are not drawn at all, though the node's children are still
            // visited.
            if (!record.HasNotes())
            {
                continue;
            }
            foreach (IndexBucket bucket in record.Metadata.GetIndexBuckets())
            {
                int count = bucket.indices.Count;
                NodeKind2 traits;
                // The bucket size picks the primitive. One index gives points and two give lines,
                // while any other count, including zero, is treated as triangles.
                switch (count)
                {
                    case 1:
                        traits = NodeKind2.PointList;
                        break;
                    case 2:
                        traits = NodeKind2.LineList;
                        break;
                    default:
                        traits = NodeKind2.TriangleList;
                        break;
                }
                // Records with links are drawn through a color pair mapper, and all other records
                // through a geometry converter. A new mapper is built for every bucket.
                if (record.HasLinks())
                {
                    ColorPairMapper colorMapper = new ColorPairMapper();
                    colorMapper.Initialize(g.GetFilter(), transform, g.GetEffects());
                    EmitByKind<TripleEntry, Segment>(ctx, traits, colorMapper, new VertexSource(bucket, record));
                    continue;
                }
                GeometryConverter2 converter = new GeometryConverter2();
                converter.UpdateTransforms(g.GetFilter(), transform);
                EmitByKind<Mapping, PointPair2>(ctx, traits, converter, new VertexSource(bucket, record));
            }
        }
        foreach (TreeNode10 child in info.Children)
        {
            WriteNode(ctx, child, transform, g);
        }
    }

    /// <summary>
    /// Each top-level shape starts from the group's own transform, which WriteNode then combines
    /// with the shape's transform.
    /// </summary>
    public static void WriteRoot(RasterCanvas2 ctx, DrawingGroup file)
    {
        TreeNode10[] array = file.GetShapes();
        foreach (TreeNode10 shape in array)
        {
            WriteNode(ctx, shape, file.GetTransform(), file);
        }
    }
}

internal static class FormatDetector4
{
    /// <summary>
    /// Order matters: DetectHandler returns the first handler whose check succeeds, so an earlier
    /// entry wins whenever more than one would match.
    /// </summary>
    private static readonly List<PngChunkReader> handlers;

    static FormatDetector4()
    {
        handlers = new List<PngChunkReader>();
        handlers.Add(new PngChunkFactory());
        handlers.Add(new TextChunkFactory());
        handlers.Add(new PngImageDataChunk());
        handlers.Add(new IendChunkFactory());
        handlers.Add(new GammaChunkReader());
        handlers.Add(new IhdrChunkReader());
        handlers.Add(new ChromaticityBlock());
        handlers.Add(new UShortArrayFactory());
        handlers.Add(new ChunkHandler9());
        handlers.Add(new PngChunkParser());
        handlers.Add(new NullStoreProvider());
        handlers.Add(new TextChunkReader());
        handlers.Add(new ChunkHandler13());
        handlers.Add(new TransparencyChunk());
        handlers.Add(new TextChunkDecoder());
    }

    /// <summary>
    /// Wraps the caller's underlying stream in a fresh reader and rewinds it before each probe, so
    /// every handler inspects the data from the start. It rewinds once more after the loop. Returns
    /// null when no handler matches.
    /// </summary>
    public static PngChunkReader DetectHandler(BigEndianStream stream)
    {
        PngChunkReader result = null;
        using (BigEndianStream reader = new BigEndianStream(stream.Stream))
        {
            for (int index = 0; index < handlers.Count; index++)
            {
                reader.SeekBegin();
                PngChunkReader handler = handlers[index];
                if (handler.MatchesChunkType(reader))
                {
                    result = handler;
                    break;
                }
            }
            reader.SeekBegin();
        }
        return result;
    }
}

/// <summary>
/// Counts samples under integer keys equal to twice the sample, truncated toward zero, and tracks
/// the lowest and highest key seen.
/// </summary>
internal sealed class Histogram
{
    private int minKey;

    private int maxKey;

    private Dictionary<int, int> counts;

    private int bucketSize;

    public Histogram(int precision)
    {
        SetCounts(new Dictionary<int, int>());
        SetBucketSize(precision);
        // Starting the extremes at the opposite ends of the int range lets the first sample set
        // both of them.
        minKey = int.MaxValue;
        maxKey = int.MinValue;
    }

    public Dictionary<int, int> GetCounts()
    {
        return counts;
    }

    private void SetCounts(Dictionary<int, int> val)
    {
        counts = val;
    }

    public int GetBucketSize()
    {
        return bucketSize;
    }

    private void SetBucketSize(int val)
    {
        bucketSize = val;
    }

    /// <summary>
    /// Returns the key it incremented. For example, 1.7 becomes 3.4 and key 3, and -1.7 becomes
    /// -3.4 and key -3, since the cast truncates toward zero.
    /// </summary>
    public int AddSample(double val)
    {
        int key = ToKey(val);
        if (GetCounts().ContainsKey(key))
        {
            int count = GetCounts()[key];
            GetCounts()[key] = count + 1;
        }
        else
        {
            GetCounts().Add(key, 1);
        }
        if (maxKey < key)
        {
            maxKey = key;
        }
        if (minKey > key)
        {
            minKey = key;
        }
        return key;
    }

    /// <summary>
    /// Integer-divides each key by twice maxResolution and sums the counts that land on the same
    /// new key. With maxResolution 4, keys 7 and 3 both map to 0 and key -9 maps to -1. A
    /// maxResolution of 0 throws DivideByZeroException.
    /// </summary>
    public Dictionary<int, int> Rebin(int maxResolution)
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> item in GetCounts())
        {
            int key = item.Key / (maxResolution << 1);
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] += item.Value;
            }
            else
            {
                dictionary.Add(key, item.Value);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Halving a key recovers the approximate sample, and the offset pushes it away from zero. With
    /// offset 0.25, key 3 gives 1.75 and key -3 gives -1.75, while key 0 gets +0.25.
    /// </summary>
    public List<double> GetBinCenters(double offset)
    {
        List<double> list = new List<double>();
        foreach (KeyValuePair<int, int> item in GetCounts())
        {
            list.Add(item.Key / 2.0 + ((item.Key < 0) ? (-offset) : offset));
        }
        return list;
    }

    /// <summary>
    /// When the bucket size is 0, the histogram resolution is first capped by the image resolution.
    /// The key span is |maxKey| plus |minKey| when minKey is negative, so min -3 and max 5 give 8,
    /// while min 2 and max 5 give 5. A span of 0 is raised to 1, and the smaller of span and
    /// resolution is returned, so resolution 10 with span 8 returns 8.
    /// </summary>
    public int ClampToRange(int histGridMaxResolution, int imgGridMaxResolution)
    {
        histGridMaxResolution = ((GetBucketSize() == 0 && histGridMaxResolution > imgGridMaxResolution) ? imgGridMaxResolution : histGridMaxResolution);
        int range = Math.Abs(maxKey);
        if (minKey < 0)
        {
            range -= minKey;
        }
        if (range == 0)
        {
            range++;
        }
        if (histGridMaxResolution <= range)
        {
            return histGridMaxResolution;
        }
        return range;
    }

    public int PassThrough(int depth)
    {
        return depth;
    }

    private int ToKey(double val)
    {
        double scaled;
        if (val < 0.0)
        {
            scaled = -2.0 * -val;
        }
        else
        {
            scaled = 2.0 * val;
        }
        // Both branches yield twice the value, so 0.4 and -0.4 both truncate to key 0.
        return (int)scaled;
    }
}

internal sealed class ColorIndexRecord : ByteHeaderBase
{
    private ushort code;

    public ushort GetCode()
    {
        return code;
    }

    public void SetCode(ushort val)
    {
        code = val;
    }

    /// <summary>
    /// Writes six bytes: a fixed 32-bit tag in big-endian order at offset 0, then the code as a
    /// big-endian 16-bit value at offset 4.
    /// </summary>
    protected override byte[] Serialize()
    {
        byte[] array = new byte[6];
        BigEndianConverter.WriteUInt32BigEndian(1649100612u, array, 0);
        BigEndianConverter.WriteUInt16BigEndian(code, array, 4);
        return array;
    }
}

/// <summary>
/// Keeps symbol counts for four 256-entry byte tables, a 40-entry table and a palette table of 280
/// plus 2^colorCount entries. It turns those counts into entropy cost estimates that drive merge
/// decisions and bucket scores.
/// </summary>
internal sealed class ColorModel2
{
    private long[] blueCounts;

    private double totalCost;

    private long[] greenCounts;

    private double greenCost;

    private long[] hueCounts;

    private long[] paletteCounts;

    private double paletteCost;

    private int colorCount;

    private long[] redCounts;

    private double redCost;

    private int paletteId;

    public ColorModel2(int precision)
    {
        Setup(precision);
    }

    public long[] GetBlueCounts()
    {
        return blueCounts;
    }

    private void SetBlueCounts(long[] val)
    {
        blueCounts = val;
    }

    public double GetTotalCost()
    {
        return totalCost;
    }

    public void SetTotalCost(double val)
    {
        totalCost = val;
    }

    public long[] GetGreenCounts()
    {
        return greenCounts;
    }

    private void SetGreenCounts(long[] val)
    {
        greenCounts = val;
    }

    public double GetGreenCost()
    {
        return greenCost;
    }

    private void SetGreenCost(double val)
    {
        greenCost = val;
    }

    public long[] GetHueCounts()
    {
        return hueCounts;
    }

    private void SetHueCounts(long[] val)
    {
        hueCounts = val;
    }

    public long[] GetPaletteCounts()
    {
        return paletteCounts;
    }

    private void SetPaletteCounts(long[] val)
    {
        paletteCounts = val;
    }

    public double GetPaletteCost()
    {
        return paletteCost;
    }

    private void SetPaletteCost(double val)
    {
        paletteCost = val;
    }

    public int GetColorCount()
    {
        return colorCount;
    }

    private void SetColorCount(int val)
    {
        colorCount = val;
    }

    public long[] GetRedCounts()
    {
        return redCounts;
    }

    private void SetRedCounts(long[] val)
    {
        redCounts = val;
    }

    public double GetRedCost()
    {
        return redCost;
    }

    private void SetRedCost(double val)
    {
        redCost = val;
    }

    public int GetPaletteId()
    {
        return paletteId;
    }

    private void SetPaletteId(int val)
    {
        paletteId = val;
    }

    /// <summary>
    /// For example, log2Size 3 gives 280 + 8 = 288, and 0 or any negative value gives 280.
    /// RecordSymbol fills slots 0–255 from a byte, slots from 256 from a looked-up level and slots
    /// from 280 from single-kind values.
    /// </summary>
    public static int ComputeTableSize(int log2Size)
    {
        int extra = 0;
        if (log2Size > 0)
        {
            extra = 1 << log2Size;
        }
        return 280 + extra;
    }

    /// <summary>
    /// When r2 is another model, this model's tables are overwritten with the elementwise sums of
    /// r1 and r2. When r2 is this model, r1 is added in place. Either way, the palette loop length
    /// comes from r1's color count, so this model's palette table must be at least that long.
    /// </summary>
    public void Accumulate(ColorModel2 r1, ColorModel2 r2)
    {
        int size = ComputeTableSize(r1.GetColorCount());
        if (r2 != this)
        {
            for (int i = 0; i < size; i++)
            {
                GetPaletteCounts()[i] = r1.GetPaletteCounts()[i] + r2.GetPaletteCounts()[i];
            }
            for (int j = 0; j < 40; j++)
            {
                GetHueCounts()[j] = r1.GetHueCounts()[j] + r2.GetHueCounts()[j];
            }
            for (int k = 0; k < 256; k++)
            {
                GetRedCounts()[k] = r1.GetRedCounts()[k] + r2.GetRedCounts()[k];
                GetGreenCounts()[k] = r1.GetGreenCounts()[k] + r2.GetGreenCounts()[k];
                GetBlueCounts()[k] = r1.GetBlueCounts()[k] + r2.GetBlueCounts()[k];
            }
            return;
        }
        for (int l = 0; l < size; l++)
        {
            GetPaletteCounts()[l] += r1.GetPaletteCounts()[l];
        }
        for (int m = 0; m < 40; m++)
        {
            GetHueCounts()[m] += r1.GetHueCounts()[m];
        }
        for (int n = 0; n < 256; n++)
        {
            GetRedCounts()[n] += r1.GetRedCounts()[n];
            GetGreenCounts()[n] += r1.GetGreenCounts()[n];
            GetBlueCounts()[n] += r1.GetBlueCounts()[n];
        }
    }

    /// <summary>
    /// Raises the bound by the two models' own totals, and TryAccumulateCost gives up once the
    /// running cost passes it. Only on success does this model take the merged counts and cost. The
    /// palette id is kept when both sides agree and set to -1 otherwise. For example, totals of 10
    /// and 12 with min 0 give bound 22; a combined cost of 20 merges and returns -2.
    /// </summary>
    public double TryMerge(ColorModel2 r1, ColorModel2 r2, double min)
    {
        double cost = 0.0;
        double baseCost = r1.GetTotalCost() + r2.GetTotalCost();
        min += baseCost;
        if (r1.TryAccumulateCost(r2, min, ref cost))
        {
            Accumulate(r1, r2);
            SetTotalCost(cost);
            SetColorCount(r1.GetColorCount());
            SetPaletteId((r1.GetPaletteId() == r2.GetPaletteId()) ? r1.GetPaletteId() : (-1));
        }
        return cost - baseCost;
    }

    /// <summary>
    /// A long-kind value spreads its bytes 3, 2, 1 and 0 over the blue, red, palette and green
    /// tables. A single-kind value bumps palette slot 280 plus its value. Any other value
    /// contributes the level of its extra part to palette slot 256 plus that level, and the level
    /// of its value to the 40-entry table.
    /// </summary>
    public void RecordSymbol(Variant2 colorIndex)
    {
        if (colorIndex.IsLongKind())
        {
            GetBlueCounts()[colorIndex.GetByteAt(3)]++;
            GetRedCounts()[colorIndex.GetByteAt(2)]++;
            GetPaletteCounts()[colorIndex.GetByteAt(1)]++;
            GetGreenCounts()[colorIndex.GetByteAt(0)]++;
        }
        else if (colorIndex.IsSingleKind())
        {
            int symbol = 280 + colorIndex.ReadValue();
            GetPaletteCounts()[symbol]++;
        }
        else
        {
            int log2Size;
            int log2Diff;
            IndexMath.GetIndexAndLevel(colorIndex.GetExtra(), out log2Size, out log2Diff);
            GetPaletteCounts()[256 + log2Size]++;
            IndexMath.GetIndexAndLevel(colorIndex.PeekValue(), out log2Size, out log2Diff);
            GetHueCounts()[log2Size]++;
        }
    }

    /// <summary>
    /// The palette table is sized from the current color count, so the count must be set before
    /// Reset; Setup and Initialize both do this.
    /// </summary>
    public void Reset()
    {
        SetBlueCounts(new long[256]);
        SetGreenCounts(new long[256]);
        SetRedCounts(new long[256]);
        SetHueCounts(new long[40]);
        SetPaletteCounts(new long[ComputeTableSize(GetColorCount())]);
        SetTotalCost(0.0);
        SetGreenCost(0.0);
        SetPaletteCost(0.0);
        SetRedCost(0.0);
        SetPaletteId(0);
    }

    /// <summary>
    /// Replaces the target reference with a new model of the same color count and copies every
    /// table and cached cost into it.
    /// </summary>
    public void CopyTo(ref ColorModel2 target)
    {
        target = new ColorModel2(GetColorCount());
        Array.Copy(GetPaletteCounts(), target.GetPaletteCounts(), target.GetPaletteCounts().Length);
        Array.Copy(GetBlueCounts(), target.GetBlueCounts(), target.GetBlueCounts().Length);
        Array.Copy(GetRedCounts(), target.GetRedCounts(), target.GetRedCounts().Length);
        Array.Copy(GetGreenCounts(), target.GetGreenCounts(), target.GetGreenCounts().Length);
        Array.Copy(GetHueCounts(), target.GetHueCounts(), target.GetHueCounts().Length);
        target.SetTotalCost(GetTotalCost());
        target.SetGreenCost(GetGreenCost());
        target.SetPaletteCost(GetPaletteCost());
        target.SetRedCost(GetRedCost());
        target.SetPaletteId(GetPaletteId());
    }

    /// <summary>
    /// A negative log2Size keeps the current color count. The counts are cleared before src is
    /// scanned, so earlier samples never carry over.
    /// </summary>
    public void Initialize(NodeList3 src, int log2Size = -1)
    {
        if (log2Size >= 0)
        {
            SetColorCount(log2Size);
        }
        Reset();
        ProcessSymbols(src);
    }

    /// <summary>
    /// Sums the entropy estimates of all five tables. It adds weighted terms over palette slots
    /// 256–279 and all 40 slots of the last table, and discards the best indices.
    /// </summary>
    public double GetTotalEstimate()
    {
        int log2size = -1;
        int precision = -1;
        int scalePlr = -1;
        int depthShiftPlr = -1;
        int time = -1;
        return ComputeEntropy(GetPaletteCounts(), ComputeTableSize(GetColorCount()), out log2size) + ComputeEntropy(GetRedCounts(), 256, out precision) + ComputeEntropy(GetGreenCounts(), 256, out scalePlr) + ComputeEntropy(GetBlueCounts(), 256, out depthShiftPlr) + ComputeEntropy(GetHueCounts(), 40, out time) + CompressionEstimator.ComputeWeightedSum(GetPaletteCounts(), 256, 24) + CompressionEstimator.ComputeWeightedSum(GetHueCounts(), 0, 40);
    }

    /// <summary>
    /// Puts the green, red and palette costs each into a 0–3 bucket against their bounds and
    /// combines them as base-4 digits. Buckets 1, 2 and 3 give 1 + 8 + 48 = 57.
    /// </summary>
    public int ComputeSplitScore(BoundsTracker transform)
    {
        double minZ = transform.GetMinZ();
        double maxZ = transform.GetMaxZ();
        return GetBucket(minZ, maxZ, GetGreenCost()) + 4 * GetBucket(transform.GetMinY(), transform.GetMaxY(), GetRedCost()) + 16 * GetBucket(transform.GetMinX(), transform.GetMaxX(), GetPaletteCost());
    }

    public int ComputeSingleScore(BoundsTracker transform)
    {
        double minX = transform.GetMinX();
        double maxX = transform.GetMaxX();
        return GetBucket(minX, maxX, GetPaletteCost());
    }

    /// <summary>
    /// A lerpFactor of at least 90 returns 0.16 at once. Otherwise, the factor halves for each size
    /// threshold passed and once more at 50 or below. For example, 600 bits with lerpFactor 40
    /// gives 0.16 / 2 / 2 / 2 = 0.02.
    /// </summary>
    public static double GetInitialFactor(int numBitsPerPoint, int lerpFactor)
    {
        double factor = 0.16;
        if (lerpFactor >= 90)
        {
            return factor;
        }
        if (numBitsPerPoint > 256)
        {
            factor /= 2.0;
        }
        if (numBitsPerPoint > 512)
        {
            factor /= 2.0;
        }
        if (numBitsPerPoint > 1024)
        {
            factor /= 2.0;
        }
        if (lerpFactor <= 50)
        {
            factor /= 2.0;
        }
        return factor;
    }

    /// <summary>
    /// Adds to whatever cost already holds and checks the bound after the palette, red, green, blue
    /// and last-table terms. An early false leaves the partial sum in cost.
    /// </summary>
    public bool TryAccumulateCost(ColorModel2 r2, double min, ref double cost)
    {
        cost = cost + CompressionEstimator.EstimateCombinedCost(GetPaletteCounts(), r2.GetPaletteCounts(), ComputeTableSize(GetColorCount()));
        cost = cost + CompressionEstimator.ComputeWeightedSumPair(GetPaletteCounts(), 256, r2.GetPaletteCounts(), 256, 24);
        if (cost > min)
        {
            return false;
        }
        cost = cost + CompressionEstimator.EstimateCombinedCost(GetRedCounts(), r2.GetRedCounts(), 256);
        if (cost > min)
        {
            return false;
        }
        cost = cost + CompressionEstimator.EstimateCombinedCost(GetGreenCounts(), r2.GetGreenCounts(), 256);
        if (cost > min)
        {
            return false;
        }
        cost = cost + CompressionEstimator.EstimateCombinedCost(GetBlueCounts(), r2.GetBlueCounts(), 256);
        if (cost > min)
        {
            return false;
        }
        cost = cost + CompressionEstimator.EstimateCombinedCost(GetHueCounts(), r2.GetHueCounts(), 40);
        cost = cost + CompressionEstimator.ComputeWeightedSumPair(GetHueCounts(), 0, r2.GetHueCounts(), 0, 40);
        if (cost > min)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starting at minus this model's total, the result is the pair cost less that total. The
    /// success flag is ignored, so a cost that passes the bound comes back partial.
    /// </summary>
    public double EstimateCostAgainst(ColorModel2 bitcost, double max_cost)
    {
        double cost = 0.0 - GetTotalCost();
        TryAccumulateCost(bitcost, max_cost, ref cost);
        return cost;
    }

    public void ProcessSymbols(NodeList3 src)
    {
        PageEnumerator enumerator = new PageEnumerator(src);
        while (enumerator.MoveNext())
        {
            RecordSymbol(enumerator.GetCurrent());
            enumerator.Advance();
        }
    }

    /// <summary>
    /// Caches the palette, red and green costs that ComputeSplitScore reads, and the total also
    /// includes the blue and 40-entry estimates. The id packs the best indices as blue&lt;&lt;24 |
    /// red&lt;&lt;16 | green; for example, 3, 5 and 7 give 0x03050007. Because -1 has every bit
    /// set, the OR equals -1 whenever any of the three is -1.
    /// </summary>
    public void UpdateCosts()
    {
        int type = 0;
        int size = 0;
        int time = 0;
        int log2size = 0;
        int log2size2 = 0;
        double blueEstimate = ComputeEntropy(GetBlueCounts(), 256, out type);
        double hueEstimate = ComputeEntropy(GetHueCounts(), 40, out log2size2) + CompressionEstimator.ComputeWeightedSum(GetHueCounts(), 0, 40);
        int log2size3 = ComputeTableSize(GetColorCount());
        double paletteEstimate = ComputeEntropy(GetPaletteCounts(), log2size3, out log2size) + CompressionEstimator.ComputeWeightedSum(GetPaletteCounts(), 256, 24);
        SetPaletteCost(paletteEstimate);
        double redEstimate = ComputeEntropy(GetRedCounts(), 256, out size);
        SetRedCost(redEstimate);
        double greenEstimate = ComputeEntropy(GetGreenCounts(), 256, out time);
        SetGreenCost(greenEstimate);
        double total = GetPaletteCost() + GetRedCost() + GetGreenCost() + blueEstimate + hueEstimate;
        SetTotalCost(total);
        if ((type | size | time) == -1)
        {
            SetPaletteId(-1);
        }
        else
        {
            SetPaletteId((type << 24) | (size << 16) | time);
        }
    }

    /// <summary>
    /// The tiny addition keeps the span above zero when max equals min. For example, min 0, max 10
    /// and target 5 give 4·5/10.000001 ≈ 1.99, so bucket 1. A target at max gives 3, and one
    /// slightly below min truncates to 0.
    /// </summary>
    private static int GetBucket(double min, double max, double target)
    {
        double span = max - min + 1E-06;
        double offset = target - min;
        return (int)(4.0 * offset / span);
    }

    private static double ComputeEntropy(long[] h, int size, out int best_i)
    {
        return CompressionEstimator.EstimateEntropy(h, size, out best_i) + CompressionEstimator.EstimateSingleCost(h, 0, size);
    }

    private void Setup(int precision)
    {
        SetColorCount(precision);
        Reset();
    }
}

internal sealed class PaletteDitherer : PackedBitmapBase
{
    /// <summary>
    /// Packs the low bit of each pixel's nearest palette index into bytes, most significant bit
    /// first. Each row's first byte starts at the shared bit offset and later bytes start at bit 0.
    /// Bits are ORed into the existing bytes, so bits already set stay set. With offset 5 and width
    /// 10, the first byte takes 3 pixels in bits 2–0 and the next takes 7 in bits 7–1.
    /// </summary>
    protected override void DecodeRows(byte[] cmapColors, int[] rasterData, Rectangle rectangle, BitmapDecoderBase.ScanlineInfo rasterizerState)
    {
        int height = rectangle.Height;
        int width = rectangle.Width;
        for (int i = 0; i < height; i++)
        {
            int pixelIndex = width * i;
            int byteIndex = rasterizerState.BytesPerLine * i;
            int bitOffset = rasterizerState.BitOffset;
            int remaining = width;
            while (remaining > 0)
            {
                int count = Math.Min(remaining, 8 - bitOffset);
                byte b = cmapColors[byteIndex];
                for (int j = 0; j < count; j++)
                {
                    int colorIndex = GetCachedPalette().GetNearestColorIndex(rasterData[pixelIndex++]);
                    colorIndex = (colorIndex & 1) << 7 - bitOffset;
                    b = (byte)(b | colorIndex);
                    bitOffset++;
                }
                remaining -= count;
                cmapColors[byteIndex++] = b;
                bitOffset = 0;
            }
        }
    }
}

internal sealed class CountHolder
{
    private int count;

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int val)
    {
        count = val;
    }
}

/// <summary>
/// Reads a 12-byte header, then EntryCount records of 16 bytes each, all big-endian. Entries tagged
/// Unused are dropped and EntryCount is rewritten, so 5 records with 2 unused end as 3.
/// </summary>
internal sealed class EntryTable2
{
    public uint Magic;

    public ushort EntryCount;

    public ushort VersionMajor;

    public ushort VersionMinor;

    public ushort Flags;

    public VersionInfo2[] Entries;

    public EntryTable2(byte[] data)
    {
        BigEndianReader2 reader = new BigEndianReader2(data);
        Magic = reader.ReadUInt32();
        EntryCount = reader.ReadUInt16();
        VersionMajor = reader.ReadUInt16();
        VersionMinor = reader.ReadUInt16();
        Flags = reader.ReadUInt16();
        ArrayList arrayList = new ArrayList(EntryCount);
        for (int i = 0; i < EntryCount; i++)
        {
            VersionInfo2 entry = new VersionInfo2();
            entry.Tag = FourCharCodes.DecodeFourCc(reader.ReadUInt32());
            entry.Major = reader.ReadUInt32();
            entry.Minor = reader.ReadUInt32();
            entry.Patch = reader.ReadUInt32();
            if (entry.Tag != FourCharCodes.Unused)
            {
                arrayList.Add(entry);
            }
        }
        EntryCount = (ushort)arrayList.Count;
        Entries = (VersionInfo2[])arrayList.ToArray(typeof(VersionInfo2));
    }
}

/// <summary>
/// Declares one edition and one format, and returns a new loader on every GetProbe call.
/// </summary>
internal sealed class DgnFormatProvider : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[1]
        {
            ProductEdition.DGN
        };
    }

    public override IImageLoader2 GetProbe()
    {
        return new DgnImageLoader();
    }

    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat>
        {
            FileFormat.DgnV7
        };
    }
}

internal sealed class BackgroundRunner : ItemsSource
{
    protected internal Thread Worker;

    protected internal ProcessingContextBase Task;

    private SyncQueue<IBinaryRecord> observers;

    public BackgroundRunner(SyncQueue<IBinaryRecord> observer)
    {
        observers = observer;
    }

    public void Load(LoadRequest p)
    {
        StartWorker(p.GetFileName());
    }

    public void LoadWithOptions(LoadRequest p)
    {
        StartWorker(p.GetFileName(), p.GetOptions());
    }

    /// <summary>
    /// Rejects an empty name or a missing file before doing anything else. The task is built only
    /// on the first call, so options passed on later calls are ignored. Every call starts a new
    /// thread on the task's Reset2.
    /// </summary>
    protected internal void StartWorker(string val, SyncQueue<ToleranceValue> observer = null)
    {
        if (observer == null)
        {
            observer = new SyncQueue<ToleranceValue>();
        }
        if (string.IsNullOrEmpty(val))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922789247));
        }
        if (!new FileInfo(val).Exists)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922789272) + val + ResourceStrings2.GetString(-922789252));
        }
        if (Task == null)
        {
            Task = new RequestQueueWorker(this, observer);
        }
        Worker = new Thread(Task.Reset2);
        Worker.Start();
    }

    internal override SyncQueue<IBinaryRecord> GetItems()
    {
        return observers;
    }

    /// <summary>
    /// A new thread is started only if a worker already exists. Any earlier thread is neither
    /// stopped nor joined here.
    /// </summary>
    public void SetTask(ProcessingContextBase value)
    {
        Task = value;
        if (Worker != null)
        {
            Worker = new Thread(value.Reset2);
            Worker.Start();
        }
    }

    public void ClearObservers()
    {
        observers.DrainQueue();
    }

    public Thread GetWorker()
    {
        return Worker;
    }

    public ProcessingContextBase GetTask()
    {
        return Task;
    }

    /// <summary>
    /// Options stays null unless set, and StartWorker then substitutes an empty queue.
    /// </summary>
    public sealed class LoadRequest
    {
        internal string FileName;

        internal SyncQueue<ToleranceValue> Options;

        public LoadRequest(string val)
        {
            FileName = val;
        }

        public string GetFileName()
        {
            return FileName;
        }

        public void SetFileName(string val)
        {
            FileName = val;
        }

        public SyncQueue<ToleranceValue> GetOptions()
        {
            return Options;
        }

        public void SetOptions(SyncQueue<ToleranceValue> val)
        {
            Options = val;
        }
    }
}
