/*
 * Converts a loaded SVG document into a single PDF written to the output stream, and refuses
 * page-by-page output. Rendering first goes into in-memory streams from a provider, and the first
 * of those streams is then copied to the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Svg;
using Aspose.Svg.Drawing;
using Aspose.Svg.IO;
using Aspose.Svg.Rendering;
using Aspose.Svg.Rendering.Pdf;
using GalnoRas.Conversion.FileTypes;

internal sealed class SvgToPdfSaver : ConversionJob
{
    /// <summary>
    /// Pairs each type the SVG loader accepts with PDF as its target.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = PairFileTypes(SvgLoader.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.PdfFileType.Pdf});

    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        SvgDocumentLoader loader = (SvgDocumentLoader)document;
        // The page takes the root element's width and height truncated to whole units, so 210.7 by
        // 297.2 becomes 210 by 297; the background is transparent.
        PdfRenderingOptions renderingOptions = new PdfRenderingOptions();
        ((RenderingOptions) (renderingOptions)).PageSetup.AnyPage = new Page(new Size((int) (loader.GetRootWidth()), (int) (loader.GetRootHeight())));
        ((RenderingOptions) (renderingOptions)).BackgroundColor = System.Drawing.Color.Transparent;
        MemoryStreamProvider provider = new MemoryStreamProvider();
        try
        {
            SvgRenderer renderer = LoaderFactory2.CreateSvgRenderer();
            try
            {
                // The device is disposed in its own finally, then the renderer, and only after
                // that is the provider's stream read.
                PdfDevice device = new PdfDevice(renderingOptions, (ICreateStreamProvider)provider);
                try
                {
                    ((Renderer<SVGDocument>) (renderer)).Render((IDevice) (device), cancellationToken, new SVGDocument[]{loader.GetDocument()});
                }
                finally
                {
                    device.Dispose();
                }
            }
            finally
            {
                if (renderer != null)
                {
                    renderer.Dispose();
                }
            }
            // Only the first stream from the provider is used. It is rewound to position 0 so the
            // whole PDF reaches the output.
            System.IO.MemoryStream result = provider.GetStreams()[0];
            result.Position = 0L;
            result.CopyTo(output);
        }
        finally
        {
            // The provider is disposed only after the copy finishes.
            provider.Dispose();
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        throw new NotSupportedException("Saving svg to pdf page by page is not supported");
    }
}
