/*
 * Picks the HTML rendering job for a loaded document by looking up the viewer's file type in a
 * static table that maps each supported type to a private factory method. CreateViewFor is the
 * only entry point: it checks the table, returns DefaultHandlers.Empty for an unmapped type, and
 * otherwise invokes the mapped factory with the same viewer and options it received. Several
 * factories choose between two job classes, either from option values (RenderResponsive,
 * GetCustomFlagFour, PresentationOptions) or, for raster images, from the page count of the loaded
 * image. The table is built once during type initialization and is only read afterwards, so
 * supporting a new format means adding one entry and, if needed, one factory method.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// Creates the HTML rendering job that matches the file type of a loaded document.
/// </summary>
internal static class HtmlViewFactory
{
    /// <summary>
    /// Factories of rendering jobs, per file type.
    /// </summary>
    private static readonly Dictionary<FileType, Func<IDocumentViewer, HtmlViewOptions, IPageRenderJob>> Factories =
        new Dictionary<FileType, Func<IDocumentViewer, HtmlViewOptions, IPageRenderJob>>
        {
            { FileType.DOC, CreateWordProcessingJob },
            { FileType.DOCM, CreateWordProcessingJob },
            { FileType.DOCX, CreateWordProcessingJob },
            { FileType.DOT, CreateWordProcessingJob },
            { FileType.DOTM, CreateWordProcessingJob },
            { FileType.DOTX, CreateWordProcessingJob },
            { FileType.RTF, CreateWordProcessingJob },
            { FileType.ODT, CreateWordProcessingJob },
            { FileType.OTT, CreateWordProcessingJob },
            { FileType.MOBI, CreateWordProcessingJob },
            { FileType.AZW3, CreateWordProcessingJob },
            { FileType.MD, CreateWordProcessingJob },
            { FileType.CHM, CreateWebPageJob },
            { FileType.HTM, CreateWebPageJob },
            { FileType.HTML, CreateWebPageJob },
            { FileType.MHT, CreateWebPageJob },
            { FileType.MHTML, CreateWebPageJob },
            { FileType.TXT, CreatePlainTextJob },
            { FileType.LOG, CreatePlainTextJob },
            { FileType.XML, CreateXmlJob },
            { FileType.XLT, CreateSpreadsheetJob },
            { FileType.XLTX, CreateSpreadsheetJob },
            { FileType.XLTM, CreateSpreadsheetJob },
            { FileType.XLAM, CreateSpreadsheetJob },
            { FileType.XLS, CreateSpreadsheetJob },
            { FileType.XLSX, CreateSpreadsheetJob },
            { FileType.XLSM, CreateSpreadsheetJob },
            { FileType.XLSB, CreateSpreadsheetJob },
            { FileType.CSV, CreateSpreadsheetJob },
            { FileType.GARVIRA, CreateSpreadsheetJob },
            { FileType.ODS, CreateSpreadsheetJob },
            { FileType.FODS, CreateSpreadsheetJob },
            { FileType.OTS, CreateSpreadsheetJob },
            { FileType.SXC, CreateSpreadsheetJob },
            { FileType.Excel2003XML, CreateSpreadsheetJob },
            { FileType.NUMBERS, CreateSpreadsheetJob },
            { FileType.CS, CreateSourceCodeJob },
            { FileType.VB, CreateSourceCodeJob },
            { FileType.ASM, CreateSourceCodeJob },
            { FileType.AS, CreateSourceCodeJob },
            { FileType.AS3, CreateSourceCodeJob },
            { FileType.BAT, CreateSourceCodeJob },
            { FileType.C, CreateSourceCodeJob },
            { FileType.CC, CreateSourceCodeJob },
            { FileType.CMAKE, CreateSourceCodeJob },
            { FileType.CPP, CreateSourceCodeJob },
            { FileType.CSS, CreateSourceCodeJob },
            { FileType.CXX, CreateSourceCodeJob },
            { FileType.DIFF, CreateSourceCodeJob },
            { FileType.ERB, CreateSourceCodeJob },
            { FileType.GROOVY, CreateSourceCodeJob },
            { FileType.H, CreateSourceCodeJob },
            { FileType.HAML, CreateSourceCodeJob },
            { FileType.HH, CreateSourceCodeJob },
            { FileType.JAVA, CreateSourceCodeJob },
            { FileType.JS, CreateSourceCodeJob },
            { FileType.JSON, CreateSourceCodeJob },
            { FileType.LESS, CreateSourceCodeJob },
            { FileType.M, CreateSourceCodeJob },
            { FileType.MAKE, CreateSourceCodeJob },
            { FileType.ML, CreateSourceCodeJob },
            { FileType.MM, CreateSourceCodeJob },
            { FileType.PHP, CreateSourceCodeJob },
            { FileType.PL, CreateSourceCodeJob },
            { FileType.PROPERTIES, CreateSourceCodeJob },
            { FileType.PY, CreateSourceCodeJob },
            { FileType.RB, CreateSourceCodeJob },
            { FileType.RST, CreateSourceCodeJob },
            { FileType.SASS, CreateSourceCodeJob },
            { FileType.SCALA, CreateSourceCodeJob },
            { FileType.SCM, CreateSourceCodeJob },
            { FileType.SCRIPT, CreateSourceCodeJob },
            { FileType.SH, CreateSourceCodeJob },
            { FileType.SML, CreateSourceCodeJob },
            { FileType.SQL, CreateSourceCodeJob },
            { FileType.VIM, CreateSourceCodeJob },
            { FileType.YAML, CreateSourceCodeJob },
            { FileType.PS1, CreateSourceCodeJob },
            { FileType.PSM1, CreateSourceCodeJob },
            { FileType.PSD1, CreateSourceCodeJob },
            { FileType.PPT, CreatePresentationJob },
            { FileType.PPS, CreatePresentationJob },
            { FileType.PPTX, CreatePresentationJob },
            { FileType.PPSX, CreatePresentationJob },
            { FileType.ODP, CreatePresentationJob },
            { FileType.FODP, CreatePresentationJob },
            { FileType.OTP, CreatePresentationJob },
            { FileType.POT, CreatePresentationJob },
            { FileType.POTX, CreatePresentationJob },
            { FileType.POTM, CreatePresentationJob },
            { FileType.PPTM, CreatePresentationJob },
            { FileType.PPSM, CreatePresentationJob },
            { FileType.PDF, CreateFixedLayoutJob },
            { FileType.EPUB, CreateFixedLayoutJob },
            { FileType.TEX, CreateFixedLayoutJob },
            { FileType.PCL, CreateFixedLayoutJob },
            { FileType.XPS, CreateFixedLayoutJob },
            { FileType.OXPS, CreateFixedLayoutJob },
            { FileType.CGM, CreateFixedLayoutJob },
            { FileType.PS, CreateFixedLayoutJob },
            { FileType.EPS, CreateFixedLayoutJob },
            { FileType.JPEG, CreateRasterImageJob },
            { FileType.JFIF, CreateRasterImageJob },
            { FileType.JPG, CreateRasterImageJob },
            { FileType.APNG, CreateAnimatedPngJob },
            { FileType.PNG, CreateRasterImageJob },
            { FileType.GIF, CreateGifJob },
            { FileType.BMP, CreateRasterImageJob },
            { FileType.TGA, CreateRasterImageJob },
            { FileType.ICO, CreateRasterImageJob },
            { FileType.JP2, CreateRasterImageJob },
            { FileType.FODG, CreateRasterImageJob },
            { FileType.ODG, CreateRasterImageJob },
            { FileType.OTG, CreateRasterImageJob },
            { FileType.J2C, CreateRasterImageJob },
            { FileType.J2K, CreateRasterImageJob },
            { FileType.JPC, CreateRasterImageJob },
            { FileType.JLS, CreateRasterImageJob },
            { FileType.JPX, CreateRasterImageJob },
            { FileType.JPF, CreateRasterImageJob },
            { FileType.JPM, CreateRasterImageJob },
            { FileType.DIB, CreateRasterImageJob },
            { FileType.CDR, CreateCorelDrawJob },
            { FileType.CMX, CreateCorelDrawJob },
            { FileType.DNG, CreateRasterImageJob },
            { FileType.MSG, CreateEmailJob },
            { FileType.EML, CreateEmailJob },
            { FileType.EMLX, CreateEmailJob },
            { FileType.VSD, CreateDiagramJob },
            { FileType.VSDX, CreateDiagramJob },
            { FileType.VSS, CreateDiagramJob },
            { FileType.VST, CreateDiagramJob },
            { FileType.VSX, CreateDiagramJob },
            { FileType.VTX, CreateDiagramJob },
            { FileType.VDW, CreateDiagramJob },
            { FileType.VDX, CreateDiagramJob },
            { FileType.VSSX, CreateDiagramJob },
            { FileType.VSTX, CreateDiagramJob },
            { FileType.VSDM, CreateDiagramJob },
            { FileType.VSSM, CreateDiagramJob },
            { FileType.VSTM, CreateDiagramJob },
            { FileType.MPT, CreateProjectJob },
            { FileType.MPP, CreateProjectJob },
            { FileType.MPX, CreateProjectJob },
            { FileType.DXF, CreateCadJob },
            { FileType.DWG, CreateCadJob },
            { FileType.OBJ, CreateCadJob },
            { FileType.PLT, CreateCadJob },
            { FileType.HPG, CreateCadJob },
            { FileType.DWT, CreateCadJob },
            { FileType.DGN, CreateCadJob },
            { FileType.FBX, CreateThreeDimensionalJob },
            { FileType.DWF, CreateCadJob },
            { FileType.DWFX, CreateCadJob },
            { FileType.STL, CreateCadJob },
            { FileType.IFC, CreateCadJob },
            { FileType.CF2, CreateCadJob },
            { FileType.IGS, CreateCadJob },
            { FileType.ONE, CreateNoteJob },
            { FileType.SevenZip, CreateArchiveJob },
            { FileType.ZIP, CreateArchiveJob },
            { FileType.TAR, CreateArchiveJob },
            { FileType.BZ2, CreateArchiveJob },
            { FileType.RAR, CreateArchiveJob },
            { FileType.TGZ, CreateArchiveJob },
            { FileType.TXZ, CreateArchiveJob },
            { FileType.TARGZ, CreateArchiveJob },
            { FileType.TARXZ, CreateArchiveJob },
            { FileType.XZ, CreateArchiveJob },
            { FileType.CPIO, CreateArchiveJob },
            { FileType.Zstandard, CreateArchiveJob },
            { FileType.Tzst, CreateArchiveJob },
            { FileType.TarZst, CreateArchiveJob },
            { FileType.Iso, CreateArchiveJob },
            { FileType.GZ, CreateArchiveJob },
            { FileType.GZIP, CreateArchiveJob },
            { FileType.MBOX, CreateMailboxJob },
            { FileType.NSF, CreateNotesStorageJob },
            { FileType.PST, CreateOutlookStorageJob },
            { FileType.OST, CreateOutlookStorageJob },
            { FileType.VCF, CreateContactCardJob },
            { FileType.WMF, CreateMetafileJob },
            { FileType.WMZ, CreateMetafileJob },
            { FileType.EMF, CreateMetafileJob },
            { FileType.EMZ, CreateMetafileJob },
            { FileType.AI, CreateIllustratorJob },
            { FileType.PSD, CreatePhotoshopJob },
            { FileType.PSB, CreatePhotoshopJob },
            { FileType.TIFF, CreateTiffJob },
            { FileType.TIF, CreateTiffJob },
            { FileType.DJVU, CreateDjvuJob },
            { FileType.DCM, CreateDicomJob },
            { FileType.WEBP, CreateWebpJob },
            { FileType.SVG, CreateSvgJob },
            { FileType.SVGZ, CreateSvgJob },
        };

    /// <summary>
    /// Creates the rendering job for the document's file type, or the default one when the type is not supported.
    /// </summary>
    /// <param name="viewer">The document viewer.</param>
    /// <param name="options">The HTML view options.</param>
    /// <returns>The rendering job.</returns>
    public static IPageRenderJob CreateViewFor(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // The table is keyed by the FileType value returned by viewer.FileType(), so a type with
        // no entry falls through to the default job instead of throwing KeyNotFoundException. The
        // collection initializer calls Add for each entry, so listing the same FileType twice
        // would throw ArgumentException during type initialization, and every call into this class
        // would then fail with TypeInitializationException.
        if (!Factories.ContainsKey(viewer.FileType()))
        {
            // The fallback is DefaultHandlers.Empty rather than a job built from the viewer and
            // options, so neither argument is used on this path.
            return DefaultHandlers.Empty;
        }

        // The delegate is fetched with the value FileType() returns here. For example,
        // FileType.CSV yields CreateSpreadsheetJob, the same factory used for XLSX, ODS and the
        // other spreadsheet types.
        Func<IDocumentViewer, HtmlViewOptions, IPageRenderJob> factory = Factories[viewer.FileType()];
        // The viewer and options pass through unchanged, and any exception thrown by the factory
        // or a job constructor propagates to the caller.
        return factory.Invoke(viewer, options);
    }

    /// <summary>
    /// Spreadsheet types, including CSV, NUMBERS, Excel2003XML and the OpenDocument and template
    /// variants, share this factory, which chooses a job on a single option flag.
    /// </summary>
    private static IPageRenderJob CreateSpreadsheetJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // For example, an XLSX with GetCustomFlagFour() false gets HtmlWorkbookExporter, and the
        // same file with the flag true gets WorksheetHtmlWriter.
        if (!options.GetCustomFlagFour())
        {
            return new HtmlWorkbookExporter(viewer, options);
        }

        return new WorksheetHtmlWriter(viewer, options);
    }

    /// <summary>
    /// Word-processing types share this factory along with RTF, ODT, OTT, MOBI, AZW3 and MD.
    /// </summary>
    private static IPageRenderJob CreateWordProcessingJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // When RenderResponsive is false the job is HtmlFixedPageExporter, and when it is true the
        // job is SvgPageRenderer2. Web page types use the same switch but a different pair of
        // classes.
        if (!options.RenderResponsive)
        {
            return new HtmlFixedPageExporter(viewer, options);
        }

        return new SvgPageRenderer2(viewer, options);
    }

    /// <summary>
    /// CHM, HTM, HTML, MHT and MHTML come here. Because this pair of classes is kept apart from
    /// CreateWordProcessingJob, changing one factory leaves the other types untouched.
    /// </summary>
    private static IPageRenderJob CreateWebPageJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        if (!options.RenderResponsive)
        {
            return new HtmlFixedPageExporter2(viewer, options);
        }

        // This is the path taken only when RenderResponsive is true.
        return new SvgPageProvider(viewer, options);
    }

    /// <summary>
    /// Source, script and configuration types, including JSON, YAML, SQL and PS1, all get
    /// PageImageRenderer3 whatever the options hold.
    /// </summary>
    private static IPageRenderJob CreateSourceCodeJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PageImageRenderer3(viewer, options);
    }

    /// <summary>
    /// Only TXT and LOG are mapped here, and both always get PageRenderer5.
    /// </summary>
    private static IPageRenderJob CreatePlainTextJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PageRenderer5(viewer, options);
    }

    /// <summary>
    /// XML is mapped apart from plain text and from JSON and YAML, so changing its job class
    /// affects XML alone.
    /// </summary>
    private static IPageRenderJob CreateXmlJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new StreamPageWriter(viewer, options);
    }

    /// <summary>
    /// Every presentation type in the table, from PPT and PPTX to ODP, FODP and the template and
    /// macro variants, shares this factory.
    /// </summary>
    private static IPageRenderJob CreatePresentationJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // The null test runs first, and && short-circuits, so options without a
        // PresentationOptions object select PresentationSlideView instead of throwing
        // NullReferenceException. ContentXmlWriter is chosen only when that object exists and
        // RenderToPureHtml is true.
        if (options.PresentationOptions != null && options.PresentationOptions.RenderToPureHtml)
        {
            return new ContentXmlWriter(viewer, options);
        }

        return new PresentationSlideView(viewer, options);
    }

    /// <summary>
    /// PDF, EPUB, TEX, PCL, XPS, OXPS, CGM, PS and EPS share PdfHtmlExporter2 regardless of the
    /// options.
    /// </summary>
    private static IPageRenderJob CreateFixedLayoutJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PdfHtmlExporter2(viewer, options);
    }

    /// <summary>
    /// Only MSG, EML and EMLX come here. MBOX, PST, OST, NSF and VCF each have their own factory
    /// further down.
    /// </summary>
    private static IPageRenderJob CreateEmailJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new HtmlPageWriter2(viewer, options);
    }

    /// <summary>
    /// The VS-prefixed types come here, together with VDW, VDX and VTX, and all get
    /// SvgDiagramExporter.
    /// </summary>
    private static IPageRenderJob CreateDiagramJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgDiagramExporter(viewer, options);
    }

    /// <summary>
    /// MPT, MPP and MPX share HtmlPageWriter.
    /// </summary>
    private static IPageRenderJob CreateProjectJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new HtmlPageWriter(viewer, options);
    }

    /// <summary>
    /// Every CAD type except FBX comes here, including DWG, DXF, STL, OBJ, IFC, IGS and both DWF
    /// variants. FBX is routed to CreateThreeDimensionalJob instead.
    /// </summary>
    private static IPageRenderJob CreateCadJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new CadSvgRenderer(viewer, options);
    }

    /// <summary>
    /// FBX is the only type mapped to this factory, so it gets CadPngRenderer rather than
    /// CadSvgRenderer.
    /// </summary>
    private static IPageRenderJob CreateThreeDimensionalJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new CadPngRenderer(viewer, options);
    }

    /// <summary>
    /// ONE is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateNoteJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new NoteView(viewer, options);
    }

    /// <summary>
    /// Every archive type in the table shares TextContentWriter, from ZIP, RAR and SevenZip to Iso,
    /// CPIO and the tar combinations with gzip, xz and Zstandard.
    /// </summary>
    private static IPageRenderJob CreateArchiveJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new TextContentWriter(viewer, options);
    }

    /// <summary>
    /// PST and OST share StreamContentWriter.
    /// </summary>
    private static IPageRenderJob CreateOutlookStorageJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new StreamContentWriter(viewer, options);
    }

    /// <summary>
    /// NSF is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateNotesStorageJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new DocumentStreamWriter(viewer, options);
    }

    /// <summary>
    /// MBOX is handled separately from the single-message types in CreateEmailJob.
    /// </summary>
    private static IPageRenderJob CreateMailboxJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PresentationStreamWriter(viewer, options);
    }

    /// <summary>
    /// VCF is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateContactCardJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ContentStreamWriter(viewer, options);
    }

    /// <summary>
    /// APNG is not routed through CreateRasterImageJob, so it skips that method's page-count test
    /// and always gets MultipageImageSaver.
    /// </summary>
    private static IPageRenderJob CreateAnimatedPngJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new MultipageImageSaver(viewer, options);
    }

    /// <summary>
    /// GIF is likewise kept out of CreateRasterImageJob and always gets GifPageExporter, whatever
    /// its frame count.
    /// </summary>
    private static IPageRenderJob CreateGifJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new GifPageExporter(viewer, options);
    }

    /// <summary>
    /// Common raster types, the JPEG 2000 family, DIB, DNG and the ODG, OTG and FODG drawing types
    /// share this factory. It requires the viewer to be an ImageViewHandler whose GetDocument
    /// result is then tested for SelneNo.IMultipageImage.
    /// </summary>
    private static IPageRenderJob CreateRasterImageJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        var multipageImage = (viewer as ImageViewHandler).GetDocument() as SelneNo.IMultipageImage;
        // The null test runs before Pages is read, so a document that does not implement the
        // interface, where "as" yields null, goes to ImagePageRenderer. For example, a three-page
        // JP2 has Pages.Length 3, which is greater than 1, so it gets ImageStreamWriter2. A
        // one-page PNG falls through to ImagePageRenderer.
        if (multipageImage != null && multipageImage.Pages.Length > 1)
        {
            return new ImageStreamWriter2(viewer, options);
        }

        return new ImagePageRenderer(viewer, options);
    }

    /// <summary>
    /// CDR and CMX share PageRenderer2.
    /// </summary>
    private static IPageRenderJob CreateCorelDrawJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PageRenderer2(viewer, options);
    }

    /// <summary>
    /// PSD and PSB share PngPageRenderer3.
    /// </summary>
    private static IPageRenderJob CreatePhotoshopJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PngPageRenderer3(viewer, options);
    }

    /// <summary>
    /// AI is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateIllustratorJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new AiView(viewer, options);
    }

    /// <summary>
    /// TIFF and TIF come here instead of CreateRasterImageJob, so TiffPageProvider is used for any
    /// page count, with no multipage test.
    /// </summary>
    private static IPageRenderJob CreateTiffJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new TiffPageProvider(viewer, options);
    }

    /// <summary>
    /// DJVU is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateDjvuJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new DjvuPageRenderer(viewer, options);
    }

    /// <summary>
    /// DCM is the only type mapped here.
    /// </summary>
    private static IPageRenderJob CreateDicomJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ImagePreviewProvider(viewer, options);
    }

    /// <summary>
    /// WEBP has its own factory and does not go through the raster page-count test.
    /// </summary>
    private static IPageRenderJob CreateWebpJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ThumbnailRenderer(viewer, options);
    }

    /// <summary>
    /// SVG and SVGZ share SvgImageExporter.
    /// </summary>
    private static IPageRenderJob CreateSvgJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgImageExporter(viewer, options);
    }

    /// <summary>
    /// WMF, WMZ, EMF and EMZ share MetafileView.
    /// </summary>
    private static IPageRenderJob CreateMetafileJob(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new MetafileView(viewer, options);
    }
}
