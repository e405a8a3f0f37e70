/*
 * Sets up a JPEG 2000 decoder for a stream. The constructor steps depend on each other's results:
 * it detects the codec, creates the matching tile decoder with a per-tile time limit, gives it the
 * memory manager, and resets the decoding parameters. GetDecodingParameters reads the object
 * created by that last step.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.ImageLoadOptions;

internal sealed partial class Jpeg2000Reader
{
    private readonly Jpeg2000Codec codec;

    private Stream stream;

    private TileDecoderBase decoder;

    public Jpeg2000Reader(Stream file, BufferPool2 tileMemoryManager, LoadOptions loadOptions)
    {
        this.stream = file;
        // The detected codec decides which decoder CreateDecoder builds, so this call must come
        // first.
        this.DetectCodec(file, true, out this.codec);
        this.SetDecoder(this.CreateDecoder(loadOptions as Jpeg2000LoadOptions));
        this.GetDecoder().MemoryMgr = tileMemoryManager;
        this.InitializeDecodingParameters();
    }

    public TileDecoderBase GetDecoder()
    {
        return this.decoder;
    }

    public void SetDecoder(TileDecoderBase value)
    {
        this.decoder = value;
    }

    public DecodeTileOptions GetDecodingParameters()
    {
        return this.decoder.GetCodec().CodingParameters.DecodingParameters;
    }

    private TileDecoderBase CreateDecoder(Jpeg2000LoadOptions options)
    {
        // When options is null, including when the load options are not Jpeg2000LoadOptions (the
        // as cast gives null), the limit is 130.
        var maximumDecodingTimePerTile = options == null ? 130 : options.MaximumDecodingTimeForTile;
        switch (this.codec)
        {
            case Jpeg2000Codec.J2K:
                return new PassThroughCondition(maximumDecodingTimePerTile);
            case Jpeg2000Codec.Jp2:
                return new PathRecordHandler(maximumDecodingTimePerTile);
            default:
                // Only the J2K and Jp2 codecs have a decoder; any other detected codec throws
                // here.
                throw new Jpeg2000CustomException(StringDecoder.DecodeString(312996764));
        }
    }

    /// <summary>
    /// Creates the header only if it is missing, but always replaces the decoding parameters, so
    /// any earlier values are discarded and Layer and Reduce start at 0.
    /// </summary>
    private void InitializeDecodingParameters()
    {
        CodestreamDecodingContext decoderData = this.decoder.GetCodec();
        if (decoderData.CodingParameters == null)
            decoderData.CodingParameters = new Jpeg2000Header();
        decoderData.CodingParameters.DecodingParameters = new DecodeTileOptions();
        DecodeTileOptions decodingParameters = decoderData.CodingParameters.DecodingParameters;
        decodingParameters.Layer = 0;
        decodingParameters.Reduce = 0;
    }
}
