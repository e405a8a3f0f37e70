/*
 * Strip reader for a rectangle of a TIFF image. The constructor records the image and region,
 * derives samples per pixel and row stride, and builds a strip decoder from the stream reader and
 * the image's height and bits per sample.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
internal sealed class TiffTileRegionLoader : StripReaderBase
{
	private readonly TiffPredictorBase image;

	private readonly Rectangle rectangle;

	private readonly TiffStripDecoder stripDecoder;

	private readonly int samplesPerPixel;

	private readonly int rowStride;

	private IByteTransform byteTransform;

	private byte[] buffer;

	private int bufferOffset;

	private bool isInitialized;

	private int currentStrip;

	private ImageSourceBase4 source;

	public TiffTileRegionLoader(TiffPredictorBase bmpWithAlpha, TiffStreamReader streamReader, RawDataSettings rawDataSettings, IPartialRawDataLoader dataLoader, Rectangle rectangle) : base(streamReader, rawDataSettings, dataLoader, bmpWithAlpha)
	{
		image = bmpWithAlpha;
		this.rectangle = rectangle;
		samplesPerPixel = bmpWithAlpha.GetSamplesPerPixel();
		int bitsPerPixel = GetPixelFormatInfo().BitsPerPixel;
		// Bytes per full image row, rounded up to a whole byte. For example, width 10 at 12 bits
		// per pixel gives (120+7)/8 = 15.
		rowStride = (image.GetWidth() * bitsPerPixel + 7) / 8;
		stripDecoder = new TiffStripDecoder(streamReader, bmpWithAlpha.GetHeight(), bmpWithAlpha.GetBitsPerSample(), samplesPerPixel);
	}

	protected override void ReleaseManagedResources()
	{
		// Runs this class's buffer release before the base class releases its resources.
		this.ReleaseBuffers();
		base.ReleaseManagedResources();
	}
}
