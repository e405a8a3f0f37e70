/*
 * Renders the pages of a Visio document, held by the viewer, to image, PDF and SVG output. Each
 * export method picks one of three paths. A document with more than one page, unless figures-only
 * mode is on, is saved directly by Aspose.Diagram. A single page with no shapes, or figures-only
 * mode, is replaced by the first shape of each master, rendered and laid out in a grid on
 * generated pages. Any other single page is saved as it is. The generated figure pages are built
 * once, cached in figureImages, read by the export methods and released by Dispose.
 */
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Pages converter for Visio files.
/// </summary>
internal sealed class DiagramImageRenderer : IDisposable
{
    /// <summary>
    /// Supplies the loaded Visio document through Payload, the rendering options, the empty-page
    /// check and page subsets for PDF export.
    /// </summary>
    private readonly VisioViewer viewer;
    private readonly string imageUrlTemplate;
    private readonly ILogger logger;

    /// <summary>
    /// Stays null until SetResources runs. HasResourceFactory needs both this and
    /// resourceStreamFactory before figures are written as separate resources instead of inline
    /// data.
    /// </summary>
    private IResourceResolver resourceResolver;
    private IResourceStreamFactory resourceStreamFactory;
    /// <summary>
    /// Lazily built list of figure pages, indexed by 1-based page number minus one. It is null
    /// until first built and again after Dispose.
    /// </summary>
    private List<PageBuffer> figureImages;

    public DiagramImageRenderer(
        ILogger logger,
        VisioViewer viewer,
        string imageUrlTemplate)
    {
        this.logger = logger;
        this.viewer = viewer;
        this.imageUrlTemplate = imageUrlTemplate;
    }

    private string ImageUrlTemplate => imageUrlTemplate;

    private IResourceResolver ResourceResolver => resourceResolver;

    private IResourceStreamFactory ResourceStreamFactory => resourceStreamFactory;

    /// <summary>
    /// True when the options force figures mode or the viewer reports its single page empty. The
    /// export methods make their own choice by testing the page's shape count instead.
    /// </summary>
    public bool ShouldRenderFiguresOnly()
    {
        return this.viewer.RenderingOptions().RenderFiguresOnly || this.viewer.IsSinglePageEmpty();
    }

    private bool HasResourceFactory()
    {
        return this.ResourceResolver != null && this.ResourceStreamFactory != null;
    }

    /// <summary>
    /// Either argument may be null; HasResourceFactory then returns false and SVG figures are
    /// written inline.
    /// </summary>
    internal void SetResources(IResourceResolver resourceResolver, IResourceStreamFactory resourceStreamFactory)
    {
        this.resourceStreamFactory = resourceStreamFactory;
        this.resourceResolver = resourceResolver;
    }

    /// <summary>
    /// pageNumber is 1-based and used only on the figure path; on the other paths the exported page
    /// comes from options.PageIndex.
    /// </summary>
    public void SavePage(
        int pageNumber,
        ImageSaveOptions options,
        Stream stream)
    {
        Page currentVisioPage = this.viewer.Payload().Pages[options.PageIndex];
        Image2DFormat imageFormat = GetImageFormat(options);
        // Checked first, so a multi-page document never takes the figure path unless figures-only
        // mode is set.
        if (this.viewer.Payload().Pages.Count != 1 && !this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // Visio document has 2+ pages => export all pages
            this.viewer.Payload().Save(stream, options);
        }
        else if (currentVisioPage.Shapes.Count == 0 || this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // Visio page has no built-in shapes => export first master shape.
            if (this.figureImages == null)
            {
                // Uses the same layout values as GetRenderedPages, so the cached pages look the
                // same whichever call builds them first.
                this.figureImages = this.GetFigureImages(CancellationToken.None, 40, 40, 40);
            }

            // Page number 1 reads figureImages[0]; a number past the generated page count throws
            // from the list indexer.
            this.figureImages[pageNumber - 1].GetBuffer().Save(stream, imageFormat);
        }
        else
        {
            // Visio document has one page with shapes => export this page
            this.viewer.Payload().Save(stream, options);
        }
    }

