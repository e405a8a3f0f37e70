/// <summary>
/// A mutable state holder. Most data sits in public fields that callers read and write directly, a
/// second set of array fields is reached only through matching Get and Set pairs, and a group of
/// sub-state objects is built once when the instance is created. RowCount and ColumnCount drive
/// both ResetTables, which sizes the scale matrix from them, and IsInBounds, so they must be set
/// before either is used. ResetTables also clears the PixelGrid flags that IsPixelMarked and
/// IsMarkedAt later read.
/// </summary>
internal sealed class EncoderState
{
    public int BitOffset;
    public bool IsFirstPass;
    public bool IsLastPass;
    public bool HasAlpha;
    public bool UseDither;
    public bool IsCompressed;
    public uint[] ChecksumWords;
    public bool IsFlushed;
    public bool IsEndOfStream;
    public uint BlockSize;
    public uint BlockCount;
    public uint WindowSize;
    public bool IsInitialized;
    public bool IsReversed;
    public uint ChunkLength;
    public bool IsSigned;
    public bool IsPrepared;
    public bool IsValid;
    public bool IsBusy;
    public byte ModeFlag;
    public AvifPixelData ExtraOptions;
    public bool HasExtraOptions;
    public byte Quality;
    public bool IsEnabled;
    public byte Level;
    public int SampleCount;
    public int[,,] ColorCube;
    public uint MaxValue;
    public uint MinValue;
    /// <summary>
    /// RowCount and ColumnCount bound the grid that IsInBounds checks, and they set the size of the
    /// matrix that ResetTables allocates.
    /// </summary>
    public int RowCount;
    public int ColumnCount;
    public byte RedChannel;
    public byte GreenChannel;
    public byte BlueChannel;
    public bool IsMonochrome;
    public byte AlphaChannel;
    public bool IsTransparent;
    public bool IsPremultiplied;
    public bool IsDirty;
    public byte[][] ScanlineBuffers;
    public bool IsReady;
    public int[,] DistanceMatrix;
    public int[][] LengthTables;
    public int[][] DistanceTables;
    public int[][] LiteralTables;
    public int[][] MatchTables;
    public int[] BitLengths;
    public int[][] OffsetTables;
    public int[][] WeightTables;
    public int[][] ContextTables;
    public int[][] PredictorTables;
    public int[][] ProbabilityTables;
    public int[][] StateTables;
    public int[][] TransitionTables;
    public int[][] CodeTables;
    public int[][] SymbolTables;
    public int[][] IndexTables;
    public int[][] RankTables;
    public int[][] CostTables;
    public int[] ScoreBuffer;
    public int[][] ThresholdTables;
    public int[][] DeltaTables;
    public int[][] ScaleTables;
    public int[][] OffsetBuckets;
    public int[][] MaskTables;
    public int[][] PatternTables;
    public int[][] TileTables;
    public int[][] BlockTables;
    public int[][] RunTables;
    public int[][] HistoryTables;
    public int[][] ResidualTables;
    public int[][] PriorTables;
    public int[][][] Histories3D;
    public int[][][] Predictions;
    public int[][][] Weights3D;
    public int[][] Totals;
    public int[][][] CodebookTables;
    public int[][][] ClusterTables;
    public int[][][] Kernels;
    public int[][][] Costs3D;
    public int[][][][] Tables4D;
    public int[][][] Contexts3D;
    public int[][][][] Blocks4D;
    public int[][][] Buckets3D;
    public int[][][] Scores3D;
    public int[][] Gradients;
    public int[][] Sums;
    public int[][] Products;
    public int[][] Differences;
    public int[][] Averages;
    public int[][] Variances;
    public int[][] Minimums;
    public int[][] Maximums;
    public int[][] Medians;
    public int[][] Modes;
    public int[][] Counts;
    public int[][] Offsets;
    public int[][] Steps;
    public int[][] Strides;
    public int[][] Masks;
    public int[][] Ranges;
    public int[][] Bounds;
    public int[] Thresholds;
    public int[] Ratios;
    public int[][] Tiles;
    public int[][][] Blocks3D;
    public int[][][] Regions3D;
    public int[][] Segments;
    public int[] Sizes;
    public int[][] Links;
    public int[][] Edges;
    public int[][] Nodes;
    public int[][] Leaves;
    public int[] Depths;
    public int[][][] Paths3D;
    public int[][] Groups;
    public int[][] Clusters;
    public int[][] Sets;
    public int[][] Pairs;
    public int[][] Triples;
    public int[][] Quads;
    public int[][] Chains;
    public int[] Indices;
    public int[] Keys;
    public int[] Values;
    public int[][][] Slices;
    public int[][][] Frames;
    public int[][][] Layers;
    public int[][][] Stacks;
    public int[][][] Levels;
    public int[][][] Banks;
    public int[][] Rows;
    public int[][] Columns;
    public int[][][][] Grids4D;
    public int[][][] Volumes;
    public int[][][][] Cubes;
    public int[][][][] Hypercubes;
    public int[][][][] Meshes;
    public int[][] Rings;
    /// <summary>
    /// The fields from here to stepCounter are private and are reached only through the Get and Set
    /// pairs below. Each setter stores the given reference as is, null included, and each getter
    /// hands the same reference back, so a caller that changes a returned array changes the state
    /// every other holder sees.
    /// </summary>
    private System.Collections.BitArray flags;
    private byte[,] alphaMap;
    private int[,,] hueMap;
    private int[,] gammaMap;
    private int[][][][] paletteGrid;
    private int[,] errorMatrix;
    private int[,] weightMatrix;
    private int[,] coverageMatrix;
    private int[,,] shadowCube;
    private int[,,] highlightCube;
    private short[,,][] glyphIndex;
    private int[,,] edgeCube;
    private int[,] motionMatrix;
    private int[,] offsetMatrix;
    private byte[,] maskMatrix;
    private int[,] sampleMatrix;
    private int[,] rateMatrix;
    private int[,] scaleMatrix;
    private int[,,] volumeCube;
    private int[,,,][] tiles4D;
    private int[,,,] lattice4D;
    private int[,,] sector3D;
    private int stepCounter;
    /// <summary>
    /// These five scratch arrays hold eight elements each and are readonly: the references can't be
    /// replaced, but their contents can.
    /// </summary>
    public readonly byte[] ScratchBytes = new byte[8];
    public readonly int[] Counters = new int[8];
    public readonly byte[] FlagBytes = new byte[8];
    public readonly uint[] Words = new uint[8];
    public readonly byte[] ModeBytes = new byte[8];
    /// <summary>
    /// Each sub-state object is created with the instance, so these fields start non-null;
    /// ResetTables relies on PixelGrid, ErrorTable and Tracer being present.
    /// </summary>
    public GlyphHeader ImageCodec = new GlyphHeader();
    public ProcessingOptions2 Transformer = new ProcessingOptions2();
    public Quantization Quantizer = new Quantization();
    public CodecState Dithering = new CodecState();
    public FlagHolder4 Sampler = new FlagHolder4();
    public HeaderRecord Palette = new HeaderRecord();
    public DecoderState5 ErrorTable = new DecoderState5();
    public DecodeState3 Resampler = new DecodeState3();
    public DecoderState10 Tracer = new DecoderState10();
    public DecodeState4 Rasterizer = new DecodeState4();
    public EncoderOptions Shader = new EncoderOptions();
    public ClipRegion2 Clipper = new ClipRegion2();
    public PackedHeader2 GradientTable = new PackedHeader2();
    public TileFlags PixelGrid = new TileFlags();
    public PairState Mapper = new PairState();
    public FlaggedValue2 Cipher = new FlaggedValue2();
    public ImageHeaderData Mixer = new ImageHeaderData();
    public byte[] KeyBytes = new byte[32];
    public uint[] KeyWords = new uint[7];
    public byte[] SeedBytes = new byte[32];
    public byte[] NonceBytes = new byte[32];

