/*
 * Loader registration that ties one product edition to PDF input and supplies a new
 * PdfImageHandler each time a probe is requested.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class PaperToPdfAdapter : FormatLoaderBase {
    [System.Runtime.CompilerServices.SpecialName]
    public override ProductEdition[] GetSegments() {
        return new ProductEdition[] { ProductEdition.Paper_to_CAD };
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override List<FileFormat> GetFormats() {
        return new List<FileFormat>() { FileFormat.Pdf };
    }
    public override IImageLoader2 GetProbe() {
        return new PdfImageHandler();
    }
}
