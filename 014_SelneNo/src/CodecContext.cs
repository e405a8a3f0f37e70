/*
 * Owns the components of one image decode and the grids they share, and runs a tile through them
 * in DecodeTile. The constructor builds each component once and hands most of them this context.
 * When the header's aknn is false, DecodeTile filters and interpolates the grid stored by
 * SetBitStream and rebuilds the quality and segment maps. In every case it then exports state from
 * the shared DecoderState4 and, when akno or aknn is set, hands the block to FrameDecoder. The
 * maps live in fields, so they keep the values from the last call that rebuilt them.
 */
using System;

internal sealed class CodecContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecContext"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The options.</param>
    public CodecContext(SelneNo.FileFormats.Avif.AvifImage image, BitStreamReader stream, BitStreamReader3 options)
    {
        // DecoderState4, SubpixelInterpolator and BlockTransform take no arguments.
        // AvifDecodeContext and ArithmeticDecoder get the image and options, and every other
        // component gets this context.
        _itemsDecoder = new FrameDecoder(this);
        _precomputedBundle = new DecoderState4();
        ImageData = new AvifDecodeContext(image, options);
        MetaData = new ArithmeticDecoder(image, stream, options);
        Utilities = new LoopFilter(this);
        AccessUnit = new SubpixelInterpolator();
        Layered = new BlockFilter(this);
        Grids = new FrameLoopFilter(this);
        RenderingIndexes = new CodecStateStore(this);
        Storage = new BlockTransform();
        PropertyValues = new PredictionTables(this);
        AlphaMasks = new FramePredictor(this);
        WriteOperations = new BlockModeSearch(this);
        Animations = new PredictionBuffer(this);
    }
    
    public LoopFilter GetResidualDecoder()
    {
        return Utilities;
    }

    public BlockFilter GetTransformDecoder()
    {
        return Layered;
    }

    public Grid3D<int> GetBitStream()
    {
        return itemLocations;
    }

    public void SetBitStream(Grid3D<int> itemLocations)
    {
        this.itemLocations = itemLocations;
    }

    public BlockTransform GetFilterState()
    {
        return Storage;
    }

    public PredictionTables GetLoopFilter()
    {
        return PropertyValues;
    }

    public FramePredictor GetCdefFilter()
    {
        return AlphaMasks;
    }

    public BlockModeSearch GetSuperResFilter()
    {
        return WriteOperations;
    }

    public PredictionBuffer GetFilmGrain()
    {
        return Animations;
    }

    public DecoderState4 GetFrameBuffer()
    {
        return _precomputedBundle;
    }
    
    public int[][][] GetSegmentMap()
    {
        return _segmentMap;
    }

    public void SetSegmentMap(int[][][] a)
    {
        this._segmentMap = a;
    }
    
    public int[][] GetQualityMap()
    {
        return _qualityMap;
    }

    public void SetQualityMap(int[][] a)
    {
        this._qualityMap = a;
    }

    /// <summary>
    /// Decodes the given block.
    /// </summary>
    /// <param name="a">The block to decode.</param>
    /// <param name="b">The grid table related to the block.</param>
    /// <param name="c">The frame header.</param>
    /// <param name="g">The decoder state.</param>
    /// <returns>The decoded result, or null.</returns>
    public fh DecodeTile(EncodedBlock a, GridTable b, FrameHeader c, DecoderState4 g)
    {
        Grid3D<int> processed;
        int i1, i2;

        // With aknn false the whole filtering path runs on the grid held by SetBitStream. With
        // aknn true only the state import below may run.
        if (c.aknn == false)
        {
            // FrameLoopFilter runs first, and only when at least one of the two cgkg entries is
            // non-zero.
            if ((c.aklq.cgkg[0] != 0) || (c.aklq.cgkg[1] != 0))
            {
                Grids.FilterFrame(GetBitStream(), a, c);
            }

            processed = ProcessBlocks(GetBitStream(), a, c, b);

            // The reference plane comes from the processed blocks and the border plane from the
            // stored grid. The reference plane must be set before FilterFrame below reads it back.
            GetResidualDecoder().SetReferencePlane(AccessUnit.Interpolate(processed, a, c));

            GetResidualDecoder().SetBorderPlane(AccessUnit.Interpolate(GetBitStream(), a, c));

            GetResidualDecoder().FilterFrame(GetResidualDecoder().GetReferencePlane(), c, a);

            // Uses the caller's g, not the state exported below, to test each reference.
            BuildSegmentMaps(c, g);

            // When admg is set and admj is not, every aktr cell of the aknh by akng grid is copied
            // into aksp.
            if ((c.aklv.admg) && (!c.aklv.admj))
            {
                for (i1 = 0; i1 < c.aknh; ++i1)
                {
                    for (i2 = 0; i2 < c.akng; ++i2)
                    {
                        c.aksp()[i1, i2] = c.aktr()[i1, i2];
                    }
                }
            }
        }
        else if (c.aknn && (c.akmv == 0))
        {
            RenderingIndexes.ImportState(g, c, a);
        }

        // g is replaced here on every path, so DecodeFrame always sees the state exported from the
        // shared frame buffer, never the one passed in.
        g = RenderingIndexes.ExportState(GetFrameBuffer(), c, a);
        fh newBuffer = null;

        // Returns null when neither akno nor aknn is set.
        if ((c.akno == true) || (c.aknn == true))
            newBuffer = DecodeFrame(a, g, c);
            
        return newBuffer;
    }

    public void FlushImage()
    {
        MetaData.apda();
    }

    /// <summary>
    /// Processes the items.
    /// </summary>
    /// <param name="itemLocations">The item locations.</param>
    /// <param name="item">The item.</param>
    /// <param name="imageDocoderParameters">The frame header.</param>
    /// <param name="stream">The grid table.</param>
    private Grid3D<int> ProcessBlocks(
        Grid3D<int> itemLocations,
        EncodedBlock item,
        FrameHeader imageDocoderParameters,
        GridTable stream)
    {
        BlockFilter layeredItems = GetTransformDecoder();
        Grid3D<int> processedItems = itemLocations;

        return layeredItems.ProcessFrame(processedItems, item, imageDocoderParameters, stream);
    }

    private fh DecodeFrame(EncodedBlock item, DecoderState4 precomputedBundle, FrameHeader imageDecoderParameters)
    {
        FrameDecoder itemsDecoder = _itemsDecoder;
        EncodedBlock data = item;
        DecoderState4 bundle = precomputedBundle;

        return itemsDecoder.Decode(data, bundle, imageDecoderParameters);
    }

    /// <summary>
    /// Rebuilds both maps as aknh rows by akng columns, each cell starting at quality -1 and offset
    /// (0, 0). A candidate counts when the wrapped difference between its tail-buffer entry and
    /// aknj is negative and both offsets lie within ±4095. Both candidates (pIdx 0 and 1) are
    /// checked, and a later one that passes overwrites an earlier one. Example: offsets (5000, 10)
    /// are rejected, while (-4095, 0) are kept.
    /// </summary>
    private void BuildSegmentMaps(FrameHeader decoderParameters, DecoderState4 precomputedBundle)
    {
        SetQualityMap(new int[decoderParameters.aknh][]);

        SetSegmentMap(new int[decoderParameters.aknh][][]);
        
        for (int i = 0; i < decoderParameters.aknh; ++i)
        {
            GetQualityMap()[i] = new int[decoderParameters.akng];
            GetSegmentMap()[i] = new int[decoderParameters.akng][];
            
            for (int j = 0; j < decoderParameters.akng; ++j)
            {
                GetSegmentMap()[i][j] = new int[2];

                GetQualityMap()[i][j] = -1;
                GetSegmentMap()[i][j][0] = 0;
                GetSegmentMap()[i][j][1] = 0;

                for (int pIdx = 0; pIdx < 2; ++pIdx)
                {
                    int renderIndex = decoderParameters.aksn()[i, j, pIdx];

                    // A zero or negative index means no candidate. The index is 1-based into akle,
                    // so index 3 reads akle[2].
                    if (renderIndex > 0)
                    {
                        int itemIndex = decoderParameters
                            .akle[renderIndex - 1];

                        if ((ImageData.GetWrappedDifference(precomputedBundle.GetTailBuffer()[itemIndex],
                            decoderParameters.aknj)) < 0)
                        {
                            int xRelPixelOffset =
                                decoderParameters.aksr()[i][j][pIdx][0];

                            int yRelPixelOffset =
                                decoderParameters.aksr()[i][j][pIdx][1];

                            if ((Math.Abs(xRelPixelOffset) <= 4095)
                                && (Math.Abs(yRelPixelOffset) <= 4095))
                            {
                                GetQualityMap()[i][j] = renderIndex;

                                GetSegmentMap()[i][j][0] = xRelPixelOffset;
                                GetSegmentMap()[i][j][1] = yRelPixelOffset;
                            }
                        }
                    }
                }
            }
        }
    }
    
    public readonly ArithmeticDecoder MetaData;
    
    public readonly AvifDecodeContext ImageData;

    private readonly CodecStateStore RenderingIndexes;

    private readonly FrameLoopFilter Grids;

    private readonly FrameDecoder _itemsDecoder;

    private readonly SubpixelInterpolator AccessUnit;

    private readonly LoopFilter Utilities;

    private readonly BlockFilter Layered;

    /// <summary>
    /// Set only through SetBitStream and read on DecodeTile's aknn-false path.
    /// </summary>
    private Grid3D<int> itemLocations;

    private readonly BlockTransform Storage;

    private readonly PredictionTables PropertyValues;

    private readonly FramePredictor AlphaMasks;

    private readonly BlockModeSearch WriteOperations;

    private readonly PredictionBuffer Animations;

    private readonly DecoderState4 _precomputedBundle;

    /// <summary>
    /// Both maps are replaced whole by each BuildSegmentMaps run and are null before the first. A
    /// caller holding an earlier array keeps the earlier values.
    /// </summary>
    private int[][][] _segmentMap;

    private int[][] _qualityMap;
}