    public System.Collections.BitArray GetFlags()
    {
        return flags;
    }

    public void SetFlags(System.Collections.BitArray value)
    {
        flags = value;
    }

    public byte[,] GetAlphaMap()
    {
        return alphaMap;
    }

    public void SetAlphaMap(byte[,] value)
    {
        alphaMap = value;
    }

    public int[,,] GetHueMap()
    {
        return hueMap;
    }

    public void SetHueMap(int[,,] value)
    {
        hueMap = value;
    }

    public int[,] GetGammaMap()
    {
        return gammaMap;
    }

    public void SetGammaMap(int[,] value)
    {
        gammaMap = value;
    }

    public int[][][][] GetPaletteGrid()
    {
        return paletteGrid;
    }

    public void SetPaletteGrid(int[][][][] value)
    {
        paletteGrid = value;
    }

    public int[,] GetErrorMatrix()
    {
        return errorMatrix;
    }

    public void SetErrorMatrix(int[,] value)
    {
        errorMatrix = value;
    }

    public int[,] GetWeightMatrix()
    {
        return weightMatrix;
    }

    public void SetWeightMatrix(int[,] value)
    {
        weightMatrix = value;
    }

    public int[,] GetCoverageMatrix()
    {
        return coverageMatrix;
    }

    public void SetCoverageMatrix(int[,] value)
    {
        coverageMatrix = value;
    }

