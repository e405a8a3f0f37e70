/*
 * Exports an image to PDF. Export checks that the image is renderable and that the options are
 * PdfOptions. ExportPages then converts the options and opens one page renderer on the stream. It
 * rasterises either each page of an OdImage or the single image into that renderer, sets document
 * information and flushes. RenderImage rasterises with the vector options and the image's base
 * transform, and skips a null result.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.ImageOptions;

internal sealed class PdfImageExporter2 : SelneNo.IImageExporter
{
    private static void ExportPages(Stream stream, IRenderable image, PdfOptions options, Rectangle bounds)
    {
        var vectorRasterizationOptions = options.VectorRasterizationOptions;
        var documentOptions = PdfOptionsConverter.ConvertPdfOptions(options);
        var renderer = new PageRenderer(stream, documentOptions);
        if (image is OdImage odImage)
        {
            foreach (Image item in odImage.Pages)
            {
                // Each page is given a value taken from its parent OdImage before it is rendered.
                item.__n2b78658c7cac2abb00703677(odImage.cweu());
                RenderImage((IRenderable)item, vectorRasterizationOptions, renderer, bounds);
            }
        }
        else
        {
            RenderImage(image, vectorRasterizationOptions, renderer, bounds);
        }

        // Document information is set only after all pages are rendered and before Flush. It holds
        // two fixed decoded strings, the current local time, and the author, keywords, subject and
        // title from the options.
        renderer.GetCanvas().vbq().bdqg(StringDecoder.DecodeString(312536454));
        renderer.GetCanvas().vbq().bdqu(DateTime.Now);
        renderer.GetCanvas().vbq().bdpy(StringDecoder.DecodeString(312536464));
        renderer.GetCanvas().vbq().bdqc(options.PdfDocumentInfo.Author);
        renderer.GetCanvas().vbq().bdqi(options.PdfDocumentInfo.Keywords);
        renderer.GetCanvas().vbq().bdqe(options.PdfDocumentInfo.Subject);
        renderer.GetCanvas().vbq().bdqa(options.PdfDocumentInfo.Title);
        renderer.Flush();
    }

    private static void RenderImage(IRenderable image, VectorRasterizationOptions options, PageRenderer renderer, Rectangle bounds)
    {
        var paperSettings = new OdRasterizationHandler(image, RasterMode.Export)
            .Rasterize(options, bounds, ((VectorImage)image).GetBaseTransform());
        if (paperSettings != null)
        {
            renderer.RenderTo((SceneNode)paperSettings);
        }
    }

    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        Export(image, stream, options, Rectangle.Empty);
    }

    public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        if (image is not IRenderable renderable)
        {
            // Both type checks run before ExportPages, so invalid input throws before anything is
            // written to the stream.
            throw new ArgumentException(StringDecoder.DecodeString(312996546));
        }

        if (options is not PdfOptions pdfOptions)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312996578) + typeof(PdfOptions).Name +
                                            StringDecoder.DecodeString(312996492));
        }

        ExportPages(stream, renderable, pdfOptions, bounds);
    }
}
