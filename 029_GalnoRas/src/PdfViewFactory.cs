/*
 * Builds the PDF output writer for a document. CreatePlan accepts any view options but proceeds
 * only for PdfViewOptions. CreatePdfView gets a base writer from PdfViewBuilder and, when
 * post-processing is requested, wraps it in a PdfModifyingStreamFactory around a
 * CompositeImageTransform of the modifiers from BuildPdfDecorators.
 */
using PdfViewOptions = GalnoRas.Viewer.Options.PdfViewOptions;
using ViewOptions = GalnoRas.Viewer.Options.ViewOptions;

/// <summary>
/// Provides instances of <see cref="IFileWriter"/> implementations.
/// </summary>
internal sealed class PdfViewFactory : IViewPlanner
{
    public IFileWriter CreatePlan(IViewerDocument document, ViewOptions viewOptions)
    {
        PdfViewOptions pdfViewOptions = viewOptions as PdfViewOptions;
        if (pdfViewOptions != null)
        {
            return this.CreatePdfView(document, pdfViewOptions);
        }

        // Any other option type gets the shared no-op writer.
        return NoOpPageWriter.Instance;
    }

    public IFileWriter CreatePdfView(IViewerDocument document, PdfViewOptions viewOptions)
    {
        IFileWriter viewDataConverter = PdfViewBuilder.Build(document, viewOptions);
        // The no-op writer is returned as it is, so options never attach modifiers to it.
        if (viewDataConverter != NoOpPageWriter.Instance)
        {
            var modifiers = this.BuildPdfDecorators(viewOptions);
            // With no modifiers requested, the base writer is returned unwrapped.
            if (modifiers.Count > 0)
            {
                viewDataConverter = new PdfModifyingStreamFactory(viewDataConverter, new CompositeImageTransform(modifiers));
            }
        }

        return viewDataConverter;
    }

    public System.Collections.Generic.List<IPdfPageProcessor> BuildPdfDecorators(PdfViewOptions viewOptions)
    {
        // Modifiers are added in a fixed order: rotation, watermark, security, optimization. The
        // composite receives them in that list order.
        var modifiers = new System.Collections.Generic.List<IPdfPageProcessor>();

        if (viewOptions.PageRotations.Count > 0)
        {
            modifiers.Add(new PdfRotationApplier(viewOptions.PageRotations));
        }

        if (viewOptions.Watermark != null)
        {
            modifiers.Add(new WatermarkDecorator(viewOptions.Watermark));
        }

        if (viewOptions.Security != null)
        {
            modifiers.Add(new EncryptionApplier(viewOptions.Security));
        }

        if (viewOptions.PdfOptimizationOptions != null)
        {
            modifiers.Add(new PdfOptimizationHandler(viewOptions, viewOptions.PdfOptimizationOptions));
        }

        return modifiers;
    }
}