    public int[,,] GetShadowCube()
    {
        return shadowCube;
    }

    public void SetShadowCube(int[,,] value)
    {
        shadowCube = value;
    }

    public int[,,] GetHighlightCube()
    {
        return highlightCube;
    }

    public void SetHighlightCube(int[,,] value)
    {
        highlightCube = value;
    }

    public short[,,][] GetGlyphIndex()
    {
        return glyphIndex;
    }

    public void SetGlyphIndex(short[,,][] value)
    {
        glyphIndex = value;
    }

    public int[,,] GetEdgeCube()
    {
        return edgeCube;
    }

    public void SetEdgeCube(int[,,] value)
    {
        edgeCube = value;
    }

    public int[,] GetMotionMatrix()
    {
        return motionMatrix;
    }

    public void SetMotionMatrix(int[,] value)
    {
        motionMatrix = value;
    }

    public int[,] GetOffsetMatrix()
    {
        return offsetMatrix;
    }

    public void SetOffsetMatrix(int[,] value)
    {
        offsetMatrix = value;
    }

    public byte[,] GetMaskMatrix()
    {
        return maskMatrix;
    }

    public void SetMaskMatrix(byte[,] value)
    {
        maskMatrix = value;
    }

    public int[,] GetSampleMatrix()
    {
        return sampleMatrix;
    }

    public void SetSampleMatrix(int[,] value)
    {
        sampleMatrix = value;
    }

    public int[,] GetRateMatrix()
    {
        return rateMatrix;
    }

    public void SetRateMatrix(int[,] value)
    {
        rateMatrix = value;
    }

    public int[,] GetScaleMatrix()
    {
        return scaleMatrix;
    }

    public void SetScaleMatrix(int[,] value)
    {
        scaleMatrix = value;
    }

    public int[,,] GetVolumeCube()
    {
        return volumeCube;
    }

    public void SetVolumeCube(int[,,] value)
    {
        volumeCube = value;
    }

    public int[,,,][] GetTiles4D()
    {
        return tiles4D;
    }

    public void SetTiles4D(int[,,,][] value)
    {
        tiles4D = value;
    }

    public int[,,,] GetLattice4D()
    {
        return lattice4D;
    }

    public void SetLattice4D(int[,,,] value)
    {
        lattice4D = value;
    }

    public int[,,] GetSector3D()
    {
        return sector3D;
    }

    public void SetSector3D(int[,,] value)
    {
        sector3D = value;
    }

    public int GetStepCounter()
    {
        return stepCounter;
    }

    public void SetStepCounter(int value)
    {
        stepCounter = value;
    }

