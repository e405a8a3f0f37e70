/*
 * Chooses and builds the handler for a document from its file type. A static table maps each
 * FileType value to a small creator method, and every creator builds one concrete
 * IFileStreamFactoryHolder from the document and the PdfViewOptions it is given. CreateViewer is
 * the only public entry: it reads the document's FileType(), looks it up in the table, and calls
 * the matching creator. A type with no entry gets NoOpStreamSink.Instance instead of an exception.
 * The table is built once when the class is first used and is only read after that, so calls can
 * come in any order.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// Support for a new FileType needs two edits here: a creator method that returns the new holder,
/// and an entry in Creators that points to it. If the entry is left out, CreateViewer returns
/// NoOpStreamSink.Instance without any error, so a missing mapping can go unnoticed. Creators can
/// serve any number of types: CreateDrawingImageExporter backs 44 entries, while
/// CreateContentWriter2 backs GIF alone.
/// </summary>
internal static class ViewFactory
{
    /// <summary>
    /// Keys are FileType values and values are method groups converted to delegates, one creator
    /// per type. The collection initializer calls Add for each pair, so listing a FileType twice
    /// throws ArgumentException during static initialization, and the first use of ViewFactory then
    /// fails with TypeInitializationException. Some nearby types do not share a creator. APNG goes
    /// to CreateImagePdfConverter and GIF to CreateContentWriter2, while JPEG, PNG, BMP and the
    /// WMF/EMF family go to CreateImageToPdfWriter. MBOX, NSF and VCF each have their own creator,
    /// and PST and OST share one. The field is private and readonly, and no code in this class
    /// writes to it after the initializer.
    /// </summary>
    private static readonly Dictionary<FileType, Func<IDocumentViewer, PdfViewOptions, IFileStreamFactoryHolder>> Creators = new Dictionary<FileType, Func<IDocumentViewer, PdfViewOptions, IFileStreamFactoryHolder>>
    {
        {
            FileType.DOC,
            CreatePdfPagesSaver
        },
        {
            FileType.DOCM,
            CreatePdfPagesSaver
        },
        {
            FileType.DOCX,
            CreatePdfPagesSaver
        },
        {
            FileType.DOT,
            CreatePdfPagesSaver
        },
        {
            FileType.DOTM,
            CreatePdfPagesSaver
        },
        {
            FileType.DOTX,
            CreatePdfPagesSaver
        },
        {
            FileType.RTF,
            CreatePdfPagesSaver
        },
        {
            FileType.ODT,
            CreatePdfPagesSaver
        },
        {
            FileType.OTT,
            CreatePdfPagesSaver
        },
        {
            FileType.MOBI,
            CreatePdfPagesSaver
        },
        {
            FileType.AZW3,
            CreatePdfPagesSaver
        },
        {
            FileType.MD,
            CreatePdfPagesSaver
        },
        {
            FileType.CHM,
            CreatePdfPageSaver
        },
        {
            FileType.HTM,
            CreatePdfPageSaver
        },
        {
            FileType.HTML,
            CreatePdfPageSaver
        },
        {
            FileType.MHT,
            CreatePdfPageSaver
        },
        {
            FileType.MHTML,
            CreatePdfPageSaver
        },
        {
            FileType.TXT,
            CreatePngRenderer
        },
        {
            FileType.LOG,
            CreatePngRenderer
        },
        {
            FileType.XML,
            CreateArrayWriter
        },
        {
            FileType.XLT,
            CreateSpreadsheetView
        },
        {
            FileType.XLTX,
            CreateSpreadsheetView
        },
        {
            FileType.XLTM,
            CreateSpreadsheetView
        },
        {
            FileType.XLAM,
            CreateSpreadsheetView
        },
        {
            FileType.XLS,
            CreateSpreadsheetView
        },
        {
            FileType.XLSX,
            CreateSpreadsheetView
        },
        {
            FileType.XLSM,
            CreateSpreadsheetView
        },
        {
            FileType.XLSB,
            CreateSpreadsheetView
        },
        {
            FileType.CSV,
            CreateSpreadsheetView
        },
        {
            FileType.GARVIRA,
            CreateSpreadsheetView
        },
        {
            FileType.ODS,
            CreateSpreadsheetView
        },
        {
            FileType.FODS,
            CreateSpreadsheetView
        },
        {
            FileType.OTS,
            CreateSpreadsheetView
        },
        {
            FileType.SXC,
            CreateSpreadsheetView
        },
        {
            FileType.Excel2003XML,
            CreateSpreadsheetView
        },
        {
            FileType.NUMBERS,
            CreateSpreadsheetView
        },
        {
            FileType.CS,
            CreateDrawingImageExporter
        },
        {
            FileType.VB,
            CreateDrawingImageExporter
        },
        {
            FileType.ASM,
            CreateDrawingImageExporter
        },
        {
            FileType.AS,
            CreateDrawingImageExporter
        },
        {
            FileType.AS3,
            CreateDrawingImageExporter
        },
        {
            FileType.BAT,
            CreateDrawingImageExporter
        },
        {
            FileType.C,
            CreateDrawingImageExporter
        },
        {
            FileType.CC,
            CreateDrawingImageExporter
        },
        {
            FileType.CMAKE,
            CreateDrawingImageExporter
        },
        {
            FileType.CPP,
            CreateDrawingImageExporter
        },
        {
            FileType.CSS,
            CreateDrawingImageExporter
        },
        {
            FileType.CXX,
            CreateDrawingImageExporter
        },
        {
            FileType.DIFF,
            CreateDrawingImageExporter
        },
        {
            FileType.ERB,
            CreateDrawingImageExporter
        },
        {
            FileType.GROOVY,
            CreateDrawingImageExporter
        },
        {
            FileType.H,
            CreateDrawingImageExporter
        },
        {
            FileType.HAML,
            CreateDrawingImageExporter
        },
        {
            FileType.HH,
            CreateDrawingImageExporter
        },
        {
            FileType.JAVA,
            CreateDrawingImageExporter
        },
        {
            FileType.JS,
            CreateDrawingImageExporter
        },
        {
            FileType.JSON,
            CreateDrawingImageExporter
        },
        {
            FileType.LESS,
            CreateDrawingImageExporter
        },
        {
            FileType.M,
            CreateDrawingImageExporter
        },
        {
            FileType.MAKE,
            CreateDrawingImageExporter
        },
        {
            FileType.ML,
            CreateDrawingImageExporter
        },
        {
            FileType.MM,
            CreateDrawingImageExporter
        },
        {
            FileType.PHP,
            CreateDrawingImageExporter
        },
        {
            FileType.PL,
            CreateDrawingImageExporter
        },
        {
            FileType.PROPERTIES,
            CreateDrawingImageExporter
        },
        {
            FileType.PY,
            CreateDrawingImageExporter
        },
        {
            FileType.RB,
            CreateDrawingImageExporter
        },
        {
            FileType.RST,
            CreateDrawingImageExporter
        },
        {
            FileType.SASS,
            CreateDrawingImageExporter
        },
        {
            FileType.SCALA,
            CreateDrawingImageExporter
        },
        {
            FileType.SCM,
            CreateDrawingImageExporter
        },
        {
            FileType.SCRIPT,
            CreateDrawingImageExporter
        },
        {
            FileType.SH,
            CreateDrawingImageExporter
        },
        {
            FileType.SML,
            CreateDrawingImageExporter
        },
        {
            FileType.SQL,
            CreateDrawingImageExporter
        },
        {
            FileType.VIM,
            CreateDrawingImageExporter
        },
        {
            FileType.YAML,
            CreateDrawingImageExporter
        },
        {
            FileType.PS1,
            CreateDrawingImageExporter
        },
        {
            FileType.PSM1,
            CreateDrawingImageExporter
        },
        {
            FileType.PSD1,
            CreateDrawingImageExporter
        },
        {
            FileType.PPT,
            CreatePdfExporter
        },
        {
            FileType.PPS,
            CreatePdfExporter
        },
        {
            FileType.PPTX,
            CreatePdfExporter
        },
        {
            FileType.PPSX,
            CreatePdfExporter
        },
        {
            FileType.ODP,
            CreatePdfExporter
        },
        {
            FileType.FODP,
            CreatePdfExporter
        },
        {
            FileType.OTP,
            CreatePdfExporter
        },
        {
            FileType.POT,
            CreatePdfExporter
        },
        {
            FileType.POTX,
            CreatePdfExporter
        },
        {
            FileType.POTM,
            CreatePdfExporter
        },
        {
            FileType.PPTM,
            CreatePdfExporter
        },
        {
            FileType.PPSM,
            CreatePdfExporter
        },
        {
            FileType.PDF,
            CreatePdfPageSaver2
        },
        {
            FileType.EPUB,
            CreatePdfPageSaver2
        },
        {
            FileType.TEX,
            CreatePdfPageSaver2
        },
        {
            FileType.PCL,
            CreatePdfPageSaver2
        },
        {
            FileType.XPS,
            CreatePdfPageSaver2
        },
        {
            FileType.OXPS,
            CreatePdfPageSaver2
        },
        {
            FileType.CGM,
            CreatePdfPageSaver2
        },
        {
            FileType.PS,
            CreatePdfPageSaver2
        },
        {
            FileType.EPS,
            CreatePdfPageSaver2
        },
        {
            FileType.JPEG,
            CreateImageToPdfWriter
        },
        {
            FileType.JFIF,
            CreateImageToPdfWriter
        },
        {
            FileType.JPG,
            CreateImageToPdfWriter
        },
        {
            FileType.APNG,
            CreateImagePdfConverter
        },
        {
            FileType.PNG,
            CreateImageToPdfWriter
        },
        {
            FileType.GIF,
            CreateContentWriter2
        },
        {
            FileType.BMP,
            CreateImageToPdfWriter
        },
        {
            FileType.TGA,
            CreateImageToPdfWriter
        },
        {
            FileType.ICO,
            CreateImageToPdfWriter
        },
        {
            FileType.JP2,
            CreateImageToPdfWriter
        },
        {
            FileType.FODG,
            CreateImageToPdfWriter
        },
        {
            FileType.ODG,
            CreateImageToPdfWriter
        },
        {
            FileType.OTG,
            CreateImageToPdfWriter
        },
        {
            FileType.DNG,
            CreateImageToPdfWriter
        },
        {
            FileType.J2C,
            CreateImageToPdfWriter
        },
        {
            FileType.J2K,
            CreateImageToPdfWriter
        },
        {
            FileType.JPC,
            CreateImageToPdfWriter
        },
        {
            FileType.JLS,
            CreateImageToPdfWriter
        },
        {
            FileType.JPX,
            CreateImageToPdfWriter
        },
        {
            FileType.JPF,
            CreateImageToPdfWriter
        },
        {
            FileType.JPM,
            CreateImageToPdfWriter
        },
        {
            FileType.DIB,
            CreateImageToPdfWriter
        },
        {
            FileType.MSG,
            CreateEmailView
        },
        {
            FileType.EML,
            CreateEmailView
        },
        {
            FileType.EMLX,
            CreateEmailView
        },
        {
            FileType.VSD,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSDX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSS,
            CreateDiagramPdfSaver
        },
        {
            FileType.VST,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VTX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VDW,
            CreateDiagramPdfSaver
        },
        {
            FileType.VDX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSSX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSTX,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSDM,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSSM,
            CreateDiagramPdfSaver
        },
        {
            FileType.VSTM,
            CreateDiagramPdfSaver
        },
        {
            FileType.MPT,
            CreatePdfExporter2
        },
        {
            FileType.MPP,
            CreatePdfExporter2
        },
        {
            FileType.MPX,
            CreatePdfExporter2
        },
        {
            FileType.DXF,
            CreateCadPdfRenderer
        },
        {
            FileType.DWG,
            CreateCadPdfRenderer
        },
        {
            FileType.DWT,
            CreateCadPdfRenderer
        },
        {
            FileType.DGN,
            CreateCadPdfRenderer
        },
        {
            FileType.FBX,
            CreateCadPdfRenderer
        },
        {
            FileType.DWF,
            CreateCadPdfRenderer
        },
        {
            FileType.DWFX,
            CreateCadPdfRenderer
        },
        {
            FileType.STL,
            CreateCadPdfRenderer
        },
        {
            FileType.IFC,
            CreateCadPdfRenderer
        },
        {
            FileType.OBJ,
            CreateCadPdfRenderer
        },
        {
            FileType.PLT,
            CreateCadPdfRenderer
        },
        {
            FileType.HPG,
            CreateCadPdfRenderer
        },
        {
            FileType.CF2,
            CreateCadPdfRenderer
        },
        {
            FileType.IGS,
            CreateCadPdfRenderer
        },
        {
            FileType.ONE,
            CreateNotePdfExporter
        },
        {
            FileType.SevenZip,
            CreateStreamProcessor
        },
        {
            FileType.ZIP,
            CreateStreamProcessor
        },
        {
            FileType.TAR,
            CreateStreamProcessor
        },
        {
            FileType.BZ2,
            CreateStreamProcessor
        },
        {
            FileType.RAR,
            CreateStreamProcessor
        },
        {
            FileType.GZ,
            CreateStreamProcessor
        },
        {
            FileType.GZIP,
            CreateStreamProcessor
        },
        {
            FileType.TGZ,
            CreateStreamProcessor
        },
        {
            FileType.TXZ,
            CreateStreamProcessor
        },
        {
            FileType.TARGZ,
            CreateStreamProcessor
        },
        {
            FileType.TARXZ,
            CreateStreamProcessor
        },
        {
            FileType.XZ,
            CreateStreamProcessor
        },
        {
            FileType.CPIO,
            CreateStreamProcessor
        },
        {
            FileType.Zstandard,
            CreateStreamProcessor
        },
        {
            FileType.Tzst,
            CreateStreamProcessor
        },
        {
            FileType.TarZst,
            CreateStreamProcessor
        },
        {
            FileType.Iso,
            CreateStreamProcessor
        },
        {
            FileType.PST,
            CreateIntArrayWriter
        },
        {
            FileType.OST,
            CreateIntArrayWriter
        },
        {
            FileType.MBOX,
            CreateArrayStreamWriter
        },
        {
            FileType.NSF,
            CreatePixelWriter
        },
        {
            FileType.VCF,
            CreatePixelStreamWriter
        },
        {
            FileType.WMF,
            CreateImageToPdfWriter
        },
        {
            FileType.WMZ,
            CreateImageToPdfWriter
        },
        {
            FileType.EMF,
            CreateImageToPdfWriter
        },
        {
            FileType.EMZ,
            CreateImageToPdfWriter
        },
        {
            FileType.AI,
            CreatePdfImageExporter
        },
        {
            FileType.PSD,
            CreatePsdView
        },
        {
            FileType.PSB,
            CreatePsdView
        },
        {
            FileType.TIFF,
            CreateTiffToPdfExporter
        },
        {
            FileType.TIF,
            CreateTiffToPdfExporter
        },
        {
            FileType.DJVU,
            CreateDjvuView
        },
        {
            FileType.DCM,
            CreatePdfImageExporter2
        },
        {
            FileType.WEBP,
            CreatePdfImageWriter
        },
        {
            FileType.SVG,
            CreateSvgView
        },
        {
            FileType.SVGZ,
            CreateSvgView
        },
        {
            FileType.CDR,
            CreatePdfImageSaver
        },
        {
            FileType.CMX,
            CreatePdfImageSaver
        }
    };

    /// <summary>
    /// Used by the 16 spreadsheet entries, from XLT through NUMBERS, including CSV, GARVIRA and
    /// Excel2003XML. Both arguments go to the SpreadsheetView constructor unchanged, and each call
    /// builds a new instance.
    /// </summary>
    private static IFileStreamFactoryHolder CreateSpreadsheetView(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        // The locals only hold the same references again; nothing is checked, so a null document
        // or null options reaches the constructor as it is. The other creators follow the same
        // pattern.
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The concrete type is returned through the IFileStreamFactoryHolder interface, which is
        // the single return type the Creators table allows.
        SpreadsheetView spreadsheetView = new SpreadsheetView(arg, options);
        return spreadsheetView;
    }

    /// <summary>
    /// Used by 12 entries: the DOC/DOT families, RTF, ODT, OTT, MOBI, AZW3 and MD. It builds a new
    /// PdfPagesSaver, which is a different class from PdfPageSaver and PdfPageSaver2 below.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfPagesSaver(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The document and options go in unchanged; this method makes no choice of its own based
        // on the file type.
        PdfPagesSaver pdfPagesSaver = new PdfPagesSaver(arg, options);
        return pdfPagesSaver;
    }

    /// <summary>
    /// Used by the 5 entries CHM, HTM, HTML, MHT and MHTML. It returns a new PdfPageSaver made from
    /// the given document and options.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfPageSaver(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Each call builds a new PdfPageSaver, so two CreateViewer calls for HTML files never
        // share a holder.
        PdfPageSaver pdfPageSaver = new PdfPageSaver(arg, options);
        return pdfPageSaver;
    }

    /// <summary>
    /// Used only by TXT and LOG. It returns a new PngRenderer built from the arguments it was
    /// given.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePngRenderer(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The options object is passed through as it is; no field of PdfViewOptions is read at
        // this level.
        PngRenderer pngRenderer = new PngRenderer(arg, options);
        return pngRenderer;
    }

    /// <summary>
    /// XML is the one entry that points here, so XML files get an ArrayWriter rather than the
    /// source-code exporter used for JSON and YAML.
    /// </summary>
    private static IFileStreamFactoryHolder CreateArrayWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The new ArrayWriter receives the same document instance that CreateViewer used to read
        // the file type.
        ArrayWriter arrayWriter = new ArrayWriter(arg, options);
        return arrayWriter;
    }

    /// <summary>
    /// Backs 44 entries, the largest group: source and script types such as CS, C, CPP, JAVA, JS,
    /// JSON, PY, SQL, YAML and the three PowerShell types. Each call returns a new
    /// DrawingImageExporter.
    /// </summary>
    private static IFileStreamFactoryHolder CreateDrawingImageExporter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // A change to DrawingImageExporter's constructor affects all 44 of those types at once.
        DrawingImageExporter drawingImageExporter = new DrawingImageExporter(arg, options);
        return drawingImageExporter;
    }

    /// <summary>
    /// Used by 12 presentation-family entries: PPT, PPS, PPTX, PPSX, ODP, FODP, OTP, POT, POTX,
    /// POTM, PPTM and PPSM. It builds a PdfExporter, which is a separate class from PdfExporter2.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfExporter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Arguments are forwarded in the same order the table delegate declares them: document
        // first, then options.
        PdfExporter pdfExporter = new PdfExporter(arg, options);
        return pdfExporter;
    }

    /// <summary>
    /// Used by 9 entries: PDF, EPUB, TEX, PCL, XPS, OXPS, CGM, PS and EPS. It builds the
    /// PdfPageSaver2 class.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfPageSaver2(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // A new instance is returned on each call; this factory keeps no cache.
        PdfPageSaver2 pdfPageSaver2 = new PdfPageSaver2(arg, options);
        return pdfPageSaver2;
    }

    /// <summary>
    /// Used by MSG, EML and EMLX. It returns a new EmailView built from the arguments. PST, OST,
    /// MBOX, NSF and VCF are not sent here; each of those has a separate mapping.
    /// </summary>
    private static IFileStreamFactoryHolder CreateEmailView(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The document reference passed in is the one CreateViewer received, not a copy made here.
        EmailView emailView = new EmailView(arg, options);
        return emailView;
    }

    /// <summary>
    /// Backs 13 entries, from VSD through VSTM, including VDW and VDX. Each call returns a new
    /// DiagramPdfSaver.
    /// </summary>
    private static IFileStreamFactoryHolder CreateDiagramPdfSaver(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The constructor gets the options unchanged, so options fixed by the caller are the ones
        // this holder sees.
        DiagramPdfSaver diagramPdfSaver = new DiagramPdfSaver(arg, options);
        return diagramPdfSaver;
    }

    /// <summary>
    /// Used by MPT, MPP and MPX. It builds PdfExporter2, which is a separate class from the
    /// PdfExporter used for presentations.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfExporter2(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Nothing is checked before construction; any validation has to happen inside the
        // PdfExporter2 constructor or later.
        PdfExporter2 pdfExporter2 = new PdfExporter2(arg, options);
        return pdfExporter2;
    }

    /// <summary>
    /// Backs 14 entries: DXF, DWG, DWT, DGN, FBX, DWF, DWFX, STL, IFC, OBJ, PLT, HPG, CF2 and IGS.
    /// Each call returns a new CadPdfRenderer.
    /// </summary>
    private static IFileStreamFactoryHolder CreateCadPdfRenderer(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The same two arguments are forwarded here as in every other creator; only the concrete
        // type differs.
        CadPdfRenderer cadPdfRenderer = new CadPdfRenderer(arg, options);
        return cadPdfRenderer;
    }

    /// <summary>
    /// ONE is the only FileType mapped here. It returns a new NotePdfExporter.
    /// </summary>
    private static IFileStreamFactoryHolder CreateNotePdfExporter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Like the other creators, it passes the caller's options object straight through without
        // changing it.
        NotePdfExporter notePdfExporter = new NotePdfExporter(arg, options);
        return notePdfExporter;
    }

    /// <summary>
    /// Backs the 17 archive-style entries, from SevenZip and ZIP through Zstandard, Tzst, TarZst
    /// and Iso. Each call builds a new StreamProcessor.
    /// </summary>
    private static IFileStreamFactoryHolder CreateStreamProcessor(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // One StreamProcessor type serves every one of these formats, so the creator itself makes
        // no choice between them.
        StreamProcessor streamProcessor = new StreamProcessor(arg, options);
        return streamProcessor;
    }

    /// <summary>
    /// Reached by PST and OST only. It returns a new IntArrayWriter built from the arguments.
    /// </summary>
    private static IFileStreamFactoryHolder CreateIntArrayWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The document and options go through unchanged, as in the other creators.
        IntArrayWriter intArrayWriter = new IntArrayWriter(arg, options);
        return intArrayWriter;
    }

    /// <summary>
    /// NSF is the only entry that maps here. It returns a new PixelWriter.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePixelWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Construction is the whole job; no further setup is done on the object before it is
        // returned.
        PixelWriter pixelWriter = new PixelWriter(arg, options);
        return pixelWriter;
    }

    /// <summary>
    /// MBOX is the only entry that maps here. It returns a new ArrayStreamWriter, which is a
    /// different class from the ArrayWriter used for XML.
    /// </summary>
    private static IFileStreamFactoryHolder CreateArrayStreamWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The instance is returned straight away, with the same two arguments forwarded.
        ArrayStreamWriter arrayStreamWriter = new ArrayStreamWriter(arg, options);
        return arrayStreamWriter;
    }

    /// <summary>
    /// VCF is the only entry that maps here. It returns a new PixelStreamWriter, which is a
    /// different class from the PixelWriter used for NSF.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePixelStreamWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Nothing here depends on the file type; the table has already chosen this creator.
        PixelStreamWriter pixelStreamWriter = new PixelStreamWriter(arg, options);
        return pixelStreamWriter;
    }

    /// <summary>
    /// Backs 24 entries: JPEG, JFIF, JPG, PNG, BMP, TGA, ICO, DNG, DIB, the JPEG 2000 family, the
    /// ODG family, and WMF, WMZ, EMF and EMZ. Each call returns a new ImageToPdfWriter.
    /// </summary>
    private static IFileStreamFactoryHolder CreateImageToPdfWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // A change to this constructor reaches every one of those 24 types at once.
        ImageToPdfWriter imageToPdfWriter = new ImageToPdfWriter(arg, options);
        return imageToPdfWriter;
    }

    /// <summary>
    /// GIF is the only entry that maps here. It returns a new ContentWriter2 instead of the
    /// ImageToPdfWriter used for the other common raster types.
    /// </summary>
    private static IFileStreamFactoryHolder CreateContentWriter2(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The arguments are forwarded unchanged.
        ContentWriter2 contentWriter2 = new ContentWriter2(arg, options);
        return contentWriter2;
    }

    /// <summary>
    /// APNG is the only entry that maps here; PNG itself goes to CreateImageToPdfWriter. It returns
    /// a new ImagePdfConverter.
    /// </summary>
    private static IFileStreamFactoryHolder CreateImagePdfConverter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The instance is returned as the interface type the table expects.
        ImagePdfConverter imagePdfConverter = new ImagePdfConverter(arg, options);
        return imagePdfConverter;
    }

    /// <summary>
    /// AI is the only entry that maps here. It returns a new PdfImageExporter, which is a separate
    /// class from the PdfImageExporter2 used for DCM.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfImageExporter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Each call builds a fresh object.
        PdfImageExporter pdfImageExporter = new PdfImageExporter(arg, options);
        return pdfImageExporter;
    }

    /// <summary>
    /// Used by PSD and PSB. It returns a new PsdView built from the arguments.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePsdView(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The options are passed on unchanged.
        PsdView psdView = new PsdView(arg, options);
        return psdView;
    }

    /// <summary>
    /// Used by TIFF and TIF, so both spellings of the type reach the same TiffToPdfExporter class.
    /// </summary>
    private static IFileStreamFactoryHolder CreateTiffToPdfExporter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // A new instance is built per call.
        TiffToPdfExporter tiffToPdfExporter = new TiffToPdfExporter(arg, options);
        return tiffToPdfExporter;
    }

    /// <summary>
    /// DJVU is the only entry that maps here. It returns a new DjvuView.
    /// </summary>
    private static IFileStreamFactoryHolder CreateDjvuView(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The document and options reach the constructor unchanged.
        DjvuView djvuView = new DjvuView(arg, options);
        return djvuView;
    }

    /// <summary>
    /// DCM is the only entry that maps here. It returns a new PdfImageExporter2.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfImageExporter2(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The arguments are forwarded without any check.
        PdfImageExporter2 pdfImageExporter2 = new PdfImageExporter2(arg, options);
        return pdfImageExporter2;
    }

    /// <summary>
    /// WEBP is the only entry that maps here. It returns a new PdfImageWriter, which is a different
    /// class from the PdfImageSaver used for CDR and CMX.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfImageWriter(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // Each call builds a new instance.
        PdfImageWriter pdfImageWriter = new PdfImageWriter(arg, options);
        return pdfImageWriter;
    }

    /// <summary>
    /// Used by SVG and SVGZ. It returns a new SvgView built from the arguments.
    /// </summary>
    private static IFileStreamFactoryHolder CreateSvgView(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // The options are passed on unchanged.
        SvgView svgView = new SvgView(arg, options);
        return svgView;
    }

    /// <summary>
    /// Used by CDR and CMX. It returns a new PdfImageSaver built from the arguments.
    /// </summary>
    private static IFileStreamFactoryHolder CreatePdfImageSaver(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        IDocumentViewer arg = document;
        PdfViewOptions options = viewOptions;
        // This is the last creator; every one of the 29 creator methods is referenced by at least
        // one entry in Creators.
        PdfImageSaver pdfImageSaver = new PdfImageSaver(arg, options);
        return pdfImageSaver;
    }

    /// <summary>
    /// Only the value returned by document.FileType() decides the result; viewOptions is just
    /// forwarded to the chosen creator. For example, if a document reports FileType.CSV, the lookup
    /// finds CreateSpreadsheetView, so the caller gets a new SpreadsheetView built from that
    /// document and those options. If a document reports a type not listed in the table, the caller
    /// gets NoOpStreamSink.Instance.
    /// </summary>
    public static IFileStreamFactoryHolder CreateViewer(IDocumentViewer document, PdfViewOptions viewOptions)
    {
        Dictionary<FileType, Func<IDocumentViewer, PdfViewOptions, IFileStreamFactoryHolder>> dictionary = Creators;
        IDocumentViewer arg = document;
        // The membership test comes before the indexer because the Dictionary indexer throws
        // KeyNotFoundException for a missing key. This is why an unmapped type takes the fallback
        // path instead of failing.
        if (dictionary.ContainsKey(arg.FileType()))
        {
            Dictionary<FileType, Func<IDocumentViewer, PdfViewOptions, IFileStreamFactoryHolder>> dictionary2 = Creators;
            IDocumentViewer arg2 = document;
            // FileType() is called a second time here, so the lookup relies on it returning the
            // same value it returned for the ContainsKey test.
            Func<IDocumentViewer, PdfViewOptions, IFileStreamFactoryHolder> func = dictionary2[arg2.FileType()];
            IDocumentViewer arg3 = document;
            PdfViewOptions opt = viewOptions;
            // The creator builds the holder; this method adds nothing to it before returning it.
            IFileStreamFactoryHolder holder = func(arg3, opt);
            return holder;
        }
        // This fallback is used for any FileType without an entry in the table, so callers always
        // get a non-exceptional result for unmapped types.
        return NoOpStreamSink.Instance;
    }
}
