/*
 * Sets up raw strip loading. The constructor derives the byte length of one row and builds a strip
 * decoder from the predictor's sample layout and strip tables. For YCbCr data that is not JPEG or
 * OJPEG compressed, it also creates a color transform.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffRawDataLoader : StripReaderBase, IRawStripLoader
{
    private readonly TiffPredictorBase predictor;
    private readonly TiffStripDecoder stripDecoder;
    private readonly int rowStride;
    private readonly bool isYCbCrConversionNeeded;
    private readonly IByteTransform colorTransform;
    private ImageSourceBase4 imageSource;

    public TiffRawDataLoader(TiffPredictorBase predictor, TiffStreamReader reader, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
        : base(reader, rawDataSettings, rawDataLoader, predictor)
    {
        this.predictor = predictor;
        int rowsPerStrip = predictor.GetRowsPerStrip();
        int bitsPerPixel = this.GetImageInfo().BitsPerPixel;
        // Rounds up to whole bytes, so width 10 at 1 bit per pixel gives (10 + 7) / 8 = 2, and
        // width 100 at 24 bits gives 300.
        rowStride = (this.predictor.GetWidth() * bitsPerPixel + 7) / 8;
        stripDecoder = new TiffStripDecoder(reader, predictor.GetSamplesPerPixel(), predictor.GetBitsPerSample(), predictor.GetStripOffsets(), predictor.GetStripByteCounts(), rowsPerStrip);
        isYCbCrConversionNeeded = this.GetImageInfo().Photometric == TiffPhotometrics.Ycbcr
            && this.predictor.GetCompression() != TiffCompressions.Jpeg
            && this.predictor.GetCompression() != TiffCompressions.Ojpeg;
        // The colorTransform field stays null unless this conversion is needed.
        if (isYCbCrConversionNeeded)
        {
            colorTransform = TiffSaverBase.CreateYCbCrTransform(this.predictor.GetSamplesPerPixel(), this.predictor.GetHorizontalSubsampling(), this.predictor.GetVerticalSubsampling(), GetYCbCrCoefficients());
        }
    }
}
