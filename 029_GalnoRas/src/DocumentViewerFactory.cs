/*
 * Chooses an HTML page renderer for a loaded document by looking up its file type in a static
 * table that maps each supported type to a small factory method. CreateViewFor is the only public
 * entry point: it reads the type from the document, runs the matching factory with the document
 * and options, and falls back to the shared NullPageHandler instance when the type has no entry.
 * Most factories build one fixed renderer class, while a few choose between two classes based on
 * an option flag or on the document's page count. The table is built once, when the class is first
 * used, and this class only reads it afterwards.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;
using SelneNo;

/// <summary>
/// Holds no per-call state: each factory below constructs a new renderer on every call, and only
/// the fallback in CreateViewFor hands back a shared instance.
/// </summary>
internal static class DocumentViewerFactory
{
    /// <summary>
    /// Keys are FileType values and values are method-group delegates that take the document and
    /// its options. The collection initializer calls Add for each pair, so a repeated key would
    /// throw during static initialization and surface as a TypeInitializationException the first
    /// time the class is touched. Adding a type therefore means adding one unique line here, plus a
    /// new factory only if it needs different behaviour. Groups share one factory; for example,
    /// twelve entries point to CreateWordsView. A few entries break from their neighbours: APNG and
    /// GIF do not use CreateImageView, and FBX sits among the CreateCadView entries but maps to
    /// CreateModelView.
    /// </summary>
    private static readonly Dictionary<FileType, Func<IViewerDocument, HtmlViewOptions, IPageRenderer>> ViewFactories = new Dictionary<FileType, Func<IViewerDocument, HtmlViewOptions, IPageRenderer>>() {
    { FileType.DOC, CreateWordsView },
    { FileType.DOCM, CreateWordsView },
    { FileType.DOCX, CreateWordsView },
    { FileType.DOT, CreateWordsView },
    { FileType.DOTM, CreateWordsView },
    { FileType.DOTX, CreateWordsView },
    { FileType.RTF, CreateWordsView },
    { FileType.ODT, CreateWordsView },
    { FileType.OTT, CreateWordsView },
    { FileType.MOBI, CreateWordsView },
    { FileType.AZW3, CreateWordsView },
    { FileType.MD, CreateWordsView },
    { FileType.CHM, CreateWebView },
    { FileType.HTM, CreateWebView },
    { FileType.HTML, CreateWebView },
    { FileType.MHT, CreateWebView },
    { FileType.MHTML, CreateWebView },
    { FileType.TXT, CreateTextView },
    { FileType.LOG, CreateTextView },
    { FileType.XML, CreateXmlView },
    { FileType.XLT, CreateSpreadsheetView },
    { FileType.XLTX, CreateSpreadsheetView },
    { FileType.XLTM, CreateSpreadsheetView },
    { FileType.XLAM, CreateSpreadsheetView },
    { FileType.XLS, CreateSpreadsheetView },
    { FileType.XLSX, CreateSpreadsheetView },
    { FileType.XLSM, CreateSpreadsheetView },
    { FileType.XLSB, CreateSpreadsheetView },
    { FileType.CSV, CreateSpreadsheetView },
    { FileType.GARVIRA, CreateSpreadsheetView },
    { FileType.ODS, CreateSpreadsheetView },
    { FileType.FODS, CreateSpreadsheetView },
    { FileType.OTS, CreateSpreadsheetView },
    { FileType.SXC, CreateSpreadsheetView },
    { FileType.Excel2003XML, CreateSpreadsheetView },
    { FileType.NUMBERS, CreateSpreadsheetView },
    { FileType.CS, CreateCodeView },
    { FileType.VB, CreateCodeView },
    { FileType.ASM, CreateCodeView },
    { FileType.AS, CreateCodeView },
    { FileType.AS3, CreateCodeView },
    { FileType.BAT, CreateCodeView },
    { FileType.C, CreateCodeView },
    { FileType.CC, CreateCodeView },
    { FileType.CMAKE, CreateCodeView },
    { FileType.CPP, CreateCodeView },
    { FileType.CSS, CreateCodeView },
    { FileType.CXX, CreateCodeView },
    { FileType.DIFF, CreateCodeView },
    { FileType.ERB, CreateCodeView },
    { FileType.GROOVY, CreateCodeView },
    { FileType.H, CreateCodeView },
    { FileType.HAML, CreateCodeView },
    { FileType.HH, CreateCodeView },
    { FileType.JAVA, CreateCodeView },
    { FileType.JS, CreateCodeView },
    { FileType.JSON, CreateCodeView },
    { FileType.LESS, CreateCodeView },
    { FileType.M, CreateCodeView },
    { FileType.MAKE, CreateCodeView },
    { FileType.ML, CreateCodeView },
    { FileType.MM, CreateCodeView },
    { FileType.PHP, CreateCodeView },
    { FileType.PL, CreateCodeView },
    { FileType.PROPERTIES, CreateCodeView },
    { FileType.PY, CreateCodeView },
    { FileType.RB, CreateCodeView },
    { FileType.RST, CreateCodeView },
    { FileType.SASS, CreateCodeView },
    { FileType.SCALA, CreateCodeView },
    { FileType.SCM, CreateCodeView },
    { FileType.SCRIPT, CreateCodeView },
    { FileType.SH, CreateCodeView },
    { FileType.SML, CreateCodeView },
    { FileType.SQL, CreateCodeView },
    { FileType.VIM, CreateCodeView },
    { FileType.YAML, CreateCodeView },
    { FileType.PS1, CreateCodeView },
    { FileType.PSM1, CreateCodeView },
    { FileType.PSD1, CreateCodeView },
    { FileType.PPT, CreatePresentationView },
    { FileType.PPS, CreatePresentationView },
    { FileType.PPTX, CreatePresentationView },
    { FileType.PPSX, CreatePresentationView },
    { FileType.ODP, CreatePresentationView },
    { FileType.FODP, CreatePresentationView },
    { FileType.OTP, CreatePresentationView },
    { FileType.POT, CreatePresentationView },
    { FileType.POTX, CreatePresentationView },
    { FileType.POTM, CreatePresentationView },
    { FileType.PPTM, CreatePresentationView },
    { FileType.PPSM, CreatePresentationView },
    { FileType.PDF, CreatePdfView },
    { FileType.EPUB, CreatePdfView },
    { FileType.TEX, CreatePdfView },
    { FileType.PCL, CreatePdfView },
    { FileType.XPS, CreatePdfView },
    { FileType.OXPS, CreatePdfView },
    { FileType.CGM, CreatePdfView },
    { FileType.PS, CreatePdfView },
    { FileType.EPS, CreatePdfView },
    { FileType.OFD, CreatePdfView },
    { FileType.JPEG, CreateImageView },
    { FileType.JFIF, CreateImageView },
    { FileType.JPG, CreateImageView },
    { FileType.PNG, CreateImageView },
    { FileType.APNG, CreateApngView },
    { FileType.GIF, CreateGifView },
    { FileType.BMP, CreateImageView },
    { FileType.TGA, CreateImageView },
    { FileType.ICO, CreateImageView },
    { FileType.JP2, CreateImageView },
    { FileType.FODG, CreateImageView },
    { FileType.ODG, CreateImageView },
    { FileType.OTG, CreateImageView },
    { FileType.J2C, CreateImageView },
    { FileType.J2K, CreateImageView },
    { FileType.JPC, CreateImageView },
    { FileType.JLS, CreateImageView },
    { FileType.JPX, CreateImageView },
    { FileType.JPF, CreateImageView },
    { FileType.JPM, CreateImageView },
    { FileType.DIB, CreateImageView },
    { FileType.DNG, CreateImageView },
    { FileType.CDR, CreateCorelView },
    { FileType.CMX, CreateCorelView },
    { FileType.MSG, CreateEmailView },
    { FileType.EML, CreateEmailView },
    { FileType.EMLX, CreateEmailView },
    { FileType.VSD, CreateDiagramView },
    { FileType.VSDX, CreateDiagramView },
    { FileType.VSS, CreateDiagramView },
    { FileType.VST, CreateDiagramView },
    { FileType.VSX, CreateDiagramView },
    { FileType.VTX, CreateDiagramView },
    { FileType.VDW, CreateDiagramView },
    { FileType.VDX, CreateDiagramView },
    { FileType.VSSX, CreateDiagramView },
    { FileType.VSTX, CreateDiagramView },
    { FileType.VSDM, CreateDiagramView },
    { FileType.VSSM, CreateDiagramView },
    { FileType.VSTM, CreateDiagramView },
    { FileType.MPT, CreateProjectView },
    { FileType.MPP, CreateProjectView },
    { FileType.MPX, CreateProjectView },
    { FileType.DXF, CreateCadView },
    { FileType.DWG, CreateCadView },
    { FileType.DWT, CreateCadView },
    { FileType.DGN, CreateCadView },
    { FileType.FBX, CreateModelView },
    { FileType.DWF, CreateCadView },
    { FileType.DWFX, CreateCadView },
    { FileType.STL, CreateCadView },
    { FileType.IFC, CreateCadView },
    { FileType.OBJ, CreateCadView },
    { FileType.PLT, CreateCadView },
    { FileType.HPG, CreateCadView },
    { FileType.CF2, CreateCadView },
    { FileType.IGS, CreateCadView },
    { FileType.ONE, CreateNoteView },
    { FileType.SevenZip, CreateArchiveView },
    { FileType.ZIP, CreateArchiveView },
    { FileType.TAR, CreateArchiveView },
    { FileType.BZ2, CreateArchiveView },
    { FileType.RAR, CreateArchiveView },
    { FileType.GZ, CreateArchiveView },
    { FileType.GZIP, CreateArchiveView },
    { FileType.TGZ, CreateArchiveView },
    { FileType.TXZ, CreateArchiveView },
    { FileType.TARGZ, CreateArchiveView },
    { FileType.TARXZ, CreateArchiveView },
    { FileType.XZ, CreateArchiveView },
    { FileType.CPIO, CreateArchiveView },
    { FileType.Zstandard, CreateArchiveView },
    { FileType.Tzst, CreateArchiveView },
    { FileType.TarZst, CreateArchiveView },
    { FileType.Iso, CreateArchiveView },
    { FileType.Lha, CreateArchiveView },
    { FileType.Cab, CreateArchiveView },
    { FileType.MBOX, CreateMboxView },
    { FileType.NSF, CreateLotusNotesView },
    { FileType.PST, CreateOutlookDataView },
    { FileType.OST, CreateOutlookDataView },
    { FileType.VCF, CreateVCardView },
    { FileType.WMF, CreateMetafileView },
    { FileType.WMZ, CreateMetafileView },
    { FileType.EMF, CreateMetafileView },
    { FileType.EMZ, CreateMetafileView },
    { FileType.AI, CreateAiView },
    { FileType.PSD, CreatePsdView },
    { FileType.PSB, CreatePsdView },
    { FileType.TIFF, CreateTiffView },
    { FileType.TIF, CreateTiffView },
    { FileType.DJVU, CreateDjvuView },
    { FileType.DCM, CreateDicomView },
    { FileType.WEBP, CreateWebpView },
    { FileType.SVG, CreateSvgView },
    { FileType.SVGZ, CreateSvgView }
  };
    private static IPageRenderer CreateSpreadsheetView(IViewerDocument a, HtmlViewOptions x)
    {
        // RenderToSinglePage false gives SpreadsheetHtmlRenderer and true gives
        // WorkbookHtmlExporter. The casts to IPageRenderer give both branches of the conditional
        // operator one common type. Every type in the CreateSpreadsheetView group follows this
        // switch.
        return !x.RenderToSinglePage ? (IPageRenderer)new SpreadsheetHtmlRenderer(a, x) : (IPageRenderer)new WorkbookHtmlExporter(a, x);
    }

    private static IPageRenderer CreateTextView(IViewerDocument a, HtmlViewOptions x)
    {
        // Used by TXT and LOG, and consults no option.
        return new ResponsiveRenderer(a, x);
    }

    private static IPageRenderer CreateXmlView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only the XML entry maps here, so XML does not share the code-view renderer.
        return new StreamContentWriter(a, x);
    }

    private static IPageRenderer CreateWordsView(IViewerDocument a, HtmlViewOptions x)
    {
        // RenderResponsive false selects PageImageExporter and true selects SvgPageSaver. Every
        // type in this group follows the same switch, so a DOCX and an RTF with the same options
        // get the same renderer class.
        return !x.RenderResponsive ? (IPageRenderer)new PageImageExporter(a, x) : (IPageRenderer)new SvgPageSaver(a, x);
    }

    private static IPageRenderer CreateWebView(IViewerDocument a, HtmlViewOptions x)
    {
        // Same switch on RenderResponsive as CreateWordsView, with false giving PageImageExporter2
        // and true giving ResourceSavingHandler, for the CHM, HTM, HTML, MHT and MHTML entries.
        return !x.RenderResponsive ? (IPageRenderer)new PageImageExporter2(a, x) : (IPageRenderer)new ResourceSavingHandler(a, x);
    }

    private static IPageRenderer CreateCodeView(IViewerDocument a, HtmlViewOptions x)
    {
        // Every entry in the CreateCodeView group, from CS through PSD1, gets this one renderer
        // regardless of options.
        return new PageWriter2(a, x);
    }

    private static IPageRenderer CreatePresentationView(IViewerDocument a, HtmlViewOptions x)
    {
        // The null test runs first, and && short-circuits, so a missing PresentationOptions
        // selects SlideHtmlRenderer without reading RenderToPureHtml. PageHtmlWriter is chosen
        // only when the options exist and RenderToPureHtml is true.
        return x.PresentationOptions != null && x.PresentationOptions.RenderToPureHtml ? (IPageRenderer)new PageHtmlWriter(a, x) : (IPageRenderer)new SlideHtmlRenderer(a, x);
    }

    private static IPageRenderer CreatePdfView(IViewerDocument a, HtmlViewOptions x)
    {
        // Ten types share this renderer: PDF, EPUB, TEX, PCL, XPS, OXPS, CGM, PS, EPS and OFD.
        return new PdfPageRenderer(a, x);
    }

    private static IPageRenderer CreateEmailView(IViewerDocument a, HtmlViewOptions x)
    {
        // Any PageSize other than Unspecified selects PageRangeSaver, and Unspecified selects
        // HtmlViewRenderer. The factory is shared by MSG, EML and EMLX.
        return x.EmailOptions.PageSize != PageSize.Unspecified ? (IPageRenderer)new PageRangeSaver(a, x) : (IPageRenderer)new HtmlViewRenderer(a, x);
    }

    private static IPageRenderer CreateDiagramView(IViewerDocument a, HtmlViewOptions x)
    {
        // All thirteen entries in the CreateDiagramView group, VSD through VSTM, get this
        // renderer.
        return new SvgImageSaver(a, x);
    }

    private static IPageRenderer CreateProjectView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by MPT, MPP and MPX.
        return new HtmlSavingHandler(a, x);
    }

    private static IPageRenderer CreateCadView(IViewerDocument a, HtmlViewOptions x)
    {
        // Thirteen types reach this factory, from DXF through IGS; FBX, listed among them, goes to
        // CreateModelView instead.
        return new SvgRenderer(a, x);
    }

    private static IPageRenderer CreateModelView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only the FBX entry maps here.
        return new ModelView(a, x);
    }

    private static IPageRenderer CreateNoteView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only the ONE entry maps here.
        return new NoteHtmlSavingCallbacks(a, x);
    }

    private static IPageRenderer CreateArchiveView(IViewerDocument a, HtmlViewOptions x)
    {
        // All nineteen entries in the CreateArchiveView group, from SevenZip through Cab, share
        // this renderer.
        return new CssResourceExporter(a, x);
    }

    private static IPageRenderer CreateOutlookDataView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by PST and OST.
        return new PstContentWriter(a, x);
    }

    private static IPageRenderer CreateMboxView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only MBOX maps here, separate from the single-message email factory.
        return new PageWriterAdapter(a, x);
    }

    private static IPageRenderer CreateLotusNotesView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only NSF maps here.
        return new RenderedPageWriter(a, x);
    }

    private static IPageRenderer CreateVCardView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only VCF maps here.
        return new PageStreamExporter(a, x);
    }

    private static IPageRenderer CreateImageView(IViewerDocument a, HtmlViewOptions x)
    {
        // The as-conversion requires every type mapped to this factory to arrive as an
        // ImageDocumentHandler. The type pattern then binds the payload as IMultipageImage, and
        // MultiPageImageView is chosen only when it has more than one page. For example, a 3-page
        // payload gives MultiPageImageView, while a 1-page or 0-page payload, or one that does not
        // implement IMultipageImage, gives ImagePageWriter4.
        return (a as ImageDocumentHandler).Payload() is IMultipageImage multipageImage && multipageImage.Pages.Length > 1 ? (IPageRenderer)new MultiPageImageView(a, x) : (IPageRenderer)new ImagePageWriter4(a, x);
    }

    private static IPageRenderer CreateApngView(IViewerDocument a, HtmlViewOptions x)
    {
        // APNG has its own factory, so it skips the page-count test in CreateImageView and always
        // gets this renderer.
        return new CachedImageExporter(a, x);
    }

    private static IPageRenderer CreateGifView(IViewerDocument a, HtmlViewOptions x)
    {
        // GIF, like APNG, bypasses CreateImageView and always gets this renderer.
        return new GifRenderer(a, x);
    }

    private static IPageRenderer CreateCorelView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by CDR and CMX.
        return new PngPageRenderer5(a, x);
    }

    private static IPageRenderer CreatePsdView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by PSD and PSB.
        return new PngPageConverter(a, x);
    }

    private static IPageRenderer CreateAiView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only AI maps here.
        return new PngPageRenderer11(a, x);
    }

    private static IPageRenderer CreateTiffView(IViewerDocument a, HtmlViewOptions x)
    {
        // TIFF and TIF come here with no page-count test, unlike the CreateImageView types.
        return new PngPageRenderer8(a, x);
    }

    private static IPageRenderer CreateDjvuView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only DJVU maps here.
        return new PngPageRenderer2(a, x);
    }

    private static IPageRenderer CreateDicomView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only DCM maps here.
        return new PngPageFactory(a, x);
    }

    private static IPageRenderer CreateWebpView(IViewerDocument a, HtmlViewOptions x)
    {
        // Only WEBP maps here.
        return new PngPageRenderer12(a, x);
    }

    private static IPageRenderer CreateSvgView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by SVG and SVGZ.
        return new SvgResourceHandler(a, x);
    }

    private static IPageRenderer CreateMetafileView(IViewerDocument a, HtmlViewOptions x)
    {
        // Shared by WMF, WMZ, EMF and EMZ.
        return new SvgPageExporter(a, x);
    }

    public static IPageRenderer CreateViewFor(IViewerDocument a, HtmlViewOptions x)
    {
        // GetFileType is called once for the ContainsKey check and again for the indexer, so it
        // must return the same value both times. The found delegate is invoked right away, and the
        // caller receives the renderer it builds. A type with no entry returns
        // NullPageHandler.Instance rather than throwing, so every input type yields some renderer
        // object.
        return DocumentViewerFactory.ViewFactories.ContainsKey(a.GetFileType()) ? DocumentViewerFactory.ViewFactories[a.GetFileType()](a, x) : NullPageHandler.Instance;
    }
}
