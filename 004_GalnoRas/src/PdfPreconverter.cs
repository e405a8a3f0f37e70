/*
 * Converts a document to PDF first, then opens that PDF in a PDF view handler, so the returned
 * handler works on the PDF rather than the source format. The StreamFactory given to the
 * conversion is the same object that later supplies the PDF stream for loading.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using System;
using System.IO;
using System.Threading;

internal sealed class PdfPreconverter : ConverterBase6
{
    private readonly Func<LoadOptions> loadOptionsFactory;

    public PdfPreconverter(Func<LoadOptions> loadOptionsFactory) => this.loadOptionsFactory = loadOptionsFactory;

    public PdfViewHandler Preconvert(
      IDocumentViewer viewer,
      ViewOptions viewOptions,
      int[] pageNumbers,
      ILogger logger,
      CancellationToken cancellationToken)
    {
        CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
        StreamFactory streamFactory = new StreamFactory();
        logger.Trace("Preconverting document.");
        // The view options are copied with streamFactory attached, so the converter writes its PDF
        // into the factory that is read back below.
        ViewFactory.CreateViewer(viewer, OptionsCopier.WithFileStreamFactory(viewOptions, (IFileStreamFactory)streamFactory)).ConvertToPdf(pageNumbers, streamFactory);
        // Each call gets fresh LoadOptions, and their file type is forced to PDF whatever the
        // factory set.
        LoadOptions loadOptions = this.loadOptionsFactory();
        loadOptions.FileType = FileType.PDF;
        PdfViewHandler handler = PdfViewHandler.Create(logger);
        // A cancellation requested during conversion is caught here, before loading; LoadDocument
        // also receives the token.
        CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
        handler.LoadDocument(FileType.PDF.Extension, (Stream)streamFactory.GetOutputStream(), loadOptions, (BaseViewOptions)viewOptions, cancellationToken);
        return handler;
    }
}
