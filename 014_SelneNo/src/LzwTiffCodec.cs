using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Tiff.Enums;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class LzwTiffCodec : TiffPixelDecoder
{
    private int _bitsPerSample;
    /// <summary>
    /// Defaults to 8. It is read only when the processor chain is first built, so a later change
    /// has no effect on that chain.
    /// </summary>
    private int _codeLength = 8;
    private bool _packBits;
    private TiffPredictor _predictor;
    private int _rowSize;
    private int _samplesPerPixel;

    public LzwTiffCodec(TiffOptions tiffOptions, int width, int height)
        : base(tiffOptions, width, height)
    {
    }

    /// <summary>
    /// Newtonsoft.Json uses this constructor and then assigns the [JsonProperty] members. With
    /// OptIn, nothing else is serialized.
    /// </summary>
    [JsonConstructor]
    protected LzwTiffCodec()
    {
    }

    /// <summary>
    /// Gets or sets the number of <see cref="LzwTiffCodec.BitsPerSample"/>.
    /// </summary>
    [JsonProperty]
    public int BitsPerSample
    {
        get { return _bitsPerSample; }
        set { _bitsPerSample = value; }
    }

    /// <summary>
    /// Gets or sets the number of <see cref="LzwTiffCodec.CodeLength"/>.
    /// </summary>
    [JsonProperty]
    public int CodeLength
    {
        get { return _codeLength; }
        set { _codeLength = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [use pack bits compression].
    /// </summary>
    /// <value><c>true</c> if [use pack bits compression]; otherwise, <c>false</c>.</value>
    [JsonProperty]
    public bool PackBits
    {
        get { return _packBits; }
        set { _packBits = value; }
    }

    /// <summary>
    /// Gets or sets the predictor.
    /// </summary>
    [JsonProperty]
    public TiffPredictor Predictor
    {
        get { return _predictor; }
        set { _predictor = value; }
    }

    /// <summary>
    /// Gets or sets the size of the row.
    /// </summary>
    [JsonProperty]
    public int RowSize
    {
        get { return _rowSize; }
        set { _rowSize = value; }
    }

    /// <summary>
    /// Gets or sets the number of <see cref="LzwTiffCodec.SamplesPerPixel"/>.
    /// </summary>
    [JsonProperty]
    public int SamplesPerPixel
    {
        get { return _samplesPerPixel; }
        set { _samplesPerPixel = value; }
    }

    public override void ProcessRows(byte[] rawData, Rectangle region, IAdvancedBufferProcessor bufferProcessor, RawDataSettings rawDataSettings)
    {
        // The reader depends on rawDataSettings. Decoded rows pass through the chain built below.
        var reader = this.GetRawReader(rawDataSettings);
        reader.DecodeRegion(rawData, region, this.SetAdvancedBufferProcessor(bufferProcessor));
    }

    protected override IAdvancedBufferProcessor SetAdvancedBufferProcessor(IAdvancedBufferProcessor bufferProcessor)
    {
        // The chain is built only once. Later calls return the cached chain and ignore the
        // processor passed in.
        if (this.bufferProcessor == null)
        {
            // The photometric interpreter wraps the predictor, and the predictor wraps the
            // caller's processor.
            var processor = new PredictorBufferProcessor(bufferProcessor, this.CodeLength);
            processor.InitDecoder();

            this.bufferProcessor = new PhotometricInterpreterBufferProcessor(processor, this.Options);
        }

        return this.bufferProcessor;
    }
}