    /// <summary>
    /// Costs a full PNG render per call: the page is saved to memory and its pixel size is read
    /// back from the encoded image. pageNumber is passed straight through as PageIndex.
    /// </summary>
    public Pair<int> GetPageSize(int pageNumber)
    {
        ImageSaveOptions options = new ImageSaveOptions(SaveFileFormat.PNG);
        options.PageCount = 1;
        options.PageIndex = pageNumber;

        using (var imageStream = new MemoryStream())
        {
            this.viewer.Payload().Save(imageStream, options);
            // Rewinds the stream so the size reader starts at the image header rather than at the
            // end of the written data.
            imageStream.Position = 0;
            Dimensions2 size = ImageSizeReader.ReadSize(imageStream);
            return new Pair<int>(size.Width(), size.Height());
        }
    }

    internal void SavePagesAsPdf(
        int[] pages,
        PdfSaveOptions options,
        Stream stream)
    {
        // Only the first page is tested for shapes, because the figure path is reached only by
        // single-page documents or figures-only mode.
        var currentPage = this.viewer.Payload().Pages[0];
        if (this.viewer.Payload().Pages.Count != 1 && !this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // Exports just the requested pages as a subset instead of the whole document.
            this.viewer.CreateSubset(pages).Save(stream, options);
        }
        else if (currentPage.Shapes.Count == 0 || this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // On the figure path a new PDF is assembled, one page per requested figure image.
            using (var pdfDoc = PdfViewHandler.CreateEmptyDocument())
            {
                foreach (var pageNumber in pages)
                {
                    // PDF page numbers are 1-based while figureImages is 0-based. GetFigurePdf
                    // reads figureImages directly, so the cache must already be built, for example
                    // by GetPageCount or GetRenderedPages.
                    int pageIndex = pageNumber - 1;
                    using (var tempPdfDoc = this.GetFigurePdf(pageIndex))
                    {
                        // The pages are copied in before the temporary document is disposed at the
                        // end of the using block.
                        pdfDoc.Pages.Add(tempPdfDoc.Pages);
                    }
                }

                pdfDoc.Save(stream);
            }
        }
        else
        {
            this.viewer.Payload().Save(stream, options);
        }
    }

    /// <summary>
    /// Builds the figure cache if needed and returns the number of generated figure pages, not the
    /// number of Visio pages.
    /// </summary>
    internal int GetPageCount()
    {
        this.GetRenderedPages(CancellationToken.None);
        return this.figureImages.Count;
    }

    /// <summary>
    /// The token is checked only when this call builds the cache; an already cached list is
    /// returned without checking it.
    /// </summary>
    internal List<PageBuffer> GetRenderedPages(CancellationToken cancellationToken)
    {
        if (this.figureImages == null)
        {
            this.figureImages = this.GetFigureImages(cancellationToken, 40, 40, 40);
        }

        return this.figureImages;
    }

    /// <summary>
    /// This methods converts single Visio-page to PDF- stream.
    /// It has only one added figure, i.e. text-part from Visio master-shape.
    /// </summary>
    private DraneZo.Document GetFigurePdf(int pageIndex)
    {
        var istream = new MemoryStream();
        var figureImage = this.figureImages[pageIndex].GetBuffer();
        using (var ms = new MemoryStream())
        {
            // Encodes the figure page as PNG, then wraps it in a one-page PDF sized to the image's
            // pixel width and height.
            figureImage.Export(ms, Image2DFormat.Png);
            PdfViewHandler.SavePagePdf(istream, ms, (int)figureImage.GetSize().Width(), (int)figureImage.GetSize().Height());
        }
        return PdfViewHandler.OpenDocumentWithPassword(istream);
    }

