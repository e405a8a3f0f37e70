/*
 * Loads a DjVu source stream through LoaderFactory2, casting the result to DjvuImage, then builds
 * document info from it and counts its pages.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo;
using GalnoRas.Conversion.Contracts;

internal sealed class DjvuDocumentLoader : ArchiveDocumentBase<DjvuImage> {
    public override void LoadImage() {
    document = (DjvuImage) LoaderFactory2.LoadImage(GetSourceStream());
}
    public override IDocumentInfo DocumentInfo() {
    return new GalnoRas.Conversion.Contracts.DjVuDocumentInfo(GetDocument(), GetFileType(), DocumentSize());
}
    public override int PageCount() {
    return ((RasterCachedMultipageImage) GetDocument()).Pages.Length;
}
}
