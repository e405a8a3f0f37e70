using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffRawDataLoader : TiffPartialDataLoaderBase, IRegionDataProvider
{
	private readonly TiffPixelLoader pixelLoader;

	/// <summary>
	/// Initializes a new instance of the <see cref="TiffRawDataLoader"/> class.
	/// </summary>
	/// <param name="pixelLoader">The pixel loader.</param>
	/// <param name="reader">The stream reader.</param>
	/// <param name="rawDataSettings">The raw data settings.</param>
	/// <param name="rawDataLoader">The raw data loader.</param>
	/// <param name="bounds">The bounds.</param>
	public TiffRawDataLoader(TiffPixelLoader pixelLoader, TiffStreamReader reader, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader, Rectangle bounds)
	    : base(pixelLoader, reader, rawDataSettings, rawDataLoader, bounds)
	{
	    this.pixelLoader = pixelLoader;
	}

	/// <summary>
	/// Prepares to read provided rectangle.
	/// </summary>
	/// <param name="rectangle">The rectangle.</param>
	public override void ProcessRegion(Rectangle rectangle)
	{
	    // Target raw settings, when present, take precedence over the source settings for the
	    // strip iterator.
	    TiffStripIterator iterator = new TiffStripIterator(this.pixelLoader.GetDataOffsets(), this.pixelLoader.GetBitsPerPixel(), this.pixelLoader.GetSamplesPerPixel(), this.streamReader, this.targetRawDataSettings != null ? this.targetRawDataSettings : this.rawDataSettings, this.rawDataLoader);
	    iterator.Iterate(rectangle, this);
	}

	/// <summary>
	/// Reads and decodes the bytes of a region.
	/// </summary>
	/// <param name="index">The segment index.</param>
	/// <param name="start">The segment start.</param>
	/// <param name="length">The segment length.</param>
	/// <param name="rectangle">The region.</param>
	/// <returns>The region bytes.</returns>
	public byte[] GetRegionBytes(int index, int start, int length, Rectangle rectangle)
	{
	    // The scanner inverts samples when the photometric interpretation is MinIsWhite.
	    this.pixelReader.SetScanner(new BitmapScanner(rectangle, this.pixelLoader.GetBitsPerPixel(), 0, this.pixelLoader.GetOptions().Photometric == Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite));
	    this.pixelReader.SetIndex(index);
	    byte[] data = this.pixelReader.ReadRegion(rectangle);
	    // Bytes are decompressed in place before the predictor is undone. The predictor works on
	    // decoded samples, so this order must be kept.
	    LoadSource.DecodeBytes(data, 0, data.Length);
	    // Predictor decoding uses the source raw settings, not the target settings, because the
	    // data is still in its stored layout.
	    TiffPredictorDecoder.Decode(data, rectangle, this.rawDataSettings, (LoadSource)this.pixelLoader);
	    return ConvertToTarget(data, rectangle);
	}
}