    /// <summary>
    /// Without a resource factory the URL is formatted from fixed string-table text. Otherwise the
    /// factory builds the URL for this page and resource.
    /// </summary>
    private string GetImageUrl(int pageNumber, Resource resource)
    {
        if (!this.HasResourceFactory())
        {
            return string.Format(StringTable.Lookup(678683520), StringTable.Lookup(678683631));
        }

        string url = this.ResourceStreamFactory.CreateResourceUrl(pageNumber, resource);
        return string.Format(StringTable.Lookup(678683402), url);
    }

    internal void SaveSvgPage(int pageNumber, Stream stream, SVGSaveOptions options)
    {
        var page = this.viewer.Payload().Pages[options.PageIndex];
        if (this.viewer.Payload().Pages.Count != 1 && !this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // Export all pages from Visio document
            this.viewer.Payload().Save(stream, options);
        }
        else if (page.Shapes.Count == 0 || this.viewer.RenderingOptions().RenderFiguresOnly)
        {
            // Export Visio page with no shapes as master shape
            this.ConvertFigureToSvg(pageNumber, stream);
        }
        else
        {
            // Export Visio document page
            this.viewer.Payload().Save(stream, options);
        }
    }

    /// <summary>
    /// Builds the SVG from a wrapper string split on a placeholder token. Part 0 is written first,
    /// then one image per master with shapes, then part 1.
    /// </summary>
    private void ConvertFigureToSvg(int pageNumber, Stream svgStream)
    {
        Resource masterResource = null;
        if (this.HasResourceFactory())
        {
            masterResource = this.ResourceResolver.GetResource(StringTable.Lookup(678503570), 0, false);
        }

        // ReadFlagOne selects which wrapper format is used. Both formats insert the same
        // placeholder lookup that is split on, so the text before and after it become
        // masterSvgParts[0] and [1].
        string[] masterSvgParts = (ResourceLoader.ReadFlagOne()
            ? string.Format(
                StringTable.Lookup(678683032),
                this.ImageUrlTemplate,
                StringTable.Lookup(678683018),
                this.GetImageUrl(pageNumber, masterResource))
            : string.Format(
                StringTable.Lookup(678683505),
                this.ImageUrlTemplate,
                ResourceLoader.ReadTextSetting(),
                StringTable.Lookup(678683018),
                this.GetImageUrl(pageNumber, masterResource)))
            .Split(new[] { StringTable.Lookup(678683018) }, StringSplitOptions.None);

        StreamTextWriter.WriteUtf8(masterSvgParts[0], svgStream);

        if (this.HasResourceFactory())
        {
            // Export master shape as a resource
            using (var resourceSVGStream = this.ResourceStreamFactory.CreateResourceStream(pageNumber, masterResource))
            {
                // The master resource stream receives fixed string-table text and is closed before
                // the figures are written.
                StreamExtensions.WriteText(StringTable.Lookup(678683631), resourceSVGStream, null);
            }
        }

        // svgId advances for each master that does not throw, including masters with no shapes.
        // Each figure resource therefore has a distinct index.
        var svgId = 0;
        foreach (Master masterShape in this.viewer.Payload().Masters)
        {
            try
            {
                if (masterShape.Shapes.Count > 0)
                {
                    this.ConvertMasterShapeToSvg(pageNumber, svgStream, svgId, masterShape);
                }

                svgId++;
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    StringTable.Lookup(678682825),
                    masterShape.Name,
                    ex.Message);

                this.logger.Warning(message);
            }
        }

