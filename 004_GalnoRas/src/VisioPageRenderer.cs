/*
 * Renders a loaded Visio diagram to page images, PDF or markup, falling back to a gallery of
 * master-shape figures. Each save method first checks the page count and the RenderFiguresOnly
 * option. A multi-page diagram outside figures-only mode, or a page with shapes, is saved through
 * Aspose.Diagram with the caller's options, while an empty single page or figures-only mode takes
 * the gallery route. The gallery is a list of page bitmaps built lazily by RenderFigurePages and
 * cached in pages until Dispose. When ConfigureResources has supplied both a provider and a stream
 * factory, gallery CSS and images go to separate resources; otherwise they are inlined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Results;

internal sealed class VisioPageRenderer : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly VisioPageLoader document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string title;

	/// <summary>
	/// This and resourceStreamFactory stay null until ConfigureResources, and CanCreateResources
	/// needs both.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IResourceProvider resourceProvider;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IResourceStreamFactory resourceStreamFactory;

	/// <summary>
	/// Gallery cache, null until first use; every builder uses margins of 40 and reuses the list,
	/// so only the first call's cancellation token counts.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<PageBitmap> pages;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ILogger logger;

	public VisioPageRenderer(ILogger logger, VisioPageLoader documentInstance, string documentTitle)
	{
		this.logger = logger;
		document = documentInstance;
		title = documentTitle;
	}

    private string GetTitle()
    {
        return title;
    }

    private IResourceProvider GetResourceProvider()
    {
        return resourceProvider;
    }

    private void SetResourceProvider(IResourceProvider value)
    {
        resourceProvider = value;
    }

    private IResourceStreamFactory GetResourceStreamFactory()
    {
        return resourceStreamFactory;
    }

    private void SetResourceStreamFactory(IResourceStreamFactory value)
    {
        resourceStreamFactory = value;
    }

    public bool HasRenderableContent()
    {
        if (document.GetOptions().RenderFiguresOnly)
        {
            return true;
        }

        return document.HasContent();
    }

    private bool CanCreateResources()
    {
        if (GetResourceProvider() == null)
        {
            return false;
        }

        return GetResourceStreamFactory() != null;
    }

    /// <summary>
    /// Passing null for either argument sends later output back to inline CSS and data-URI images.
    /// </summary>
    internal void ConfigureResources(IResourceProvider resourceCreator, IResourceStreamFactory pageResourcesFactory)
    {
        SetResourceStreamFactory(pageResourcesFactory);
        SetResourceProvider(resourceCreator);
    }

    /// <summary>
    /// pageNumber is 1-based and indexes the gallery, while saveOptions.PageIndex is 0-based and
    /// picks the diagram page checked for shapes; pageNumber 2 writes pages[1].
    /// </summary>
    public void SavePageImage(int pageNumber, Aspose.Diagram.Saving.ImageSaveOptions saveOptions, Stream fileStream)
    {
        Aspose.Diagram.Page page = document.GetDocument().Pages[saveOptions.PageIndex];
        Image2DFormat format = GetImageFormat(saveOptions);
        if (((Aspose.Diagram.Collection)document.GetDocument().Pages).Count != 1)
        {
            if (!document.GetOptions().RenderFiguresOnly)
            {
                document.GetDocument().Save(fileStream, saveOptions);
                return;
            }
        }

        // An empty page or figures-only mode writes a gallery bitmap in the format GetImageFormat
        // picks; a single page with shapes is saved as the diagram.
        if (((Aspose.Diagram.Collection)page.Shapes).Count == 0 || document.GetOptions().RenderFiguresOnly)
        {
            pages = pages ?? RenderFigurePages(CancellationToken.None, 40, 40, 40);
            pages[pageNumber - 1].GetCanvas().SaveAs(fileStream, format);
        }
        else
        {
            document.GetDocument().Save(fileStream, saveOptions);
        }
    }

    /// <summary>
    /// Measures a diagram page by rendering it to PNG in memory and reading the size back from the
    /// image, so the gallery plays no part.
    /// </summary>
    public Pair7<int> GetPageSize(int pageIndex)
    {
        Aspose.Diagram.Saving.ImageSaveOptions saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.PNG)
        {
            PageCount = 1,
            PageIndex = pageIndex
        };
        using (MemoryStream memoryStream = new MemoryStream())
        {
            document.GetDocument().Save(memoryStream, saveOptions);
            memoryStream.Position = 0L;
            FrameSize size = ImageInfoReader.ReadSize(memoryStream);
            return new Pair7<int>(size.GetWidth(), size.GetHeight());
        }
    }

    /// <summary>
    /// pageNumbers are 1-based; unlike the image and SVG paths, only the first diagram page is
    /// checked for shapes.
    /// </summary>
    internal void SavePagesAsPdf(int[] pageNumbers, Aspose.Diagram.Saving.PdfSaveOptions saveOptions, Stream fileStream)
    {
        Aspose.Diagram.Page page = document.GetDocument().Pages[0];
        if (((Aspose.Diagram.Collection)document.GetDocument().Pages).Count != 1)
        {
            if (!document.GetOptions().RenderFiguresOnly)
            {
                document.CreateDocumentWithPages(pageNumbers).Save(fileStream, saveOptions);
                return;
            }
        }

        // Each requested gallery page becomes a one-page PDF appended in the order given, so {2,
        // 1} puts pages[1] first.
        if (((Aspose.Diagram.Collection)page.Shapes).Count == 0 || document.GetOptions().RenderFiguresOnly)
        {
            using (DraneZo.Document pdfDocument = PdfViewHandler.CreateDocument())
            {
                int[] array = pageNumbers;
                for (int i = 0; i < array.Length; i++)
                {
                    int pageIndex = array[i] - 1;
                    using (DraneZo.Document source = CreatePdfForPage(pageIndex))
                    {
                        pdfDocument.Pages.Add(source.Pages);
                    }
                }

                pdfDocument.Save(fileStream);
            }

            return;
        }

        document.GetDocument().Save(fileStream, saveOptions);
    }

    /// <summary>
    /// Builds the gallery without cancellation; the count is at least 1 because RenderFigurePages
    /// starts with one page.
    /// </summary>
    internal int GetImageCount()
    {
        GetImages(CancellationToken.None);
        return pages.Count;
    }

    /// <summary>
    /// The returned bitmaps stay owned by this renderer and are disposed by Dispose.
    /// </summary>
    internal List<PageBitmap> GetImages(CancellationToken cancellationToken)
    {
        pages = pages ?? RenderFigurePages(cancellationToken, 40, 40, 40);
        return pages;
    }

    /// <summary>
    /// pageIndex is 0-based; the bitmap is encoded as PNG, wrapped in a PDF page sized to its width
    /// and height, and loaded back for the caller to dispose.
    /// </summary>
    private DraneZo.Document CreatePdfForPage(int pageIndex)
    {
        MemoryStream memoryStream = new MemoryStream();
        pages = pages ?? RenderFigurePages(CancellationToken.None, 40, 40, 40);
        ImageWrapper3 image = pages[pageIndex].GetCanvas();
        using (MemoryStream imageStream = new MemoryStream())
        {
            image.SaveFormatted(imageStream, Image2DFormat.Png);
            PdfViewHandler.CreateImagePdf(memoryStream, imageStream, (int)image.GetSize().GetWidth(), (int)image.GetSize().GetHeight());
        }

        return PdfViewHandler.LoadDocumentNoPassword(memoryStream);
    }

    /// <summary>
    /// With resources, the link points to the CSS resource that WriteFiguresHtml fills with the
    /// same text as the inline fallback.
    /// </summary>
    private string GetStyleMarkup(int pageIndex, Resource resource)
    {
        if (!CanCreateResources())
        {
            return string.Format("<style>{0}</style>", ".gdv-visio-icon { display:inline-block; margin: 10px;} .gdv-container { width:700px; }");
        }

        return string.Format("<link href='{0}' rel='stylesheet' type='text/css'>", GetResourceStreamFactory().CreateResourceUrl(pageIndex, resource));
    }

    /// <summary>
    /// Makes the same three-way choice as SavePageImage, but the gallery case writes an HTML page
    /// of figures.
    /// </summary>
    internal void SaveSvgPage(int pageIndex, Stream fileStream, Aspose.Diagram.Saving.SVGSaveOptions saveOptions)
    {
        Aspose.Diagram.Page page = document.GetDocument().Pages[saveOptions.PageIndex];
        if (((Aspose.Diagram.Collection)document.GetDocument().Pages).Count != 1 && !document.GetOptions().RenderFiguresOnly)
        {
            document.GetDocument().Save(fileStream, saveOptions);
        }
        else if (((Aspose.Diagram.Collection)page.Shapes).Count == 0 || document.GetOptions().RenderFiguresOnly)
        {
            WriteFiguresHtml(pageIndex, fileStream);
        }
        else
        {
            document.GetDocument().Save(fileStream, saveOptions);
        }
    }

    private void WriteFiguresHtml(int pageIndex, Stream fileStream)
    {
        // One CSS resource instance serves both the link URL and the stream written below, keeping
        // the two matched.
        Resource resource = null;
        if (CanCreateResources())
        {
            resource = GetResourceProvider().CreateResource(".css", 0, false);
        }

        Resource resource2 = resource;
        // The literal #SEPARATOR# is formatted in where the figures go and then split on. array[0]
        // is the markup before the figures and array[1] the markup after, so the figures can be
        // streamed in between. Without a base license, a red notice with GetLicenseName is added.
        string[] array = ((!LicenseLoader2.HasBaseLicense()) ? string.Format("<!doctype html><html lang=\"en\"><head><meta charset = \"utf-8\"><meta name=\"viewport\" content=\"width=device-width, initial-scale=1, shrink-to-fit=no\"><title>{0}</title></head> {3}<body><div style=\"color:red;font-size:10pt;font-family:Times New Roman;\">{1}</div><div class=\"gdv-container\"><div>{2}</div></div> </body></html>", GetTitle(), LicenseLoader2.GetLicenseName(), "#SEPARATOR#", GetStyleMarkup(pageIndex, resource2)).Split(new string[1] { "#SEPARATOR#" }, StringSplitOptions.None) : string.Format("<!doctype html><html lang=\"en\"><head><meta charset = \"utf-8\"><meta name=\"viewport\" content=\"width=device-width, initial-scale=1, shrink-to-fit=no\"><title>{0}</title></head> {2}<body><div style=\"font-size:10pt;font-family:Times New Roman;\" class=\"gdv-container\"><div>{1}</div></div> </body></html>", GetTitle(), "#SEPARATOR#", GetStyleMarkup(pageIndex, resource2)).Split(new string[1] { "#SEPARATOR#" }, StringSplitOptions.None));
        Utf8Writer.WriteUtf8(array[0], fileStream);
        if (CanCreateResources())
        {
            using (Stream stream = GetResourceStreamFactory().CreateResourceStream(pageIndex, resource2))
            {
                StreamHelpers2.WriteText(".gdv-visio-icon { display:inline-block; margin: 10px;} .gdv-container { width:700px; }", stream, null);
            }
        }

        int num = 0;
        // num counts masters handled without an exception, including those with no shapes, and is
        // the index given to each PNG resource; a master that throws is logged and does not
        // advance it.
        foreach (Aspose.Diagram.Master master in (Aspose.Diagram.Collection)document.GetDocument().Masters)
        {
            try
            {
                if (((Aspose.Diagram.Collection)master.Shapes).Count > 0)
                {
                    WriteMasterImage(pageIndex, fileStream, num, master);
                }

                num++;
            }
            catch (Exception ex)
            {
                string text = string.Format("Failed converting master object '{0}' to image with error '{1}'.", master.Name, ex.Message);
                logger.Warning(text);
            }
        }

        Utf8Writer.WriteUtf8(array[1], fileStream);
    }

    /// <summary>
    /// Renders the master's first shape to PNG and crops it around the center to FigureWidth. It
    /// then writes it as a base64 data URI or, with resources, as a .png resource created with
    /// masterIndex and referenced by URL.
    /// </summary>
    private void WriteMasterImage(int pageIndex, Stream fileStream, int masterIndex, Aspose.Diagram.Master master)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            master.Shapes[0].ToImage(memoryStream, new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.PNG));
            memoryStream.Position = 0L;
            using (ImageWrapper3 image = ImageWrapper3.FromStream(memoryStream))
            using (ImageWrapper3 figure = image.CropCenter(document.GetOptions().FigureWidth))
            using (MemoryStream memoryStream2 = new MemoryStream())
            {
                figure.Save(memoryStream2);
                if (!CanCreateResources())
                {
                    Utf8Writer.WriteUtf8($"<div class='gdv-visio-icon'><img src=\"data:image/png;base64, {ImageDataUris.StreamToBase64(memoryStream2)}\"  /></div>", fileStream);
                    return;
                }

                Resource resource = GetResourceProvider().CreateResource(".png", masterIndex, false);
                using (Stream stream = GetResourceStreamFactory().CreateResourceStream(pageIndex, resource))
                {
                    byte[] array = memoryStream2.ToArray();
                    stream.Write(array, 0, array.Length);
                    Utf8Writer.WriteUtf8($"<div class='gdv-visio-icon'><img src=\"{GetResourceStreamFactory().CreateResourceUrl(pageIndex, resource)}\" /></div>", fileStream);
                }
            }
        }
    }

    /// <summary>
    /// Only JPEG maps to Jpeg; every other save format gives PNG.
    /// </summary>
    private static Image2DFormat GetImageFormat(Aspose.Diagram.Saving.ImageSaveOptions saveOptions)
    {
        Image2DFormat result = Image2DFormat.Png;
        if (saveOptions.SaveFormat == Aspose.Diagram.SaveFileFormat.JPEG)
        {
            result = Image2DFormat.Jpeg;
        }

        return result;
    }

    /// <summary>
    /// Lays figures left to right in rows, wrapping to a new row when PlaceFigure finds the column
    /// does not fit and to a new bitmap when the figure would pass the canvas bottom. Cancellation
    /// is checked before starting and before each shape; a shape that fails is logged and takes no
    /// column.
    /// </summary>
    private List<PageBitmap> RenderFigurePages(CancellationToken cancellationToken, int leftMargin, int topMargin, int rightMargin)
    {
        CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
        PageBitmap item = new PageBitmap();
        List<PageBitmap> list = new List<PageBitmap> { item };
        // Layout state shared across pages: Flags() and Start() are the positions passed to
        // DrawImage, Extra() is the tallest figure in the row, and Mode() is the column index.
        MetricSet layout = new MetricSet(topMargin, document.GetOptions().FigureWidth, leftMargin, rightMargin);
        foreach (Aspose.Diagram.Shape shape in GetMasterShapes())
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
            try
            {
                using (ImageWrapper3 image = RenderShape(shape, document.GetOptions().FigureWidth))
                {
                    PlaceFigure(leftMargin, layout, item.GetCanvas().GetSize().GetWidth(), image.GetSize().GetHeight());
                    // On overflow a new bitmap starts at the top margin. Mode -1 becomes 0 after
                    // the increment below, and Start moves past this figure plus 10, so the next
                    // figure begins a row beneath it.
                    if (layout.Start() + image.GetSize().GetHeight() > item.GetCanvas().GetSize().GetHeight())
                    {
                        item = new PageBitmap();
                        list.Add(item);
                        layout.Start(topMargin);
                        layout.Extra(0);
                        layout.Mode(-1);
                        item.GetCanvas().DrawImage(image, layout.Flags(), layout.Start());
                        layout.Extra(image.GetSize().GetHeight());
                        layout.Start(layout.Start() + (layout.Extra() + 10));
                    }
                    else
                    {
                        item.GetCanvas().DrawImage(image, layout.Flags(), layout.Start());
                    }
                }

                layout.Mode(layout.Mode() + 1);
            }
            catch (Exception ex)
            {
                string text = string.Format("Failed converting shape '{0}' to image with error '{1}'.", shape.Name, ex.Message);
                logger.Warning(text);
            }
        }

        return list;
    }

    /// <summary>
    /// Masters without shapes contribute nothing, so with none the gallery is one bitmap with
    /// nothing drawn.
    /// </summary>
    private List<Aspose.Diagram.Shape> GetMasterShapes()
    {
        List<Aspose.Diagram.Shape> list = new List<Aspose.Diagram.Shape>();
        foreach (Aspose.Diagram.Master master in (Aspose.Diagram.Collection)document.GetDocument().Masters)
        {
            if (((Aspose.Diagram.Collection)master.Shapes).Count != 0)
            {
                list.Add(master.Shapes[0]);
            }
        }

        return list;
    }

    /// <summary>
    /// The uncropped image is disposed here; the CropCenter result is returned for the caller to
    /// dispose.
    /// </summary>
    private static ImageWrapper3 RenderShape(Aspose.Diagram.Shape shape, int width)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            shape.ToImage(memoryStream, new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.PNG));
            memoryStream.Position = 0L;
            using (ImageWrapper3 image = ImageWrapper3.FromStream(memoryStream))
            {
                ImageWrapper3 result = image.CropCenter(width);
                return result;
            }
        }
    }

    /// <summary>
    /// flag is true when column Mode() would overrun the usable width. The row then ends: Start()
    /// grows by the row height plus 10, Mode() resets to 0 and the row height becomes figH;
    /// otherwise the row height only grows to a taller figH. Example with canvasWidth 800, End()
    /// 100 and Count() + Limit() 80: the bound is 620, so Mode 6 gives 610 and stays, with Flags()
    /// = 40 + 6 × 110 = 700, while Mode 7 gives 710 and wraps to Flags() = 40.
    /// </summary>
    private static void PlaceFigure(int leftMargin, MetricSet pageMetadata, int canvasWidth, int figH)
    {
        bool flag = pageMetadata.Mode() * pageMetadata.End() + 10 > canvasWidth - pageMetadata.Count() - pageMetadata.Limit() - pageMetadata.End();
        if (figH > pageMetadata.Extra())
        {
            if (!flag)
            {
                pageMetadata.Extra(figH);
            }
        }

        if (flag)
        {
            pageMetadata.Start(pageMetadata.Start() + (pageMetadata.Extra() + 10));
            pageMetadata.Mode(0);
            pageMetadata.Extra(figH);
        }

        pageMetadata.Flags(leftMargin + pageMetadata.Mode() * (pageMetadata.End() + 10));
    }

    /// <summary>
    /// Releases the cached bitmaps and resets pages to null, so a later call that needs the gallery
    /// renders it again.
    /// </summary>
    public void Dispose()
    {
        Dispose5(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose5(bool disposing)
    {
        if (pages != null && disposing)
        {
            foreach (PageBitmap item in pages)
            {
                ((IDisposable)item).Dispose();
            }

            pages = null;
        }
    }
}
