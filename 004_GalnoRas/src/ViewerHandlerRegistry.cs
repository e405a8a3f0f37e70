/*
 * Maps FileType values to factories that each build one IDocumentViewer, and hands out a new
 * viewer on request. GetHandler first passes the type and logger to
 * HandlerHub.FontSourceRegistry.aihv. It then looks the type up in the static Handlers table and
 * invokes the stored factory with the same logger. Many file types share one factory, so the table
 * groups formats by the viewer class they receive. A type with no entry ends in a
 * GalnoRasViewerException, never a null result.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.Exceptions;

/// <summary>
/// Holds no state besides the Handlers table, which nothing in this class changes after it is
/// built, so GetHandler needs no setup before it is called.
/// </summary>
internal static class ViewerHandlerRegistry
{
    /// <summary>
    /// Built once, when the class is first used. Each value is a method group converted to
    /// Func&lt;ILogger, IDocumentViewer&gt;, so the table stores a recipe rather than a viewer. The
    /// collection initializer calls Add for every entry, so listing one FileType twice would throw
    /// ArgumentException during type initialization, and every later use of the class would fail
    /// with TypeInitializationException. When adding a format, check that its key is not already
    /// present. Entry order has no effect on lookups.
    /// </summary>
    private static readonly Dictionary<FileType, Func<ILogger, IDocumentViewer>> Handlers = new Dictionary<FileType, Func<ILogger, IDocumentViewer>>
    {
        { FileType.DOC, CreateWordsHandler },
        { FileType.DOCM, CreateWordsHandler },
        { FileType.DOCX, CreateWordsHandler },
        { FileType.DOT, CreateWordsHandler },
        { FileType.DOTM, CreateWordsHandler },
        { FileType.DOTX, CreateWordsHandler },
        { FileType.RTF, CreateWordsHandler },
        { FileType.ODT, CreateWordsHandler },
        { FileType.OTT, CreateWordsHandler },
        { FileType.MOBI, CreateWordsHandler },
        { FileType.AZW3, CreateWordsHandler },
        { FileType.MD, CreateWordsHandler },
        { FileType.VB, CreateCodeHandler },
        { FileType.CS, CreateCodeHandler },
        { FileType.ASM, CreateCodeHandler },
        { FileType.AS, CreateCodeHandler },
        { FileType.AS3, CreateCodeHandler },
        { FileType.BAT, CreateCodeHandler },
        { FileType.C, CreateCodeHandler },
        { FileType.CC, CreateCodeHandler },
        { FileType.CMAKE, CreateCodeHandler },
        { FileType.CPP, CreateCodeHandler },
        { FileType.CSS, CreateCodeHandler },
        { FileType.CXX, CreateCodeHandler },
        { FileType.DIFF, CreateCodeHandler },
        { FileType.ERB, CreateCodeHandler },
        { FileType.GROOVY, CreateCodeHandler },
        { FileType.H, CreateCodeHandler },
        { FileType.HAML, CreateCodeHandler },
        { FileType.HH, CreateCodeHandler },
        { FileType.JAVA, CreateCodeHandler },
        { FileType.JS, CreateCodeHandler },
        { FileType.JSON, CreateCodeHandler },
        { FileType.LESS, CreateCodeHandler },
        { FileType.M, CreateCodeHandler },
        { FileType.MAKE, CreateCodeHandler },
        { FileType.ML, CreateCodeHandler },
        { FileType.MM, CreateCodeHandler },
        { FileType.PHP, CreateCodeHandler },
        { FileType.PL, CreateCodeHandler },
        { FileType.PROPERTIES, CreateCodeHandler },
        { FileType.PY, CreateCodeHandler },
        { FileType.RB, CreateCodeHandler },
        { FileType.RST, CreateCodeHandler },
        { FileType.SASS, CreateCodeHandler },
        { FileType.SCALA, CreateCodeHandler },
        { FileType.SCM, CreateCodeHandler },
        { FileType.SCRIPT, CreateCodeHandler },
        { FileType.SH, CreateCodeHandler },
        { FileType.SML, CreateCodeHandler },
        { FileType.SQL, CreateCodeHandler },
        { FileType.VIM, CreateCodeHandler },
        { FileType.YAML, CreateCodeHandler },
        { FileType.PS1, CreateCodeHandler },
        { FileType.PSM1, CreateCodeHandler },
        { FileType.PSD1, CreateCodeHandler },
        { FileType.CHM, CreateHtmlHandler },
        { FileType.HTM, CreateHtmlHandler },
        { FileType.HTML, CreateHtmlHandler },
        { FileType.MHT, CreateHtmlHandler },
        { FileType.MHTML, CreateHtmlHandler },
        { FileType.XLS, CreateSpreadsheetHandler },
        { FileType.XLSX, CreateSpreadsheetHandler },
        { FileType.XLSM, CreateSpreadsheetHandler },
        { FileType.XLSB, CreateSpreadsheetHandler },
        { FileType.CSV, CreateSpreadsheetHandler },
        { FileType.Excel2003XML, CreateSpreadsheetHandler },
        { FileType.ODS, CreateSpreadsheetHandler },
        { FileType.OTS, CreateSpreadsheetHandler },
        { FileType.XLTX, CreateSpreadsheetHandler },
        { FileType.XLTM, CreateSpreadsheetHandler },
        { FileType.XLT, CreateSpreadsheetHandler },
        { FileType.GARVIRA, CreateSpreadsheetHandler },
        { FileType.XLAM, CreateSpreadsheetHandler },
        { FileType.FODS, CreateSpreadsheetHandler },
        { FileType.SXC, CreateSpreadsheetHandler },
        { FileType.NUMBERS, CreateSpreadsheetHandler },
        { FileType.PPT, CreatePresentationHandler },
        { FileType.PPS, CreatePresentationHandler },
        { FileType.PPTX, CreatePresentationHandler },
        { FileType.PPSX, CreatePresentationHandler },
        { FileType.ODP, CreatePresentationHandler },
        { FileType.FODP, CreatePresentationHandler },
        { FileType.OTP, CreatePresentationHandler },
        { FileType.POT, CreatePresentationHandler },
        { FileType.POTX, CreatePresentationHandler },
        { FileType.POTM, CreatePresentationHandler },
        { FileType.PPTM, CreatePresentationHandler },
        { FileType.PPSM, CreatePresentationHandler },
        { FileType.PDF, CreatePdfHandler },
        { FileType.EPUB, CreatePdfHandler },
        { FileType.TEX, CreatePdfHandler },
        { FileType.PS, CreatePdfHandler },
        { FileType.EPS, CreatePdfHandler },
        { FileType.PCL, CreatePdfHandler },
        { FileType.XPS, CreatePdfHandler },
        { FileType.OXPS, CreatePdfHandler },
        { FileType.CGM, CreatePdfHandler },

        { FileType.VSD, CreateVisioHandler },
        { FileType.VSDX, CreateVisioHandler },
        { FileType.VSS, CreateVisioHandler },
        { FileType.VST, CreateVisioHandler },
        { FileType.VSX, CreateVisioHandler },
        { FileType.VTX, CreateVisioHandler },
        { FileType.VDW, CreateVisioHandler },
        { FileType.VDX, CreateVisioHandler },
        { FileType.VSSX, CreateVisioHandler },
        { FileType.VSTX, CreateVisioHandler },
        { FileType.VSDM, CreateVisioHandler },
        { FileType.VSSM, CreateVisioHandler },
        { FileType.VSTM, CreateVisioHandler },

        { FileType.MPT, CreateProjectHandler },
        { FileType.MPP, CreateProjectHandler },
        { FileType.MPX, CreateProjectHandler },

        { FileType.DXF, CreateCadHandler },
        { FileType.DWT, CreateCadHandler },
        { FileType.DWG, CreateCadHandler },
        { FileType.DGN, CreateCadHandler },
        { FileType.FBX, CreateCadHandler },
        { FileType.DWF, CreateCadHandler },
        { FileType.DWFX, CreateCadHandler },
        { FileType.STL, CreateCadHandler },
        { FileType.IFC, CreateCadHandler },
        { FileType.OBJ, CreateCadHandler },
        { FileType.PLT, CreateCadHandler },
        { FileType.CF2, CreateCadHandler },
        { FileType.HPG, CreateCadHandler },
        { FileType.IGS, CreateCadHandler },

        { FileType.ONE, CreateOneNoteHandler },

        { FileType.SevenZip, CreateArchiveHandler },
        { FileType.ZIP, CreateArchiveHandler },
        { FileType.TAR, CreateArchiveHandler },
        { FileType.BZ2, CreateArchiveHandler },
        { FileType.RAR, CreateArchiveHandler },
        { FileType.GZIP, CreateArchiveHandler },
        { FileType.GZ, CreateArchiveHandler },
        { FileType.TGZ, CreateArchiveHandler },
        { FileType.TXZ, CreateArchiveHandler },
        { FileType.TARGZ, CreateArchiveHandler },
        { FileType.TARXZ, CreateArchiveHandler },
        { FileType.XZ, CreateArchiveHandler },

        { FileType.CPIO, CreateArchiveHandler },
        { FileType.Zstandard, CreateArchiveHandler },
        { FileType.Tzst, CreateArchiveHandler },
        { FileType.TarZst, CreateArchiveHandler },
        { FileType.Iso, CreateArchiveHandler },

        { FileType.XML, CreateXmlHandler },

        { FileType.TXT, CreateTextHandler },
        { FileType.LOG, CreateTextHandler },

        { FileType.PST, CreateOutlookHandler },
        { FileType.OST, CreateOutlookHandler },
        { FileType.EML, CreateEmailHandler },
        { FileType.EMLX, CreateEmailHandler },
        { FileType.MSG, CreateEmailHandler },

        { FileType.VCF, CreateVCardHandler },

        { FileType.NSF, CreateLotusNotesHandler },
        { FileType.MBOX, CreateMboxHandler },

        { FileType.WMF, CreateImageHandler },
        { FileType.WMZ, CreateImageHandler },
        { FileType.EMF, CreateImageHandler },
        { FileType.EMZ, CreateImageHandler },

        { FileType.PSD, CreatePsdHandler },
        { FileType.PSB, CreatePsdHandler },
        { FileType.AI, CreateAiHandler },
        { FileType.ODG, CreateImageHandler },
        { FileType.FODG, CreateImageHandler },
        { FileType.JP2, CreateImageHandler },
        { FileType.J2C, CreateImageHandler },
        { FileType.J2K, CreateImageHandler },
        { FileType.JPC, CreateImageHandler },
        { FileType.JLS, CreateImageHandler },
        { FileType.JPX, CreateImageHandler },
        { FileType.JPF, CreateImageHandler },
        { FileType.JPM, CreateImageHandler },
        { FileType.OTG, CreateImageHandler },
        { FileType.CDR, CreateCorelHandler },
        { FileType.CMX, CreateCorelHandler },
        { FileType.DNG, CreateImageHandler },
        { FileType.APNG, CreateApngHandler },
        { FileType.PNG, CreateImageHandler },
        { FileType.JPG, CreateImageHandler },
        { FileType.JPEG, CreateImageHandler },
        { FileType.JFIF, CreateImageHandler },
        { FileType.ICO, CreateImageHandler },
        { FileType.GIF, CreateGifHandler },
        { FileType.DIB, CreateImageHandler },
        { FileType.BMP, CreateImageHandler },
        { FileType.TGA, CreateImageHandler },
        { FileType.TIFF, CreateTiffHandler },
        { FileType.TIF, CreateTiffHandler },
        { FileType.DJVU, CreateDjvuHandler },
        { FileType.DCM, CreateDicomHandler },
        { FileType.WEBP, CreateWebpHandler },
        { FileType.SVG, CreateSvgHandler },
        { FileType.SVGZ, CreateSvgHandler },
    };

    /// <summary>
    /// Spreadsheet-family keys such as XLSX, CSV, ODS and NUMBERS resolve here, so each of those
    /// types gets a new PrintRangeUtility. Like every factory below, it only passes the logger to a
    /// constructor. The viewer class a format receives is decided by which factory its table entry
    /// names, not by the factory's name.
    /// </summary>
    private static IDocumentViewer CreateSpreadsheetHandler(ILogger logger) { return new PrintRangeUtility(logger); }
    private static IDocumentViewer CreateVCardHandler(ILogger logger) { return new ViewerPageHandler(logger); }
    /// <summary>
    /// DOC-style keys, together with RTF, ODT, MOBI, AZW3 and MD, share this factory and each get a
    /// new WordDocumentLoader.
    /// </summary>
    private static IDocumentViewer CreateWordsHandler(ILogger logger) { return new WordDocumentLoader(logger); }
    /// <summary>
    /// HTM, HTML, MHT, MHTML and CHM get a WordsDocumentViewer, a different class from the
    /// WordDocumentLoader that the DOC-style keys receive.
    /// </summary>
    private static IDocumentViewer CreateHtmlHandler(ILogger logger) { return new WordsDocumentViewer(logger); }
    /// <summary>
    /// PDF shares this factory with EPUB, TEX, PS, EPS, PCL, XPS, OXPS and CGM.
    /// </summary>
    private static IDocumentViewer CreatePdfHandler(ILogger logger) { return new PdfViewHandler(logger); }
    private static IDocumentViewer CreatePresentationHandler(ILogger logger) { return new NotesPageRenderer(logger); }
    private static IDocumentViewer CreateVisioHandler(ILogger logger) { return new VisioPageLoader(logger); }
    private static IDocumentViewer CreateProjectHandler(ILogger logger) { return new ProjectPageProvider(logger); }
    private static IDocumentViewer CreateArchiveHandler(ILogger logger) { return new ArchiveProcessor(logger); }
    /// <summary>
    /// DWG, DXF, STL, IFC, OBJ, IGS and the other CAD-group keys all share this factory.
    /// </summary>
    private static IDocumentViewer CreateCadHandler(ILogger logger) { return new ViewerCadDocument(logger); }
    /// <summary>
    /// ONE is the only key mapped to this factory.
    /// </summary>
    private static IDocumentViewer CreateOneNoteHandler(ILogger logger) { return new ImageDocument(logger); }
    /// <summary>
    /// Used only for TXT and LOG. This is a different class from the ViewInfoBuilder used for
    /// source-code keys.
    /// </summary>
    private static IDocumentViewer CreateTextHandler(ILogger logger) { return new ViewInfoBuilder2(logger); }
    private static IDocumentViewer CreateXmlHandler(ILogger logger) { return new ArrayStreamWriter2(logger); }
    /// <summary>
    /// Source-code and config keys such as CS, PY, SQL, YAML and PS1 land here. XML has its own
    /// factory.
    /// </summary>
    private static IDocumentViewer CreateCodeHandler(ILogger logger) { return new ViewInfoBuilder(logger); }
    private static IDocumentViewer CreateEmailHandler(ILogger logger) { return new EmailDocumentConverter(logger); }
    private static IDocumentViewer CreateOutlookHandler(ILogger logger) { return new OutlookViewHandler(logger); }
    private static IDocumentViewer CreateLotusNotesHandler(ILogger logger) { return new MailViewHandler(logger); }
    private static IDocumentViewer CreateMboxHandler(ILogger logger) { return new MailViewer(logger); }
    /// <summary>
    /// Shared by many image keys, including WMF, EMF, PNG, JPG, BMP, ODG and the JPEG 2000 family.
    /// GIF, APNG, TIFF/TIF, PSD/PSB, AI, CDR/CMX, DJVU, DCM, WEBP and SVG/SVGZ are routed to their
    /// own factories instead and never reach ImageViewHandler. Moving a format between factories
    /// only requires changing its table entry.
    /// </summary>
    private static IDocumentViewer CreateImageHandler(ILogger logger) { return new ImageViewHandler(logger); }
    private static IDocumentViewer CreateGifHandler(ILogger logger) { return new GifHandler2(logger); }
    private static IDocumentViewer CreateApngHandler(ILogger logger) { return new ApngPageLoader(logger); }
    private static IDocumentViewer CreateCorelHandler(ILogger logger) { return new CorelImageViewer(logger); }
    private static IDocumentViewer CreatePsdHandler(ILogger logger) { return new ImageExporter2(logger); }
    private static IDocumentViewer CreateAiHandler(ILogger logger) { return new AiPageHandler(logger); }
    private static IDocumentViewer CreateTiffHandler(ILogger logger) { return new TiffPageSource(logger); }
    private static IDocumentViewer CreateDjvuHandler(ILogger logger) { return new DjvuPageProvider(logger); }
    private static IDocumentViewer CreateDicomHandler(ILogger logger) { return new ImageHolder(logger); }
    private static IDocumentViewer CreateWebpHandler(ILogger logger) { return new PageRenderer4(logger); }
    private static IDocumentViewer CreateSvgHandler(ILogger logger) { return new ImageContainer(logger); }

    /// <summary>
    /// Returns a fresh viewer for the given file type. For example, GetHandler(FileType.TIF,
    /// logger) finds the TIF entry, calls CreateTiffHandler and returns a new TiffPageSource built
    /// with that logger. A second call with TIF returns another new instance, because nothing is
    /// cached. The logger is passed along as given, with no null check here.
    /// </summary>
    public static IDocumentViewer GetHandler(FileType fileType, ILogger logger)
    {
        // Runs before the table lookup, with the same two arguments, so it is reached on every
        // call. That includes calls whose file type has no entry and is about to be rejected.
        HandlerHub.FontSourceRegistry.aihv(fileType, logger);
        // The ContainsKey test guards the indexer, which would otherwise throw
        // KeyNotFoundException for an unmapped type. The matching factory is invoked at once, so
        // an exception from a viewer constructor propagates to the caller unchanged.
        if (Handlers.ContainsKey(fileType)) return Handlers[fileType](logger);
        // Reached only when the FileType value has no entry in Handlers. The caller then gets a
        // GalnoRasViewerException carrying the message from ErrorMessages.FileTypeUnsupported().
        throw new GalnoRasViewerException(ErrorMessages.FileTypeUnsupported());
    }
}