        StreamTextWriter.WriteUtf8(masterSvgParts[1], svgStream);
    }

    /// <summary>
    /// Renders the master's first shape to PNG and resizes it to FigureWidth. The result goes
    /// either inline into the SVG through the base64 format, or into a resource stream with a link
    /// to it.
    /// </summary>
    private void ConvertMasterShapeToSvg(
        int pageNumber,
        Stream svgStream,
        int svgId,
        Master master)
    {
        using (var memoryStream = new MemoryStream())
        {
            master.Shapes[0].ToImage(
                memoryStream,
                new ImageSaveOptions(SaveFileFormat.PNG));

            // Rewinds so the bitmap decoder reads the PNG just written from its start.
            memoryStream.Position = 0;
            using (var shape = BitmapEncoder.FromStream(memoryStream))
            using (var image = shape.Resize(this.viewer.RenderingOptions().FigureWidth))
            {
                using (var ms = new MemoryStream())
                {
                    image.Save(ms);
                    if (this.HasResourceFactory() == false)
                    {
                        StreamTextWriter.WriteUtf8(
                            string.Format(StringTable.Lookup(678682626), ImageUtils.ToBase64(ms)),
                            svgStream);
                    }
                    else
                    {
                        // Keying the resource on svgId gives each master's figure its own resource
                        // stream and URL.
                        Resource resource = this.ResourceResolver.GetResource(
                            StringTable.Lookup(678682704),
                            svgId,
                            false);

                        using (Stream resourceSVGStream = this.ResourceStreamFactory.CreateResourceStream(pageNumber, resource))
                        {
                            var buffer = ms.ToArray();
                            resourceSVGStream.Write(buffer, 0, buffer.Length);

                            var url = this.ResourceStreamFactory.CreateResourceUrl(pageNumber, resource);
                            var figureShapeLink = string.Format(StringTable.Lookup(678684589), url);

                            StreamTextWriter.WriteUtf8(figureShapeLink, svgStream);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places resized master figures left to right in rows on a PageBuffer. When a row is full it
    /// wraps to a new row, and when a figure would pass the page height it starts a new PageBuffer.
    /// At least one page is always returned, even when there are no masters.
    /// </summary>
    private List<PageBuffer> GetFigureImages(
        CancellationToken cancellationToken,
        int imageMaxWidth,
        int figureMargin,
        int figureSpacing)
    {
        // Cancellation is checked before the layout starts and again before each master.
        CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.logger);

        List<PageBuffer> imageCluster = new List<PageBuffer>();
        PageBuffer image = new PageBuffer();
        imageCluster.Add(image);
        // The layout cursor: Index is the figure's slot in the current row, StartRow the top y of
        // the row, RowSpan the tallest figure height in the row, and Count the x computed from the
        // slot.
        var word = new CellRegion(figureMargin, this.viewer.RenderingOptions().FigureWidth, imageMaxWidth, figureSpacing);
        var masterShapes = GetMasterShapes();
        foreach (var master in masterShapes)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, this.logger);
            try
            {
                using (var resizedMaster = GetImageFromShape(
                    master,
                    this.viewer.RenderingOptions().FigureWidth))
                {
                    // Wraps to a new row if the next slot does not fit, and sets Count to this
                    // figure's x.
                    GetNextFigurePosition(
                        imageMaxWidth,
                        word,
                        image.GetBuffer().GetSize().Width(),
                        resizedMaster.GetSize().Height());

                    // The figure would pass the bottom of the current page, so it goes on a new
                    // page.
                    if (word.StartRow() + resizedMaster.GetSize().Height()
                        > image.GetBuffer().GetSize().Height())
                    {
                        // start new image of cluster
                        image = new PageBuffer();
                        imageCluster.Add(image);
                        // Resets the cursor to the top margin of the new page before drawing.
                        word.StartRow(figureMargin);
                        word.RowSpan(0);
                        // Index -1 becomes 0 after the increment at the end of the try block. The
                        // row advance below then makes the next figure start slot 0 on the row
                        // beneath this one.
                        word.Index(-1);
                        // draw word to imagebuilder
                        image.GetBuffer().DrawImage(
                            resizedMaster,
                            word.Count(),
                            word.StartRow());

                        word.RowSpan(resizedMaster.GetSize().Height());
                        // Moves the cursor past this figure's height plus a 10-pixel gap.
                        word.StartRow(word.StartRow() + (word.RowSpan() + 10));
                    }
                    else
                    {
                        // draw word to imagebuilder
                        image.GetBuffer().DrawImage(
                            resizedMaster,
                            word.Count(),
                            word.StartRow());
                    }
                }

                // Runs only when no exception was thrown, so a failed master does not take a slot.
                word.Index(word.Index() + 1);
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    StringTable.Lookup(678684651),
                    master.Name,
                    ex.Message);

                // The failing master is logged by name and the layout continues with the next one.
                this.logger.Warning(message);
            }
        }

        return imageCluster;
    }

    /// <summary>
    /// Only JPEG maps to Jpeg; every other save format falls back to PNG.
    /// </summary>
    private static Image2DFormat GetImageFormat(ImageSaveOptions options)
    {
        var imageFormat = Image2DFormat.Png;
        switch (options.SaveFormat)
        {
            case SaveFileFormat.JPEG:
                imageFormat = Image2DFormat.Jpeg;
                break;
        }

        return imageFormat;
    }

    /// <summary>
    /// Takes the first shape of each master in collection order and skips masters with no shapes.
    /// </summary>
    private List<Shape> GetMasterShapes()
    {
        var shapes = new List<Shape>();
        foreach (Master master in this.viewer.Payload().Masters)
        {
            if (master.Shapes.Count == 0)
            {
                continue;
            }

            shapes.Add(master.Shapes[0]);
        }

        return shapes;
    }

    /// <summary>
    /// The caller owns the returned resized bitmap; GetFigureImages disposes it through its using
    /// block.
    /// </summary>
    private static BitmapEncoder GetImageFromShape(Shape shape, int width)
    {
        using (var imageStream = new MemoryStream())
        {
            shape.ToImage(imageStream, new ImageSaveOptions(SaveFileFormat.PNG));
            imageStream.Position = 0;
            using (var sourceImage = BitmapEncoder.FromStream(imageStream))
            {
                return sourceImage.Resize(width);
            }
        }
    }

    /// <summary>
    /// Decides whether the next slot still fits in the row, then computes its x. Example: with
    /// StartColumn 100, imageWidth 500, EndRow 40 and EndColumn 40, the right side is
    /// 500-40-40-100=320. Index 3 gives 310, which is not above 320, so the figure stays in the
    /// row. Index 4 gives 410 and wraps.
    /// </summary>
    private static void GetNextFigurePosition(
        int figureMargin,
        CellRegion word,
        int imageWidth,
        int figureHeight)
    {
        // size of left versus right
        bool verticalFigure = word.Index() * word.StartColumn()
            + 10 > imageWidth
                - word.EndRow()
                - word.EndColumn()
                - word.StartColumn();
        // When staying in the row, RowSpan grows to the tallest figure so the next row clears it.
        if (figureHeight > word.RowSpan() && verticalFigure == false)
        {
            word.RowSpan(figureHeight);
        }

        // Wrapping moves down by the row height plus 10, returns to slot 0 and starts RowSpan at
        // this figure's height.
        if (verticalFigure)
        {
            // jump to next position vertical
            word.StartRow(word.StartRow() + (word.RowSpan() + 10));
            // word position reset horizontal
            word.Index(0);
            // set new maxsize
            word.RowSpan(figureHeight);
        }

        // Example: margin 40, Index 2 and StartColumn 100 give an x of 40 + 2*110 = 260.
        word.Count(figureMargin + word.Index() * (word.StartColumn() + 10));
    }

    public void Dispose()
    {
        this.DisposeManaged(true);
        GC.SuppressFinalize(this);
    }

    protected void DisposeManaged(bool disposing)
    {
        // Disposes each cached page and clears the cache; a later GetRenderedPages call would
        // rebuild it.
        if (this.figureImages != null && disposing)
        {
            foreach (var item in this.figureImages)
            {
                item.Dispose();
            }
            this.figureImages = null;
        }
    }
}
