/// <summary>
/// Abstract base that adds bit depth, floating-point flag, predictor, samples-per-pixel and row
/// size fields, which the constructor leaves at their defaults. Subclasses implement row decoding
/// and reverse application.
/// </summary>
internal abstract class TiffPredictorBase : kt
{
    int bitsPerSample;
    bool isFloatingPoint;
    Aspose.PSD.FileFormats.Tiff.Enums.TiffPredictor predictor;
    int samplesPerPixel;
    int rowSize;
    public abstract void ApplyReverse(TiffStripDecoder decoder);
    public abstract aj DecodeRow(System.Collections.Generic.IList<byte> data, int offset);
    protected TiffPredictorBase(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height, Aspose.PSD.LoadOptions loadOptions) : base(options, width, height, loadOptions)
    {
    }
}
