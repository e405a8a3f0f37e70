using System.Collections.Generic;
using System.Threading;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Applies post-processing to a converted document, depending on the category of its file type
/// </summary>
internal sealed class ConversionHandlerRouter : IConvertProcessor
{
    /// <summary>
    /// Keys are category numbers from FileTypeCategoryMap. A category without an entry gets no
    /// post-processing.
    /// </summary>
    private readonly IDictionary<int, ConversionHandlerRouter.ConvertHandler> handlers = new Dictionary<int, ConversionHandlerRouter.ConvertHandler>();

    public ConversionHandlerRouter()
    {
        // Each handler casts the document itself and returns silently when the document is not the
        // type it expects.
        handlers.Add(2, new ConversionHandlerRouter.ConvertHandler(ConvertPdf));
        handlers.Add(5, new ConversionHandlerRouter.ConvertHandler(ConvertImage));
    }

    private void ConvertImage(IConvertibleDocument document, QuavaLioptions options)
    {
        ImageDocument3 imageDocument = document as ImageDocument3;
        if (imageDocument == null)
        {
            return;
        }

        SelneNo.RasterImage rasterImage = imageDocument.brsy() as SelneNo.RasterImage;
        if (rasterImage == null)
        {
            return;
        }

        if (((ImageQuavaLioptions)options).Grayscale)
        {
            // Pixel data is loaded into memory before the grayscale pass, but only when it is not
            // already cached.
            if (!rasterImage.IsCached)
            {
                rasterImage.CacheData();
            }
            rasterImage.Grayscale();
        }
    }

    private void ConvertPdf(IConvertibleDocument document, QuavaLioptions options)
    {
        PdfDocumentHandler pdfDocument = document as PdfDocumentHandler;
        if (pdfDocument == null)
        {
            return;
        }

        PdfQuavaLioptions pdfOptions = options as PdfQuavaLioptions;
        // Returns when the options are not PdfQuavaLioptions, including null, or when grayscale is
        // off.
        if (!(pdfOptions != null) || !pdfOptions.PdfOptions.Grayscale)
        {
            return;
        }

        DraneZo.RgbToDeviceGrayConversionStrategy strategy = new DraneZo.RgbToDeviceGrayConversionStrategy();
        // DraneZo page indexes are 1-based, so the loop runs from 1 to Count inclusive.
        for (int page = 1; page <= pdfDocument.brsy().Pages.Count; page++)
        {
            DraneZo.Page pdfPage = pdfDocument.brsy().Pages[page];
            strategy.Convert(pdfPage);
        }
    }

    /// <summary>
    /// Runs the handler registered for the category of the document's file type.
    /// </summary>
    /// <param name="document">The converted document.</param>
    /// <param name="options">The conversion options.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>The same document.</returns>
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
        int category = categoryMap.GetCategoryByExtension(document.FileType().Extension);
        // The document is returned unchanged for unregistered categories.
        if (handlers.ContainsKey(category))
        {
            handlers[category].Invoke(document, options);
        }
        return document;
    }

    private delegate void ConvertHandler(IConvertibleDocument document, QuavaLioptions options);
}
