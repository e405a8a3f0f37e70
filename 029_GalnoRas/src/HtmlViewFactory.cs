/*
 * Picks and builds the HTML renderer for a source document from its file type. A static table maps
 * each FileType value to one of the private factory methods below. CreateView, the only public
 * entry, asks the document for its type, looks it up and calls the matching factory with the same
 * document and options. Some factories then choose between two renderer classes at call time, from
 * a responsive flag, a presentation setting or the image's page count, so the table fixes only the
 * family and not the final class. Any type missing from the table gets a shared unsupported result
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// Creates the HTML renderer that matches the file type of a source document.
/// </summary>
static class HtmlViewFactory
{
    /// <summary>
    /// Routing table from file type to factory, built once when the class is first used and only
    /// read afterwards, in CreateView. Lookup is by exact enum value, so related types such as JPG
    /// and JPEG, or TIF and TIFF, each need their own entry. The collection initializer calls Add
    /// for every pair, so listing a FileType twice throws ArgumentException while the static field
    /// is set up; the first use of the class then fails with TypeInitializationException. The
    /// groups are not strict: APNG and GIF sit among the images but go to their own factories, and
    /// FBX sits among the CAD types but goes to the 3D model factory.
    /// </summary>
    static readonly Dictionary<FileType, Func<SourceDocument, HtmlViewOptions, ViewRenderer>> Renderers = new()
    {
        { FileType.DOCX, CreateWordRenderer },
        { FileType.DOCM, CreateWordRenderer },
        { FileType.DOC, CreateWordRenderer },
        { FileType.RTF, CreateWordRenderer },
        { FileType.DOT, CreateWordRenderer },
        { FileType.DOTM, CreateWordRenderer },
        { FileType.DOTX, CreateWordRenderer },
        { FileType.ODT, CreateWordRenderer },
        { FileType.OTT, CreateWordRenderer },
        { FileType.MOBI, CreateWordRenderer },
        { FileType.AZW3, CreateWordRenderer },
        { FileType.MD, CreateWordRenderer },
        { FileType.CHM, CreateWebRenderer },
        { FileType.HTM, CreateWebRenderer },
        { FileType.HTML, CreateWebRenderer },
        { FileType.MHT, CreateWebRenderer },
        { FileType.MHTML, CreateWebRenderer },
        { FileType.TXT, CreateTextRenderer },
        { FileType.LOG, CreateTextRenderer },
        { FileType.XML, CreateXmlRenderer },
        { FileType.XLT, CreateSpreadsheetRenderer },
        { FileType.XLTX, CreateSpreadsheetRenderer },
        { FileType.XLTM, CreateSpreadsheetRenderer },
        { FileType.XLAM, CreateSpreadsheetRenderer },
        { FileType.XLS, CreateSpreadsheetRenderer },
        { FileType.XLSX, CreateSpreadsheetRenderer },
        { FileType.XLSM, CreateSpreadsheetRenderer },
        { FileType.XLSB, CreateSpreadsheetRenderer },
        { FileType.CSV, CreateSpreadsheetRenderer },
        { FileType.GARVIRA, CreateSpreadsheetRenderer },
        { FileType.ODS, CreateSpreadsheetRenderer },
        { FileType.FODS, CreateSpreadsheetRenderer },
        { FileType.OTS, CreateSpreadsheetRenderer },
        { FileType.SXC, CreateSpreadsheetRenderer },
        { FileType.NUMBERS, CreateSpreadsheetRenderer },
        { FileType.Excel2003XML, CreateSpreadsheetRenderer },
        { FileType.CS, CreateCodeRenderer },
        { FileType.VB, CreateCodeRenderer },
        { FileType.ASM, CreateCodeRenderer },
        { FileType.AS, CreateCodeRenderer },
        { FileType.AS3, CreateCodeRenderer },
        { FileType.BAT, CreateCodeRenderer },
        { FileType.C, CreateCodeRenderer },
        { FileType.CC, CreateCodeRenderer },
        { FileType.CMAKE, CreateCodeRenderer },
        { FileType.CPP, CreateCodeRenderer },
        { FileType.CSS, CreateCodeRenderer },
        { FileType.CXX, CreateCodeRenderer },
        { FileType.DIFF, CreateCodeRenderer },
        { FileType.ERB, CreateCodeRenderer },
        { FileType.GROOVY, CreateCodeRenderer },
        { FileType.H, CreateCodeRenderer },
        { FileType.HAML, CreateCodeRenderer },
        { FileType.HH, CreateCodeRenderer },
        { FileType.JAVA, CreateCodeRenderer },
        { FileType.JS, CreateCodeRenderer },
        { FileType.JSON, CreateCodeRenderer },
        { FileType.LESS, CreateCodeRenderer },
        { FileType.M, CreateCodeRenderer },
        { FileType.MAKE, CreateCodeRenderer },
        { FileType.ML, CreateCodeRenderer },
        { FileType.MM, CreateCodeRenderer },
        { FileType.PHP, CreateCodeRenderer },
        { FileType.PL, CreateCodeRenderer },
        { FileType.PROPERTIES, CreateCodeRenderer },
        { FileType.PY, CreateCodeRenderer },
        { FileType.RB, CreateCodeRenderer },
        { FileType.RST, CreateCodeRenderer },
        { FileType.SASS, CreateCodeRenderer },
        { FileType.SCALA, CreateCodeRenderer },
        { FileType.SCM, CreateCodeRenderer },
        { FileType.SCRIPT, CreateCodeRenderer },
        { FileType.SH, CreateCodeRenderer },
        { FileType.SML, CreateCodeRenderer },
        { FileType.SQL, CreateCodeRenderer },
        { FileType.VIM, CreateCodeRenderer },
        { FileType.YAML, CreateCodeRenderer },
        { FileType.PS1, CreateCodeRenderer },
        { FileType.PSM1, CreateCodeRenderer },
        { FileType.PSD1, CreateCodeRenderer },
        { FileType.PPT, CreatePresentationRenderer },
        { FileType.PPS, CreatePresentationRenderer },
        { FileType.PPTX, CreatePresentationRenderer },
        { FileType.PPSX, CreatePresentationRenderer },
        { FileType.ODP, CreatePresentationRenderer },
        { FileType.FODP, CreatePresentationRenderer },
        { FileType.OTP, CreatePresentationRenderer },
        { FileType.POT, CreatePresentationRenderer },
        { FileType.POTX, CreatePresentationRenderer },
        { FileType.POTM, CreatePresentationRenderer },
        { FileType.PPTM, CreatePresentationRenderer },
        { FileType.PPSM, CreatePresentationRenderer },
        { FileType.PDF, CreatePdfRenderer },
        { FileType.EPUB, CreatePdfRenderer },
        { FileType.TEX, CreatePdfRenderer },
        { FileType.PCL, CreatePdfRenderer },
        { FileType.XPS, CreatePdfRenderer },
        { FileType.OXPS, CreatePdfRenderer },
        { FileType.CGM, CreatePdfRenderer },
        { FileType.PS, CreatePdfRenderer },
        { FileType.EPS, CreatePdfRenderer },
        { FileType.OFD, CreatePdfRenderer },
        { FileType.JPEG, CreateImageRenderer },
        { FileType.JFIF, CreateImageRenderer },
        { FileType.JPG, CreateImageRenderer },
        { FileType.APNG, CreateApngRenderer },
        { FileType.PNG, CreateImageRenderer },
        { FileType.GIF, CreateGifRenderer },
        { FileType.BMP, CreateImageRenderer },
        { FileType.TGA, CreateImageRenderer },
        { FileType.ICO, CreateImageRenderer },
        { FileType.JP2, CreateImageRenderer },
        { FileType.FODG, CreateImageRenderer },
        { FileType.ODG, CreateImageRenderer },
        { FileType.OTG, CreateImageRenderer },
        { FileType.J2C, CreateImageRenderer },
        { FileType.J2K, CreateImageRenderer },
        { FileType.JPC, CreateImageRenderer },
        { FileType.JLS, CreateImageRenderer },
        { FileType.JPX, CreateImageRenderer },
        { FileType.JPF, CreateImageRenderer },
        { FileType.JPM, CreateImageRenderer },
        { FileType.DIB, CreateImageRenderer },
        { FileType.CDR, CreateVectorRenderer },
        { FileType.CMX, CreateVectorRenderer },
        { FileType.DNG, CreateImageRenderer },
        { FileType.MSG, CreateMailRenderer },
        { FileType.EML, CreateMailRenderer },
        { FileType.EMLX, CreateMailRenderer },
        { FileType.VSD, CreateVisioRenderer },
        { FileType.VSDX, CreateVisioRenderer },
        { FileType.VSS, CreateVisioRenderer },
        { FileType.VST, CreateVisioRenderer },
        { FileType.VSX, CreateVisioRenderer },
        { FileType.VTX, CreateVisioRenderer },
        { FileType.VDW, CreateVisioRenderer },
        { FileType.VDX, CreateVisioRenderer },
        { FileType.VSSX, CreateVisioRenderer },
        { FileType.VSTX, CreateVisioRenderer },
        { FileType.VSDM, CreateVisioRenderer },
        { FileType.VSSM, CreateVisioRenderer },
        { FileType.VSTM, CreateVisioRenderer },
        { FileType.MPT, CreateProjectRenderer },
        { FileType.MPP, CreateProjectRenderer },
        { FileType.MPX, CreateProjectRenderer },
        { FileType.DXF, CreateCadRenderer },
        { FileType.DWG, CreateCadRenderer },
        { FileType.OBJ, CreateCadRenderer },
        { FileType.PLT, CreateCadRenderer },
        { FileType.HPG, CreateCadRenderer },
        { FileType.DWT, CreateCadRenderer },
        { FileType.DGN, CreateCadRenderer },
        { FileType.FBX, CreateModel3DRenderer },
        { FileType.DWF, CreateCadRenderer },
        { FileType.DWFX, CreateCadRenderer },
        { FileType.STL, CreateCadRenderer },
        { FileType.IFC, CreateCadRenderer },
        { FileType.CF2, CreateCadRenderer },
        { FileType.IGS, CreateCadRenderer },
        { FileType.ONE, CreateOneNoteRenderer },
        { FileType.SevenZip, CreateArchiveRenderer },
        { FileType.ZIP, CreateArchiveRenderer },
        { FileType.TAR, CreateArchiveRenderer },
        { FileType.BZ2, CreateArchiveRenderer },
        { FileType.RAR, CreateArchiveRenderer },
        { FileType.TGZ, CreateArchiveRenderer },
        { FileType.TXZ, CreateArchiveRenderer },
        { FileType.TARGZ, CreateArchiveRenderer },
        { FileType.TARXZ, CreateArchiveRenderer },
        { FileType.XZ, CreateArchiveRenderer },
        { FileType.CPIO, CreateArchiveRenderer },
        { FileType.Zstandard, CreateArchiveRenderer },
        { FileType.Tzst, CreateArchiveRenderer },
        { FileType.TarZst, CreateArchiveRenderer },
        { FileType.Iso, CreateArchiveRenderer },
        { FileType.Lha, CreateArchiveRenderer },
        { FileType.Cab, CreateArchiveRenderer },
        { FileType.GZ, CreateArchiveRenderer },
        { FileType.GZIP, CreateArchiveRenderer },
        { FileType.MBOX, CreateMboxRenderer },
        { FileType.NSF, CreateNotesRenderer },
        { FileType.PST, CreateOutlookDataRenderer },
        { FileType.OST, CreateOutlookDataRenderer },
        { FileType.VCF, CreateContactRenderer },
        { FileType.WMF, CreateMetafileRenderer },
        { FileType.WMZ, CreateMetafileRenderer },
        { FileType.EMF, CreateMetafileRenderer },
        { FileType.EMZ, CreateMetafileRenderer },
        { FileType.AI, CreateIllustratorRenderer },
        { FileType.PSD, CreatePhotoshopRenderer },
        { FileType.PSB, CreatePhotoshopRenderer },
        { FileType.TIFF, CreateTiffRenderer },
        { FileType.TIF, CreateTiffRenderer },
        { FileType.DJVU, CreateDjvuRenderer },
        { FileType.DCM, CreateDicomRenderer },
        { FileType.WEBP, CreateWebpRenderer },
        { FileType.SVG, CreateSvgRenderer },
        { FileType.SVGZ, CreateSvgRenderer }
    };

    /// <summary>
    /// Chooses between the fixed-layout and the responsive spreadsheet renderer for every
    /// spreadsheet-like type in the table.
    /// </summary>
    static ViewRenderer CreateSpreadsheetRenderer(SourceDocument source, HtmlViewOptions options)
    {
        // Covers every spreadsheet-like type in the table, including CSV, GARVIRA, NUMBERS and
        // Excel2003XML. A change here affects all of them.
        ViewRenderer result;
        // Unlike the word and web factories, which read the RenderResponsive property, this one
        // asks the options through ShouldRenderResponsive(). Whatever that method decides applies
        // only to spreadsheets. If it returns false the plain SpreadsheetHtmlRenderer is built;
        // otherwise the responsive one is.
        if (!options.ShouldRenderResponsive())
        {
            result = new SpreadsheetHtmlRenderer(source, options);
        }
        else
        {
            result = new ResponsiveSpreadsheetRenderer(source, options);
        }
        return result;
    }

    /// <summary>
    /// Serves the word-processing group, which in the table also includes RTF, ODT, the MOBI and
    /// AZW3 e-book types and MD.
    /// </summary>
    static ViewRenderer CreateWordRenderer(SourceDocument source, HtmlViewOptions options)
    {
        ViewRenderer result;
        // Reads the flag on each call, so the same options object always yields the same class.
        // For example, RenderResponsive set to true gives ResponsiveWordRenderer for DOCX, DOC and
        // every other type routed here.
        if (!options.RenderResponsive)
        {
            result = new WordHtmlRenderer(source, options);
        }
        else
        {
            result = new ResponsiveWordRenderer(source, options);
        }
        return result;
    }

    /// <summary>
    /// Serves CHM as well as the HTM, HTML, MHT and MHTML types, using the same responsive switch
    /// as the word factory.
    /// </summary>
    static ViewRenderer CreateWebRenderer(SourceDocument source, HtmlViewOptions options)
    {
        ViewRenderer result;
        if (!options.RenderResponsive)
        {
            result = new WebHtmlRenderer(source, options);
        }
        else
        {
            result = new ResponsiveWebRenderer(source, options);
        }
        return result;
    }

    /// <summary>
    /// Every source-code and script type in the table comes here, and no option changes the class.
    /// Any per-language handling is left to CodeHighlightRenderer, which gets the same source and
    /// options.
    /// </summary>
    static ViewRenderer CreateCodeRenderer(SourceDocument source, HtmlViewOptions options) => new CodeHighlightRenderer(source, options);

    /// <summary>
    /// Only TXT and LOG reach this plain text renderer. JSON, YAML and similar types go to the code
    /// renderer instead.
    /// </summary>
    static ViewRenderer CreateTextRenderer(SourceDocument source, HtmlViewOptions options) => new TextRenderer(source, options);

    /// <summary>
    /// Only the XML type maps here. Excel2003XML is routed to the spreadsheet factory.
    /// </summary>
    static ViewRenderer CreateXmlRenderer(SourceDocument source, HtmlViewOptions options) => new XmlRenderer(source, options);

    /// <summary>
    /// Chooses between pure HTML and image-based output for every presentation type.
    /// </summary>
    static ViewRenderer CreatePresentationRenderer(SourceDocument source, HtmlViewOptions options)
    {
        // A null PresentationOptions counts as not asking for pure HTML, so the image-based
        // renderer is the default. The null test comes first so that RenderToPureHtml is never
        // read from a null reference.
        if (options.PresentationOptions != null && options.PresentationOptions.RenderToPureHtml)
        {
            return new PurePresentationHtmlRenderer(source, options);
        }
        return new PresentationImageRenderer(source, options);
    }

    /// <summary>
    /// PDF shares this renderer with EPUB, TEX, PCL, XPS, OXPS, CGM, PS, EPS and OFD. The renderer
    /// class is the same whatever the options say.
    /// </summary>
    static ViewRenderer CreatePdfRenderer(SourceDocument source, HtmlViewOptions options)
    {
        return new PdfRenderer(source, options);
    }

    /// <summary>
    /// Handles MSG, EML and EMLX. MBOX files are routed to the separate MboxRenderer.
    /// </summary>
    static ViewRenderer CreateMailRenderer(SourceDocument source, HtmlViewOptions options) => new MailRenderer(source, options);

    static ViewRenderer CreateVisioRenderer(SourceDocument source, HtmlViewOptions options) => new VisioRenderer(source, options);

    static ViewRenderer CreateProjectRenderer(SourceDocument source, HtmlViewOptions options) => new ProjectRenderer(source, options);

    /// <summary>
    /// Handles all CAD drawing types in the table except FBX, which is sent to Model3DRenderer.
    /// </summary>
    static ViewRenderer CreateCadRenderer(SourceDocument source, HtmlViewOptions options) => new CadRenderer(source, options);

    static ViewRenderer CreateModel3DRenderer(SourceDocument source, HtmlViewOptions options) => new Model3DRenderer(source, options);

    static ViewRenderer CreateOneNoteRenderer(SourceDocument source, HtmlViewOptions options) => new OneNoteRenderer(source, options);

    /// <summary>
    /// Every archive and compressed format in the table, from ZIP and RAR to ISO and CAB, is
    /// handled by this one class.
    /// </summary>
    static ViewRenderer CreateArchiveRenderer(SourceDocument source, HtmlViewOptions options) => new ArchiveRenderer(source, options);

    /// <summary>
    /// Both PST and OST are rendered by ContentWriter.
    /// </summary>
    static ViewRenderer CreateOutlookDataRenderer(SourceDocument source, HtmlViewOptions options) => new ContentWriter(source, options);

    static ViewRenderer CreateNotesRenderer(SourceDocument source, HtmlViewOptions options) => new NotesRenderer(source, options);

    static ViewRenderer CreateMboxRenderer(SourceDocument source, HtmlViewOptions options) => new MboxRenderer(source, options);

    static ViewRenderer CreateContactRenderer(SourceDocument source, HtmlViewOptions options) => new ContactRenderer(source, options);

    static ViewRenderer CreateApngRenderer(SourceDocument source, HtmlViewOptions options) => new ApngRenderer(source, options);

    static ViewRenderer CreateGifRenderer(SourceDocument source, HtmlViewOptions options) => new GifRenderer(source, options);

    /// <summary>
    /// Used for the raster types and for the ODG, OTG and FODG drawing types. A multi-page image
    /// gets the multi-page renderer, and anything else gets the single-image one.
    /// </summary>
    static ViewRenderer CreateImageRenderer(SourceDocument source, HtmlViewOptions options)
    {
        // The source must be a MultipageSource. If it is not, the as cast yields null and calling
        // GetImage throws NullReferenceException. If the returned image does not implement
        // SelneNo.IMultipageImage, the second cast gives null and the single-image path is taken.
        var image = (source as MultipageSource).GetImage() as SelneNo.IMultipageImage;
        // Needs strictly more than one page. For example, an image with 3 pages gets
        // MultipageImageRenderer, while images with 1 page, or with 0 pages, fall through to
        // ImageRenderer.
        if (image != null && image.Pages.Length > 1)
        {
            return new MultipageImageRenderer(source, options);
        }
        return new ImageRenderer(source, options);
    }

    /// <summary>
    /// Only CDR and CMX are routed to the vector renderer.
    /// </summary>
    static ViewRenderer CreateVectorRenderer(SourceDocument source, HtmlViewOptions options) => new VectorRenderer(source, options);

    static ViewRenderer CreatePhotoshopRenderer(SourceDocument source, HtmlViewOptions options) => new PhotoshopRenderer(source, options);

    static ViewRenderer CreateIllustratorRenderer(SourceDocument source, HtmlViewOptions options) => new IllustratorRenderer(source, options);

    /// <summary>
    /// Both TIF and TIFF come here, not to the generic image factory, so they skip its page-count
    /// check.
    /// </summary>
    static ViewRenderer CreateTiffRenderer(SourceDocument source, HtmlViewOptions options) => new TiffRenderer(source, options);

    static ViewRenderer CreateDjvuRenderer(SourceDocument source, HtmlViewOptions options) => new DjvuRenderer(source, options);

    static ViewRenderer CreateDicomRenderer(SourceDocument source, HtmlViewOptions options) => new DicomRenderer(source, options);

    static ViewRenderer CreateWebpRenderer(SourceDocument source, HtmlViewOptions options) => new WebpRenderer(source, options);

    static ViewRenderer CreateSvgRenderer(SourceDocument source, HtmlViewOptions options) => new SvgRenderer(source, options);

    /// <summary>
    /// Handles WMF, EMF and their compressed forms WMZ and EMZ.
    /// </summary>
    static ViewRenderer CreateMetafileRenderer(SourceDocument source, HtmlViewOptions options) => new MetafileRenderer(source, options);

    /// <summary>
    /// Single public entry point. It returns a new renderer for supported types and the shared
    /// unsupported result for the rest, so callers get a ViewRenderer back in both cases.
    /// </summary>
    public static ViewRenderer CreateView(SourceDocument source, HtmlViewOptions options)
    {
        ViewRenderer result;
        // GetFileType is called once for the check and again for the lookup, which assumes the
        // document reports the same type both times. The check is needed because the indexer would
        // throw KeyNotFoundException for a missing key.
        if (Renderers.ContainsKey(source.GetFileType()))
        {
            // The factory receives the caller's source and options unchanged. Every option-based
            // choice between renderer classes is made inside the factory, not here.
            result = Renderers[source.GetFileType()](source, options);
        }
        else
        {
            // Unmapped types get this shared static instance instead of an exception or null.
            // Callers can therefore tell an unsupported type apart by the result they get back.
            result = UnsupportedViewResult.Instance;
        }
        return result;
    }
}
