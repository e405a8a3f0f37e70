/*
 * TIFF decoder state whose serialized properties (stride, bits per sample defaulting to 8, byte
 * order, predictor, row and column counts) are plain stored values. ProcessBytes asks the base for
 * a raw reader for the given settings and runs the area through a processor chain built on first
 * use: an LzwEncoder over the caller's processor, then a TiffRowBufferProcessor using the options.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Fields)]
internal sealed partial class TiffPredictorWriter : TiffDecoderBase
{
    private int stride;
    private bool isBigEndian;
    private TiffPredictor predictor;
    private int rowCount;
    private int columnCount;
    private int bitsPerSample = 8;

    public TiffPredictorWriter(TiffOptions options, int width, int height) : base(options, width, height)
    {
    }

    /// <summary>
    /// Parameterless constructor for the field serializer; field initializers still run, so
    /// bitsPerSample starts at 8.
    /// </summary>
    [DefaultConstructor]
    protected TiffPredictorWriter()
    {
    }

    [Serialized]
    public int Stride
    {
        get
        {
            return this.stride;
        }
        set
        {
            this.stride = value;
        }
    }

    [Serialized]
    public int BitsPerSample
    {
        get
        {
            return this.bitsPerSample;
        }
        set
        {
            this.bitsPerSample = value;
        }
    }

    [Serialized]
    public bool IsBigEndian
    {
        get
        {
            return this.isBigEndian;
        }
        set
        {
            this.isBigEndian = value;
        }
    }

    [Serialized]
    public TiffPredictor Predictor
    {
        get
        {
            return this.predictor;
        }
        set
        {
            this.predictor = value;
        }
    }

    [Serialized]
    public int RowCount
    {
        get
        {
            return this.rowCount;
        }
        set
        {
            this.rowCount = value;
        }
    }

    [Serialized]
    public int ColumnCount
    {
        get
        {
            return this.columnCount;
        }
        set
        {
            this.columnCount = value;
        }
    }

    public override void ProcessBytes(byte[] data, Rectangle area, IAdvancedBufferProcessor processor, RawDataSettings settings)
    {
        this.GetRawReader(settings).btvp(data, area, this.WrapBufferProcessor(processor));
    }

    protected override IAdvancedBufferProcessor WrapBufferProcessor(IAdvancedBufferProcessor processor)
    {
        // The chain is cached in wrappedProcessor, so later calls reuse it even if they pass a
        // different processor or BitsPerSample has changed; set BitsPerSample before the first
        // ProcessBytes call.
        if (this.wrappedProcessor == null)
        {
            LzwEncoder encoder = new LzwEncoder(processor, this.BitsPerSample);
            encoder.Process();
            this.wrappedProcessor = new TiffRowBufferProcessor(encoder, this.Options);
        }
        return this.wrappedProcessor;
    }
}
