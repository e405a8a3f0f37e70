/*
 * Chooses the page-render job for a document from its file type. GetHandler reads the type from
 * the viewer and looks it up in the static Factories map. A mapped type runs a factory that passes
 * the same viewer and JPEG view options into the constructor of a new job. An unmapped type gets
 * DefaultHandlers.Instance instead. The map is built once, when the class is first used, and this
 * class only reads it afterwards, so routing a format means adding one key that points at an
 * existing or a new Create method.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// A static class whose only state is the Factories map. Nothing here is written after type
/// initialization, so one GetHandler call leaves nothing in this class that changes the result of
/// the next. Many keys share one factory, so changing what a factory builds changes every format
/// bound to it at once.
/// </summary>
internal static class DocumentHandlerRegistry {
	/// <summary>
	/// Bound to every spreadsheet key, including CSV, GARVIRA, Excel2003XML and NUMBERS. Delimited text
	/// therefore goes through this renderer rather than the plain-text one.
	/// </summary>
	private static IPageRenderJob CreateCellsPageRenderer(IDocumentViewer document, JpgViewOptions options)
	{
		// The template and add-in keys XLT, XLTX, XLTM and XLAM, and the OpenDocument and older
		// sheet keys ODS, FODS, OTS and SXC, also land here. Every workbook flavour therefore
		// shares one construction path with XLSX. Each call builds a fresh renderer holding the
		// given viewer and options, and no instance is reused across documents.
		return new CellsPageRenderer(document, options);
	}

	/// <summary>
	/// Serves the word-processing keys DOC, DOCM, DOCX, DOT, DOTM, DOTX, RTF, ODT and OTT. It also
	/// serves MOBI, AZW3 and MD, so those two e-book keys and Markdown take the word-processing
	/// path, while EPUB goes to CreatePageImageRenderer. Moving any of these keys to another
	/// factory changes which job class renders that format.
	/// </summary>
	private static IPageRenderJob CreatePageImageSaver3(IDocumentViewer document, JpgViewOptions options)
	{
		return new PageImageSaver3(document, options);
	}

	/// <summary>
	/// Bound to CHM, HTM, HTML, MHT and MHTML only. The compiled-help key CHM shares this path with
	/// the web-page keys, so a change to PageImageSaver2 affects all five formats together.
	/// </summary>
	private static IPageRenderJob CreatePageImageSaver2(IDocumentViewer document, JpgViewOptions options)
	{
		return new PageImageSaver2(document, options);
	}

	/// <summary>
	/// Reached only by TXT and LOG. Source-code and config text keys such as CS, JSON or YAML go to
	/// CreateImageFrameWriter instead, so a change here touches just these two plain-text keys.
	/// </summary>
	private static IPageRenderJob CreateJpegPageExporter(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageExporter(document, options);
	}

	/// <summary>
	/// Reached only by the generic XML key. Excel2003XML is a separate FileType value mapped to
	/// CreateCellsPageRenderer, so such spreadsheets come here only if FileType() reports them as
	/// plain XML.
	/// </summary>
	private static IPageRenderJob CreatePageImageExporter2(IDocumentViewer document, JpgViewOptions options)
	{
		return new PageImageExporter2(document, options);
	}

	/// <summary>
	/// Has more keys mapped to it than any other factory: the source, script, markup and config
	/// keys from CS and VB through SQL, VIM, YAML, RST and the PS1, PSM1 and PSD1 keys. PSD1 is a
	/// different key from PSD, which goes to CreateJpegImageWriter2, so the two never share a job
	/// class despite the similar names.
	/// </summary>
	private static IPageRenderJob CreateImageFrameWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new ImageFrameWriter(document, options);
	}

	/// <summary>
	/// Serves all the presentation keys in the map: PPT, PPS, PPTX, PPSX, PPTM, PPSM, the POT, POTX
	/// and POTM templates, and the OpenDocument keys ODP, FODP and OTP. Templates and slide shows
	/// therefore get the same job class as ordinary decks.
	/// </summary>
	private static IPageRenderJob CreateSlideNotesRenderer(IDocumentViewer document, JpgViewOptions options)
	{
		return new SlideNotesRenderer(document, options);
	}

	/// <summary>
	/// Bound to PDF, EPUB, TEX, PCL, XPS, OXPS, CGM, PS and EPS. This groups fixed-layout page
	/// formats with EPUB and TEX, while the MOBI and AZW3 e-book keys go to CreatePageImageSaver3.
	/// </summary>
	private static IPageRenderJob CreatePageImageRenderer(IDocumentViewer document, JpgViewOptions options)
	{
		return new PageImageRenderer(document, options);
	}

	/// <summary>
	/// Used for the single-message mail keys MSG, EML and EMLX. Each mailbox or store format has
	/// its own factory: PST and OST go to CreateJpegPageRenderer, MBOX to CreateJpegPageWriter, and
	/// NSF to CreateJpegPageWriter5.
	/// </summary>
	private static IPageRenderJob CreatePageImageSaver(IDocumentViewer document, JpgViewOptions options)
	{
		return new PageImageSaver(document, options);
	}

	/// <summary>
	/// Serves every Visio-family key in the map: the drawing keys VSD, VSDX, VSDM and VDW, the
	/// stencil keys VSS, VSSX, VSSM and VSX, the template keys VST, VSTX, VSTM and VTX, and the XML
	/// drawing key VDX.
	/// </summary>
	private static IPageRenderJob CreateDiagramPageWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new DiagramPageWriter(document, options);
	}

	/// <summary>
	/// Reached by the project-plan keys MPP, MPT and MPX only. A template (MPT) gets the same job
	/// class as a plan (MPP).
	/// </summary>
	private static IPageRenderJob CreateImagePageWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new ImagePageWriter(document, options);
	}

	/// <summary>
	/// Serves the CAD and model keys DXF, DWG, DWT, DGN, DWF and DWFX. It also serves the mesh and
	/// exchange keys FBX, STL, OBJ, IFC and IGS, and the plotter and cutting keys PLT, HPG and CF2.
	/// All of them produce a CadJpegRenderer from the same two arguments.
	/// </summary>
	private static IPageRenderJob CreateCadJpegRenderer(IDocumentViewer document, JpgViewOptions options)
	{
		return new CadJpegRenderer(document, options);
	}

	/// <summary>
	/// Reached only by the ONE key.
	/// </summary>
	private static IPageRenderJob CreateImagePageSaver(IDocumentViewer document, JpgViewOptions options)
	{
		return new ImagePageSaver(document, options);
	}

	/// <summary>
	/// Serves every archive and compression key in the map: SevenZip, ZIP, TAR, RAR, CPIO and Iso,
	/// plus the single-stream keys BZ2, GZ, GZIP, XZ and Zstandard. It also serves the compound
	/// keys TGZ, TXZ, TARGZ, TARXZ, Tzst and TarZst. Each compound form is its own enum value with
	/// its own entry, so a new compound form needs its own key even when its parts are already
	/// listed.
	/// </summary>
	private static IPageRenderJob CreateSegmentWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new SegmentWriter(document, options);
	}

	/// <summary>
	/// Bound to PST and OST, the two store keys that share one job class.
	/// </summary>
	private static IPageRenderJob CreateJpegPageRenderer(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageRenderer(document, options);
	}

	/// <summary>
	/// Reached only by NSF.
	/// </summary>
	private static IPageRenderJob CreateJpegPageWriter5(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageWriter5(document, options);
	}

	/// <summary>
	/// Reached only by MBOX.
	/// </summary>
	private static IPageRenderJob CreateJpegPageWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageWriter(document, options);
	}

	/// <summary>
	/// Reached only by VCF, so contact cards have a job class of their own, separate from the mail
	/// keys.
	/// </summary>
	private static IPageRenderJob CreateImageStreamWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new ImageStreamWriter(document, options);
	}

	/// <summary>
	/// Reached only by APNG. PNG goes to CreateJpegPageWriter4, so an animated PNG reaches this job
	/// only when FileType() reports APNG rather than PNG.
	/// </summary>
	private static IPageRenderJob CreateApngHandler2(IDocumentViewer document, JpgViewOptions options)
	{
		return new ApngHandler2(document, options);
	}

	/// <summary>
	/// Serves most raster keys in the map: JPEG, JFIF, JPG, PNG, BMP, DIB, TGA, ICO, DNG and the
	/// JPEG 2000 family (JP2, J2C, J2K, JPC, JPX, JPF, JPM) plus JLS. It also serves the metafile
	/// keys WMF, WMZ, EMF and EMZ, and the OpenDocument drawing keys ODG, FODG and OTG. GIF, APNG,
	/// TIFF, WEBP, SVG, PSD and DCM each have a different factory.
	/// </summary>
	private static IPageRenderJob CreateJpegPageWriter4(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageWriter4(document, options);
	}

	/// <summary>
	/// Reached only by GIF, which keeps GIF apart from the other raster keys handled by
	/// CreateJpegPageWriter4.
	/// </summary>
	private static IPageRenderJob CreateGifHandler(IDocumentViewer document, JpgViewOptions options)
	{
		return new GifHandler(document, options);
	}

	/// <summary>
	/// Bound to CDR and CMX.
	/// </summary>
	private static IPageRenderJob CreateJpegPageWriter2(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageWriter2(document, options);
	}

	/// <summary>
	/// Reached only by AI. PSD and PSB share CreateJpegImageWriter2 instead, so AI files never go
	/// through that job class.
	/// </summary>
	private static IPageRenderJob CreateJpegExporter(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegExporter(document, options);
	}

	/// <summary>
	/// Bound to PSD and PSB, which therefore render through the same job class.
	/// </summary>
	private static IPageRenderJob CreateJpegImageWriter2(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegImageWriter2(document, options);
	}

	/// <summary>
	/// Bound to TIFF and TIF. The lookup is by enum value, so each spelling needs its own entry in
	/// the map.
	/// </summary>
	private static IPageRenderJob CreateJpegFrameWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegFrameWriter(document, options);
	}

	/// <summary>
	/// Reached only by DJVU.
	/// </summary>
	private static IPageRenderJob CreateJpegPageWriter3(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegPageWriter3(document, options);
	}

	/// <summary>
	/// Reached only by DCM.
	/// </summary>
	private static IPageRenderJob CreateDicomHandler(IDocumentViewer document, JpgViewOptions options)
	{
		return new DicomHandler(document, options);
	}

	/// <summary>
	/// Reached only by WEBP.
	/// </summary>
	private static IPageRenderJob CreateWebpHandler(IDocumentViewer document, JpgViewOptions options)
	{
		return new WebpHandler(document, options);
	}

	/// <summary>
	/// Bound to SVG and SVGZ, so the compressed and plain vector keys share one job class.
	/// </summary>
	private static IPageRenderJob CreateJpegImageWriter(IDocumentViewer document, JpgViewOptions options)
	{
		return new JpegImageWriter(document, options);
	}

	/// <summary>
	/// Returns a new job built from this document and these options when the type is mapped. Two
	/// calls for documents of the same mapped type get two separate job objects. An unmapped type
	/// gets DefaultHandlers.Instance, which is obtained without passing the document or options, so
	/// nothing about this document is handed to it here.
	/// </summary>
	public static IPageRenderJob GetHandler(IDocumentViewer document, JpgViewOptions options)
	{
		// FileType() is called twice and the map is searched twice, once by ContainsKey and once
		// by the indexer. Both calls must give the same key, or the indexer throws
		// KeyNotFoundException when the second call returns an unmapped type. Example: a DOCX
		// viewer matches the DOCX entry, CreatePageImageSaver3 runs, and new
		// PageImageSaver3(document, options) comes back. A type with no entry skips the indexer
		// and yields DefaultHandlers.Instance.
		return DocumentHandlerRegistry.Factories.ContainsKey(document.FileType()) ? DocumentHandlerRegistry.Factories[document.FileType()](document, options) : DefaultHandlers.Instance;
	}

	/// <summary>
	/// Each FileType value maps to exactly one factory, while one factory often serves many keys.
	/// The collection initializer calls Add for each entry, so a repeated key throws
	/// ArgumentException while this static field is set up. The type initializer then fails, and
	/// every later GetHandler call throws TypeInitializationException. The field is readonly, which
	/// fixes only the reference, but this class only reads the entries. The initializer uses method
	/// groups, not other static fields, so field declaration order doesn't matter here.
	/// </summary>
	private static readonly Dictionary<FileType, Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>> Factories = new Dictionary<FileType, Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>>
	{
		{
			FileType.DOC,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.DOCM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.DOCX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.DOT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.DOTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.DOTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.RTF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.ODT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.OTT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.MOBI,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.AZW3,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.MD,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver3)
		},
		{
			FileType.CHM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver2)
		},
		{
			FileType.HTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver2)
		},
		{
			FileType.HTML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver2)
		},
		{
			FileType.MHT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver2)
		},
		{
			FileType.MHTML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver2)
		},
		{
			FileType.TXT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageExporter)
		},
		{
			FileType.LOG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageExporter)
		},
		{
			FileType.XML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageExporter2)
		},
		{
			FileType.XLT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLAM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLSX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLSM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.XLSB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.CSV,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.GARVIRA,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.ODS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.FODS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.OTS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.SXC,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.Excel2003XML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.NUMBERS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCellsPageRenderer)
		},
		{
			FileType.CS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.VB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.ASM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.AS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.AS3,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.BAT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.C,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.CC,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.CMAKE,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.CPP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.CSS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.CXX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.DIFF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.ERB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.GROOVY,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.H,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.HAML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.HH,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.JAVA,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.JS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.JSON,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.LESS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.M,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.MAKE,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.ML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.MM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PHP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PL,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PROPERTIES,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PY,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.RB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.RST,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SASS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SCALA,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SCM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SCRIPT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SH,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.SQL,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.VIM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.YAML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PS1,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PSM1,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PSD1,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageFrameWriter)
		},
		{
			FileType.PPT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PPS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PPTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PPSX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.ODP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.FODP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.OTP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.POT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.POTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.POTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PPTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PPSM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSlideNotesRenderer)
		},
		{
			FileType.PDF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.EPUB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.TEX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.PCL,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.XPS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.OXPS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.CGM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.PS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.EPS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageRenderer)
		},
		{
			FileType.JPEG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JFIF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JPG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.APNG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateApngHandler2)
		},
		{
			FileType.PNG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.GIF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateGifHandler)
		},
		{
			FileType.BMP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.TGA,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.ICO,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JP2,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.ODG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.FODG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.OTG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.J2C,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.J2K,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JPC,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JLS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JPX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JPF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.JPM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.DIB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.CDR,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter2)
		},
		{
			FileType.CMX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter2)
		},
		{
			FileType.DNG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.MSG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver)
		},
		{
			FileType.EML,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver)
		},
		{
			FileType.EMLX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreatePageImageSaver)
		},
		{
			FileType.VSD,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSDX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VST,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VDW,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VDX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSSX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSTX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSDM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSSM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.VSTM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDiagramPageWriter)
		},
		{
			FileType.MPT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImagePageWriter)
		},
		{
			FileType.MPP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImagePageWriter)
		},
		{
			FileType.MPX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImagePageWriter)
		},
		{
			FileType.DXF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.DWG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.DWT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.DGN,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.FBX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.DWF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.DWFX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.STL,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.IFC,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.OBJ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.PLT,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.HPG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.CF2,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.IGS,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateCadJpegRenderer)
		},
		{
			FileType.ONE,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImagePageSaver)
		},
		{
			FileType.SevenZip,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.ZIP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TAR,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.BZ2,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.RAR,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.GZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.GZIP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TGZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TXZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TARGZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TARXZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.XZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.CPIO,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.Zstandard,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.Tzst,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.TarZst,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.Iso,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateSegmentWriter)
		},
		{
			FileType.PST,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageRenderer)
		},
		{
			FileType.OST,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageRenderer)
		},
		{
			FileType.MBOX,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter)
		},
		{
			FileType.NSF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter5)
		},
		{
			FileType.VCF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateImageStreamWriter)
		},
		{
			FileType.WMF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.WMZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.EMF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.EMZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter4)
		},
		{
			FileType.PSD,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegImageWriter2)
		},
		{
			FileType.AI,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegExporter)
		},
		{
			FileType.PSB,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegImageWriter2)
		},
		{
			FileType.TIFF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegFrameWriter)
		},
		{
			FileType.TIF,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegFrameWriter)
		},
		{
			FileType.DJVU,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegPageWriter3)
		},
		{
			FileType.DCM,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateDicomHandler)
		},
		{
			FileType.WEBP,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateWebpHandler)
		},
		{
			FileType.SVG,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegImageWriter)
		},
		{
			FileType.SVGZ,
			new Func<IDocumentViewer, JpgViewOptions, IPageRenderJob>(DocumentHandlerRegistry.CreateJpegImageWriter)
		}
	};
}
