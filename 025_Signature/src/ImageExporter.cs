/// <summary>
/// Saves a signed PDF context as an image. The PDF pages chosen by the image save options are
/// rendered into one image. That image is saved with options derived from the load and save
/// settings, the context is written to the same output, and the PDF document is disposed.
/// ExportToFile creates a stream named by the image format and delegates to ExportToStream, which
/// calls ExportWithOptions.
/// </summary>
internal sealed class ImageExporter : SingletonBase<ImageExporter>, ISaveHandler {
    private int pageIndex;
    public ImageExporter() {
    }
    public int PageIndex() {
        return this.pageIndex;
    }
    public void PageIndex(int value) {
        this.pageIndex = value;
    }
    public object ExportToFile(SignatureOperation operation) {
        // Only PDF save contexts produce output here; any other operation returns null with
        // nothing written.
        if (operation is PdfSaveContext) {
            PdfSaveContext context = operation as PdfSaveContext;
            string extension = GalnoRas.Signature.Options.ImagesSaveOptions.ResolveFormatName((context.GetSaveOptions() as GalnoRas.Signature.Options.ExportImageSaveOptions).FileFormat, StringDecryptor.GetString(-2029206384));
            System.IO.Stream stream = context.GetOutputHandler().CreateOutputStream(extension);
            this.ExportToStream(stream, operation);
        }
        return null;
    }
    public object ExportToStream(System.IO.Stream output, SignatureOperation operation) {
        // The extra options argument is passed as false.
        return this.ExportWithOptions(output, operation, (object)false);
    }
    public object ExportWithOptions(System.IO.Stream output, SignatureOperation operation, object options) {
        object document = operation.GetDocument();
        PdfSaveContext context = operation as PdfSaveContext;
        GalnoRas.Signature.Options.ExportImageSaveOptions saveOptions = context.GetSaveOptions() as GalnoRas.Signature.Options.ExportImageSaveOptions;
        // Without image export save options nothing is rendered and the document is returned
        // untouched.
        if (saveOptions != null) {
            // Page selection is made against the PDF's actual page count.
            System.Collections.Generic.List<int> pages = saveOptions.SelectExportPages(context.Document().Pages.Count);
            SelneNo.Image image = SelneNo.Image.Load(new System.IO.MemoryStream(DocumentLoader.ExportPdfImages(context.Document(), saveOptions, pages)));
            SelneNo.ImageOptionsBase imageOptions = GalnoRas.Signature.Options.ImagesSaveOptions.CreateImageOptions(context.GetLoadOptions(), context.GetSaveOptions(), image);
            image.Save(output, imageOptions);
            // The image is disposed before the context is written, and the PDF document is
            // disposed last, so the returned document object should not be used for further page
            // work.
            image.Dispose();
            context.WriteTo(output);
            context.Document().Dispose();
        }
        return document;
    }
}
