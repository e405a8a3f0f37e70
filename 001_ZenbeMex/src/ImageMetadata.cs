/// <summary>
/// Holds one image's TIFF-style metadata as public mutable fields covering size, sampling,
/// compression, color interpretation, strip and tile layout, resolution and tags. The constructor
/// sets defaults: no compression or predictor, MINISWHITE photometric, bilevel image type,
/// most-significant-bit-first fill order, orientation 1 with a top-left origin, planar
/// configuration 1, one sample per pixel at one bit, unsigned integer samples, little-endian order,
/// inch resolution units, centered YCbCr positioning, Group3Options of -1 and chroma subsampling of
/// 2 by 2. The small fixed-size arrays are allocated up front, but the inner arrays of ColorPalette
/// and TransferFunction stay null until assigned, as do StripOffsets, the byte-count arrays, the
/// sub-IFD offsets and Tags.
/// </summary>
internal sealed class ImageMetadata
{
    public int Width;
    public int Height;
    public int SamplesPerPixel;
    public int RowsPerStrip;
    public int Depth;
    public int BitsPerSample;
    public TiffCompression Compression;
    public short Orientation;
    public SampleFormatKind SampleFormat;
    public PredictorKind Predictor;
    public PhotometricKind Photometric;
    public DitherMode ImageType;
    public FillOrderKind FillOrder;
    public OrientationKind Origin;
    public short PlanarConfig;
    public int Group3Options;
    public ushort TileWidth;
    public ushort TileLength;
    public double XResolution;
    public double YResolution;
    public float XPosition;
    public float YPosition;
    public ResolutionUnitKind ResolutionUnit;
    public ExtraSampleKind ExtraSamples;
    public float MinValue;
    public float MaxValue;
    public short InkSet;
    public StripInfo[] StripOffsets;
    public int StripCount;
    public int TileCount;
    public ulong[] StripByteCounts;
    public ulong[] TileByteCounts;
    public bool IsLittleEndian;
    public int SubfileType;
    public long[] SubIfdOffsets;
    public YCbCrPositioningKind YCbCrPositioning;
    public float[] ReferenceBlackWhite;
    public int Threshold;
    public string Software;
    public int PageNumber;
    public ByteBuffer5[] Tags;

    public int[] BitsPerSampleArray = new int[4];

    public short[] Subsampling = new short[2];

    public short[][] ColorPalette = new short[3][];

    public short[] YCbCrSubsampling = new short[2];

    public short[] ChromaSubsampling = new short[2];

    public short[][] TransferFunction = new short[3][];

    //----------------------------------------------------------------------

    public ImageMetadata()
    {
        this.Compression = TiffCompression.None;
        this.Predictor = PredictorKind.None;
        this.Photometric = PhotometricKind.MINISWHITE;
        this.ExtraSamples = ExtraSampleKind.UNKNOWN;
        this.FillOrder = FillOrderKind.MSB2LSB;
        this.Orientation = 1;
        this.ImageType = DitherMode.BILEVEL;
        this.Origin = OrientationKind.TOPLEFT;
        this.PlanarConfig = 1;
        this.Group3Options = -1;
        this.BitsPerSample = 1;
        this.IsLittleEndian = true;
        this.ResolutionUnit = ResolutionUnitKind.INCH;
        this.SampleFormat = SampleFormatKind.UINT;
        this.SamplesPerPixel = 1;
        this.ChromaSubsampling[0] = 2;
        this.ChromaSubsampling[1] = 2;
        this.YCbCrPositioning = YCbCrPositioningKind.CENTERED;
    }
}
