/*
 * Picks the HTML page-render job for a viewer based on the file type the viewer reports, together
 * with the viewing options. A static table maps each supported FileType to one of the private
 * factory methods, and several types share a method. GetHandler is the only public entry point: it
 * looks up the viewer's type, calls the matching method with the same viewer and options, and
 * returns what that method builds. Some methods choose between two job classes using option flags,
 * and the image method inspects the loaded document. A type missing from the table gets the shared
 * DefaultHandlers.Unsupported object instead of an exception.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// Keeps no mutable state: the table is filled once during type initialization and only read
/// afterward. Every factory method constructs a new job, so each GetHandler call for a mapped type
/// returns a fresh instance that the caller owns.
/// </summary>
internal static class FileViewerFactory
{
    /// <summary>
    /// Maps each file type to the method that builds its job, and GetHandler consults it on every
    /// call. The collection initializer calls Add, so listing a FileType twice throws
    /// ArgumentException while the type initializes, and every later use of the class then fails
    /// with TypeInitializationException. Concurrent readers do not race, because no code writes to
    /// the table after initialization. A type that looks related to its neighbours can still go to
    /// a different method, for example FBX to CreateModelHandler among CAD types, or APNG and GIF
    /// apart from the other images, so check each entry when adding one.
    /// </summary>
    private static readonly Dictionary<FileType, Func<IDocumentViewer, HtmlViewOptions, IPageRenderJob>>
        Factories =
            new Dictionary<FileType, Func<IDocumentViewer, HtmlViewOptions, IPageRenderJob>>
            {
                {FileType.DOC, CreateWordsHandler},
                {FileType.DOCM, CreateWordsHandler},
                {FileType.DOCX, CreateWordsHandler},
                {FileType.DOT, CreateWordsHandler},
                {FileType.DOTM, CreateWordsHandler},
                {FileType.DOTX, CreateWordsHandler},
                {FileType.RTF, CreateWordsHandler},
                {FileType.ODT, CreateWordsHandler},
                {FileType.OTT, CreateWordsHandler},
                {FileType.MOBI, CreateWordsHandler},
                {FileType.AZW3, CreateWordsHandler},
                {FileType.MD, CreateWordsHandler},
                {FileType.HTML, CreateHtmlHandler},
                {FileType.CHM, CreateHtmlHandler},
                {FileType.HTM, CreateHtmlHandler},
                {FileType.MHT, CreateHtmlHandler},
                {FileType.MHTML, CreateHtmlHandler},
                {FileType.TXT, CreateTextHandler},
                {FileType.LOG, CreateTextHandler},
                {FileType.XML, CreateXmlHandler},
                {FileType.XLT, CreateSpreadsheetHandler},
                {FileType.XLTX, CreateSpreadsheetHandler},
                {FileType.XLTM, CreateSpreadsheetHandler},
                {FileType.XLAM, CreateSpreadsheetHandler},
                {FileType.XLS, CreateSpreadsheetHandler},
                {FileType.XLSX, CreateSpreadsheetHandler},
                {FileType.XLSM, CreateSpreadsheetHandler},
                {FileType.XLSB, CreateSpreadsheetHandler},
                {FileType.CSV, CreateSpreadsheetHandler},
                {FileType.GARVIRA, CreateSpreadsheetHandler},
                {FileType.ODS, CreateSpreadsheetHandler},
                {FileType.FODS, CreateSpreadsheetHandler},
                {FileType.NUMBERS, CreateSpreadsheetHandler},
                {FileType.OTS, CreateSpreadsheetHandler},
                {FileType.SXC, CreateSpreadsheetHandler},
                {FileType.Excel2003XML, CreateSpreadsheetHandler},
                {FileType.CS, CreateCodeHandler},
                {FileType.VB, CreateCodeHandler},
                {FileType.ASM, CreateCodeHandler},
                {FileType.AS, CreateCodeHandler},
                {FileType.AS3, CreateCodeHandler},
                {FileType.BAT, CreateCodeHandler},
                {FileType.C, CreateCodeHandler},
                {FileType.CC, CreateCodeHandler},
                {FileType.CMAKE, CreateCodeHandler},
                {FileType.CPP, CreateCodeHandler},
                {FileType.CSS, CreateCodeHandler},
                {FileType.CXX, CreateCodeHandler},
                {FileType.DIFF, CreateCodeHandler},
                {FileType.ERB, CreateCodeHandler},
                {FileType.GROOVY, CreateCodeHandler},
                {FileType.H, CreateCodeHandler},
                {FileType.HAML, CreateCodeHandler},
                {FileType.HH, CreateCodeHandler},
                {FileType.JAVA, CreateCodeHandler},
                {FileType.JS, CreateCodeHandler},
                {FileType.JSON, CreateCodeHandler},
                {FileType.LESS, CreateCodeHandler},
                {FileType.M, CreateCodeHandler},
                {FileType.MAKE, CreateCodeHandler},
                {FileType.ML, CreateCodeHandler},
                {FileType.MM, CreateCodeHandler},
                {FileType.PHP, CreateCodeHandler},
                {FileType.PL, CreateCodeHandler},
                {FileType.PROPERTIES, CreateCodeHandler},
                {FileType.PY, CreateCodeHandler},
                {FileType.RB, CreateCodeHandler},
                {FileType.RST, CreateCodeHandler},
                {FileType.SASS, CreateCodeHandler},
                {FileType.SCALA, CreateCodeHandler},
                {FileType.SCM, CreateCodeHandler},
                {FileType.SCRIPT, CreateCodeHandler},
                {FileType.SH, CreateCodeHandler},
                {FileType.SML, CreateCodeHandler},
                {FileType.SQL, CreateCodeHandler},
                {FileType.VIM, CreateCodeHandler},
                {FileType.YAML, CreateCodeHandler},
                {FileType.PSD1, CreateCodeHandler},
                {FileType.PS1, CreateCodeHandler},
                {FileType.PSM1, CreateCodeHandler},
                {FileType.PPT, CreatePresentationHandler},
                {FileType.PPS, CreatePresentationHandler},
                {FileType.PPTX, CreatePresentationHandler},
                {FileType.PPSX, CreatePresentationHandler},
                {FileType.ODP, CreatePresentationHandler},
                {FileType.FODP, CreatePresentationHandler},
                {FileType.OTP, CreatePresentationHandler},
                {FileType.POT, CreatePresentationHandler},
                {FileType.POTX, CreatePresentationHandler},
                {FileType.POTM, CreatePresentationHandler},
                {FileType.PPTM, CreatePresentationHandler},
                {FileType.PPSM, CreatePresentationHandler},
                {FileType.PCL, CreatePdfHandler},
                {FileType.PDF, CreatePdfHandler},
                {FileType.EPUB, CreatePdfHandler},
                {FileType.TEX, CreatePdfHandler},
                {FileType.XPS, CreatePdfHandler},
                {FileType.OXPS, CreatePdfHandler},
                {FileType.CGM, CreatePdfHandler},
                {FileType.PS, CreatePdfHandler},
                {FileType.EPS, CreatePdfHandler},
                {FileType.JPEG, CreateImageHandler},
                {FileType.JPG, CreateImageHandler},
                {FileType.JFIF, CreateImageHandler},
                {FileType.PNG, CreateImageHandler},
                {FileType.APNG, CreateApngHandler},
                {FileType.GIF, CreateGifHandler},
                {FileType.BMP, CreateImageHandler},
                {FileType.TGA, CreateImageHandler},
                {FileType.ICO, CreateImageHandler},
                {FileType.JP2, CreateImageHandler},
                {FileType.FODG, CreateImageHandler},
                {FileType.ODG, CreateImageHandler},
                {FileType.OTG, CreateImageHandler},
                {FileType.J2C, CreateImageHandler},
                {FileType.J2K, CreateImageHandler},
                {FileType.JPC, CreateImageHandler},
                {FileType.JLS, CreateImageHandler},
                {FileType.JPX, CreateImageHandler},
                {FileType.JPF, CreateImageHandler},
                {FileType.JPM, CreateImageHandler},
                {FileType.DIB, CreateImageHandler},
                {FileType.DNG, CreateImageHandler},
                {FileType.CDR, CreateCorelHandler},
                {FileType.CMX, CreateCorelHandler},
                {FileType.MSG, CreateEmailHandler},
                {FileType.EML, CreateEmailHandler},
                {FileType.EMLX, CreateEmailHandler},
                {FileType.VSD, CreateDiagramHandler},
                {FileType.VSDX, CreateDiagramHandler},
                {FileType.VSS, CreateDiagramHandler},
                {FileType.VST, CreateDiagramHandler},
                {FileType.VSX, CreateDiagramHandler},
                {FileType.VTX, CreateDiagramHandler},
                {FileType.VDW, CreateDiagramHandler},
                {FileType.VDX, CreateDiagramHandler},
                {FileType.VSSX, CreateDiagramHandler},
                {FileType.VSTX, CreateDiagramHandler},
                {FileType.VSDM, CreateDiagramHandler},
                {FileType.VSSM, CreateDiagramHandler},
                {FileType.VSTM, CreateDiagramHandler},
                {FileType.MPT, CreateProjectHandler},
                {FileType.MPP, CreateProjectHandler},
                {FileType.MPX, CreateProjectHandler},
                {FileType.DXF, CreateCadHandler},
                {FileType.DWG, CreateCadHandler},
                {FileType.DWT, CreateCadHandler},
                {FileType.DGN, CreateCadHandler},
                {FileType.FBX, CreateModelHandler},
                {FileType.DWF, CreateCadHandler},
                {FileType.DWFX, CreateCadHandler},
                {FileType.STL, CreateCadHandler},
                {FileType.IFC, CreateCadHandler},
                {FileType.OBJ, CreateCadHandler},
                {FileType.PLT, CreateCadHandler},
                {FileType.HPG, CreateCadHandler},
                {FileType.CF2, CreateCadHandler},
                {FileType.IGS, CreateCadHandler},
                {FileType.ONE, CreateNoteHandler},
                {FileType.ZIP, CreateArchiveHandler},
                {FileType.GZIP, CreateArchiveHandler},
                {FileType.GZ, CreateArchiveHandler},
                {FileType.TGZ, CreateArchiveHandler},
                {FileType.RAR, CreateArchiveHandler},
                {FileType.BZ2, CreateArchiveHandler},
                {FileType.TAR, CreateArchiveHandler},
                {FileType.TXZ, CreateArchiveHandler},
                {FileType.TARGZ, CreateArchiveHandler},
                {FileType.TARXZ, CreateArchiveHandler},
                {FileType.XZ, CreateArchiveHandler},
                {FileType.CPIO, CreateArchiveHandler},
                {FileType.SevenZip, CreateArchiveHandler},
                {FileType.Iso, CreateArchiveHandler},
                {FileType.Zstandard, CreateArchiveHandler},
                {FileType.Tzst, CreateArchiveHandler},
                {FileType.TarZst, CreateArchiveHandler},
                {FileType.MBOX, CreateMboxHandler},
                {FileType.NSF, CreateLotusNotesHandler},
                {FileType.PST, CreateOutlookHandler},
                {FileType.OST, CreateOutlookHandler},
                {FileType.VCF, CreateVCardHandler},
                {FileType.WMF, CreateMetafileHandler},
                {FileType.WMZ, CreateMetafileHandler},
                {FileType.EMF, CreateMetafileHandler},
                {FileType.EMZ, CreateMetafileHandler},
                {FileType.AI, CreateAiHandler},
                {FileType.PSD, CreatePsdHandler},
                {FileType.PSB, CreatePsdHandler},
                {FileType.TIFF, CreateTiffHandler},
                {FileType.TIF, CreateTiffHandler},
                {FileType.DJVU, CreateDjvuHandler},
                {FileType.DCM, CreateDicomHandler},
                {FileType.WEBP, CreateWebpHandler},
                {FileType.SVG, CreateSvgHandler},
                {FileType.SVGZ, CreateSvgHandler}
            };

    /// <summary>
    /// Serves every spreadsheet-like type in the table, including CSV and the OpenDocument formats.
    /// </summary>
    private static IPageRenderJob CreateSpreadsheetHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // RenderToSinglePage true builds WorksheetHtmlHandler and false builds PagedHtmlRenderer.
        // The cast on one branch gives both arms of the conditional the common type
        // IPageRenderJob, and the other two-way methods use the same pattern.
        return options.RenderToSinglePage
            ? new WorksheetHtmlHandler(viewer, options)
            : (IPageRenderJob)new PagedHtmlRenderer(viewer, options);
    }

    /// <summary>
    /// Used for both TXT and LOG; the options are passed through untouched.
    /// </summary>
    private static IPageRenderJob CreateTextHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ResourceRenderer(viewer, options);
    }

    /// <summary>
    /// Only XML maps here, so plain text and XML get different job classes.
    /// </summary>
    private static IPageRenderJob CreateXmlHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new StreamSegmentWriter(viewer, options);
    }

    /// <summary>
    /// Shared by the word-processing, e-book and Markdown types in the table. The flag is read on
    /// each call, so changing RenderResponsive between calls changes which class the next call
    /// returns.
    /// </summary>
    private static IPageRenderJob CreateWordsHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // RenderResponsive true builds SvgResourceRenderer; false builds HtmlPageViewer.
        return options.RenderResponsive
            ? new SvgResourceRenderer(viewer, options)
            : (IPageRenderJob)new HtmlPageViewer(viewer, options);
    }

    /// <summary>
    /// Uses the same RenderResponsive flag as the word types, but picks a different pair of classes
    /// for the HTML, CHM and MHT family.
    /// </summary>
    private static IPageRenderJob CreateHtmlHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // RenderResponsive true builds SvgPageWriter; false builds DocumentPageWriter.
        return options.RenderResponsive
            ? new SvgPageWriter(viewer, options)
            : (IPageRenderJob)new DocumentPageWriter(viewer, options);
    }

    /// <summary>
    /// Receives every source-code and script type in the table, so each of them gets the same job
    /// class whatever its language.
    /// </summary>
    private static IPageRenderJob CreateCodeHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ViewerPageRenderer(viewer, options);
    }

    /// <summary>
    /// PresentationOptions may be null. The &amp;&amp; short-circuits, so a null value falls
    /// through to SlidesHtmlRenderer instead of throwing.
    /// </summary>
    private static IPageRenderJob CreatePresentationHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // HtmlPageRenderer3 is chosen only when PresentationOptions is set and its
        // RenderToPureHtml is true.
        return options.PresentationOptions != null && options.PresentationOptions.RenderToPureHtml
            ? new HtmlPageRenderer3(viewer, options)
            : (IPageRenderJob)new SlidesHtmlRenderer(viewer, options);
    }

    /// <summary>
    /// Covers PDF and the other fixed-layout and print formats in the table, such as XPS,
    /// PostScript, EPUB and TEX.
    /// </summary>
    private static IPageRenderJob CreatePdfHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PdfHtmlConverter(viewer, options);
    }

    /// <summary>
    /// Needs options.EmailOptions to be non-null, because it is dereferenced with no check and a
    /// null value throws NullReferenceException.
    /// </summary>
    private static IPageRenderJob CreateEmailHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // PageSize.Unspecified selects HtmlExportCallback, and any other page size selects
        // EmailRenderer.
        return options.EmailOptions.PageSize == PageSize.Unspecified
            ? new HtmlExportCallback(viewer, options)
            : (IPageRenderJob)new EmailRenderer(viewer, options);
    }

    /// <summary>
    /// Receives every diagram type in the table.
    /// </summary>
    private static IPageRenderJob CreateDiagramHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgDiagramWriter(viewer, options);
    }

    /// <summary>
    /// Receives the MPT, MPP and MPX types.
    /// </summary>
    private static IPageRenderJob CreateProjectHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ProjectRenderer(viewer, options);
    }

    /// <summary>
    /// Receives the drawing and CAD types in the table, including STL, OBJ and IFC, but not FBX.
    /// </summary>
    private static IPageRenderJob CreateCadHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgCadRenderer(viewer, options);
    }

    /// <summary>
    /// Only FBX maps here.
    /// </summary>
    private static IPageRenderJob CreateModelHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ModelRenderer(viewer, options);
    }

    /// <summary>
    /// Only ONE maps here.
    /// </summary>
    private static IPageRenderJob CreateNoteHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new OneNoteRenderer(viewer, options);
    }

    /// <summary>
    /// Receives every archive and compressed-container type in the table, from ZIP to TarZst.
    /// </summary>
    private static IPageRenderJob CreateArchiveHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new HtmlExportWriter(viewer, options);
    }

    /// <summary>
    /// Receives PST and OST.
    /// </summary>
    private static IPageRenderJob CreateOutlookHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new StreamContentWriter(viewer, options);
    }

    /// <summary>
    /// Only MBOX maps here.
    /// </summary>
    private static IPageRenderJob CreateMboxHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PresentationStreamWriter(viewer, options);
    }

    /// <summary>
    /// Only NSF maps here. It is written as an expression body but behaves like the block-bodied
    /// methods around it.
    /// </summary>
    private static IPageRenderJob CreateLotusNotesHandler(IDocumentViewer viewer, HtmlViewOptions options) => new DocumentStreamWriter(viewer, options);

    /// <summary>
    /// Only VCF maps here.
    /// </summary>
    private static IPageRenderJob CreateVCardHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new ContentStreamWriter(viewer, options);
    }

    /// <summary>
    /// Serves most raster image types; APNG, GIF, TIFF, PSD, WEBP and a few others have their own
    /// methods.
    /// </summary>
    private static IPageRenderJob CreateImageHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // Assumes the viewer is an ImageViewHandler: for any other viewer the as-cast gives null
        // and the GetDocument call throws NullReferenceException. If the returned document does
        // not implement SelneNo.IMultipageImage, multipageImage is null and the single-image
        // branch is taken.
        SelneNo.IMultipageImage multipageImage = (viewer as ImageViewHandler).GetDocument() as SelneNo.IMultipageImage;
        // The page count decides the class. A document with 3 pages gives 3 > 1 and builds
        // ImagePageRenderer2. One page, or a document that is not multipage, builds
        // ImageRenderer2.
        return multipageImage != null && multipageImage.Pages.Length > 1
            ? (IPageRenderJob)new ImagePageRenderer2(viewer, options)
            : new ImageRenderer2(viewer, options);
    }

    /// <summary>
    /// Only APNG maps here, kept apart from PNG.
    /// </summary>
    private static IPageRenderJob CreateApngHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new AnimatedImageRenderer(viewer, options);
    }

    /// <summary>
    /// Only GIF maps here.
    /// </summary>
    private static IPageRenderJob CreateGifHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new GifRenderer(viewer, options);
    }

    /// <summary>
    /// Receives CDR and CMX.
    /// </summary>
    private static IPageRenderJob CreateCorelHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new CorelRenderer(viewer, options);
    }

    /// <summary>
    /// Receives PSD and PSB.
    /// </summary>
    private static IPageRenderJob CreatePsdHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PngViewerHandler(viewer, options);
    }

    /// <summary>
    /// Only AI maps here.
    /// </summary>
    private static IPageRenderJob CreateAiHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PngPageRenderer2(viewer, options);
    }

    /// <summary>
    /// Receives TIFF and TIF.
    /// </summary>
    private static IPageRenderJob CreateTiffHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new TiffPageRenderer(viewer, options);
    }

    /// <summary>
    /// Only DJVU maps here.
    /// </summary>
    private static IPageRenderJob CreateDjvuHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new PngPageRenderer4(viewer, options);
    }

    /// <summary>
    /// Only DCM maps here.
    /// </summary>
    private static IPageRenderJob CreateDicomHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new DicomPngPage(viewer, options);
    }

    /// <summary>
    /// Only WEBP maps here.
    /// </summary>
    private static IPageRenderJob CreateWebpHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new WebPPageRenderer(viewer, options);
    }

    /// <summary>
    /// Receives SVG and SVGZ.
    /// </summary>
    private static IPageRenderJob CreateSvgHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgResourceExporter(viewer, options);
    }

    /// <summary>
    /// Receives WMF, WMZ, EMF and EMZ.
    /// </summary>
    private static IPageRenderJob CreateMetafileHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        return new SvgDocumentExporter(viewer, options);
    }

    /// <summary>
    /// Returns a new job for a mapped type; a type missing from the table gets
    /// DefaultHandlers.Unsupported rather than a KeyNotFoundException.
    /// </summary>
    public static IPageRenderJob GetHandler(IDocumentViewer viewer, HtmlViewOptions options)
    {
        // viewer.FileType() is called twice, once for ContainsKey and once for the indexer, so the
        // method relies on it returning the same value both times. The chosen factory receives the
        // original viewer and options unchanged.
        return Factories.ContainsKey(viewer.FileType()) ? Factories[viewer.FileType()](viewer, options) : DefaultHandlers.Unsupported;
    }
}