    /// <summary>
    /// Returns selected tables to their starting values. It touches only PixelGrid, the scale
    /// matrix, ErrorTable and Tracer, not every field. The indices used below require those nested
    /// arrays to be large enough, or indexing throws IndexOutOfRangeException.
    /// </summary>
    public void ResetTables()
    {
        int row, column;
        // Clears a 7 by 7 corner of PixelGrid, setting every cell value to 0 and every visited
        // flag to false, so IsPixelMarked reports false there until flags are set again.
        for (row = 0; row < 7; row++)
        {
            for (column = 0; column < 7; column++)
            {
                PixelGrid.cells[row, column] = 0;
                PixelGrid.visited[row, column] = false;
            }
        }

        // A fresh matrix replaces the old one rather than clearing it. It is indexed [column, row]
        // with the current ColumnCount and RowCount, and a negative count makes the allocation
        // throw OverflowException.
        SetScaleMatrix(new int[ColumnCount, RowCount]);
        int k;
        // Entries 1 through 6 of Codes are zeroed; entry 0 keeps its value.
        for (int i = 1; i < 7; i++)
            ErrorTable.Codes[i] = 0;

        // Rows 1 to 6 of aowh get the pattern 0, 0, 65536, 0, 0, because within 0..4 k % 3 equals
        // 2 only at k = 2; row 0 stays as it was.
        for (int j = 1; j < 7; j++)
        {
            for (k = 0; k < 5; k++)
                ErrorTable.aowh[j, k] = k % 3 == 2 ? 65536 : 0;
        }

        // LargeTable gets the fixed pattern 1, 0, 0, 0, -1, 0, -1, -1 in slots 0 to 7, and the
        // loop after it clears only SmallTable[0].
        Tracer.IsProgressive = true;
        Tracer.LargeTable[0] = 1;
        Tracer.LargeTable[1] = 0;
        Tracer.LargeTable[2] = 0;
        Tracer.LargeTable[3] = 0;
        Tracer.LargeTable[5] = 0;
        Tracer.LargeTable[4] = -1;
        Tracer.LargeTable[7] = -1;
        Tracer.LargeTable[6] = -1;
        for (int n = 0; n < 1; n++)
            Tracer.SmallTable[n] = 0;

    }

    public void WriteSymbol(uint symbol, ref int position, System.Collections.Generic.Dictionary<int, short> table)
    {
    }

    public void ReadSymbol(int symbol, ref int position, System.Collections.Generic.Dictionary<int, short> table)
    {
    }

    /// <summary>
    /// Takes the column first, unlike IsPixelMarked. Both ranges are half-open, so a point is
    /// inside when 0 &lt;= row &lt; RowCount and 0 &lt;= column &lt; ColumnCount; with RowCount 0
    /// no point is inside.
    /// </summary>
    public bool IsInBounds(int column, int row)
    {
        int rowCount = RowCount;
        int minColumn = 0;
        int columnCount = ColumnCount;
        return row >= 0 && row < rowCount && column >= minColumn && column < columnCount;
    }

    /// <summary>
    /// Rounds value / divisor to the nearest integer by adding half the divisor before the integer
    /// division, then raises any result below 1 to 1. With divisor 4, value 10 gives (10 + 2) / 4 =
    /// 3, and value 1 gives 3 / 4 = 0, which becomes 1. A zero divisor throws
    /// DivideByZeroException.
    /// </summary>
    public int ComputeDivisor(int divisor, int value)
    {
        return System.Math.Max((value + (divisor >> 1)) / divisor, 1);
    }

    /// <summary>
    /// Takes the row first. Returns true only when PixelGrid.isHidden is set and the visited flag
    /// at that cell is set; because &amp;&amp; short-circuits, the array is indexed only when
    /// isHidden is true.
    /// </summary>
    public bool IsPixelMarked(int row, int column)
    {
        return PixelGrid.isHidden && PixelGrid.visited[row, column];
    }

    /// <summary>
    /// Uses context.acws.cfxv as the row and the given column as the column, passing them to
    /// IsPixelMarked in its row-then-column order.
    /// </summary>
    public bool IsMarkedAt(int column, DecoderContext context)
    {
        return IsPixelMarked(context.acws.cfxv, column);
    }

    /// <summary>
    /// Returns 1 for values 1 through 8 inclusive and 0 for everything else, including 0 and
    /// negative values.
    /// </summary>
    public int ClassifyRange(int value)
    {
        if (value >= 1 && value <= 8)
            return 1;

        return 0;
    }
}
