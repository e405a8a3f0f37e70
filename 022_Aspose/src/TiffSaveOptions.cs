/*
 * Hands the given TiffOptions to the TiffOptionsBase constructor and exposes the result as an
 * ITiffExporter.
 */
using AsposeImpl = Aspose.PSD.ImageOptions.TiffOptions;

// ReSharper disable once CheckNamespace
internal sealed class TiffSaveOptions : TiffOptionsBase, ITiffExporter
{
    public TiffSaveOptions(AsposeImpl a)
        : base(a)
    {
    }
}
