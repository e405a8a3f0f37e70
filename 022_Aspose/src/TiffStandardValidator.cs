/// <summary>
/// TIFF exporter setup that accepts only the Baseline file standard and throws TiffImageException
/// naming the rejected standard for any other.
/// </summary>
internal sealed class TiffStandardValidator : TiffOptionsBase, ITiffExporter {
    public TiffStandardValidator(Aspose.PSD.ImageOptions.TiffOptions options) : base(options) {
        Aspose.PSD.FileFormats.Tiff.Enums.TiffFileStandards standard = options.FileStandard;
        // The base constructor has already run with these options by the time this check throws.
        if (standard != Aspose.PSD.FileFormats.Tiff.Enums.TiffFileStandards.Baseline) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.Get(1625656097), (object)standard));
        }
    }
}
