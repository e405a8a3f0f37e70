/// <summary>
/// Maps each GalnoRas.Viewer.FileType to a factory that builds the page render job for it. The
/// table and all the factories are private, so callers reach them only through CreateHandler. Many
/// formats share one factory, so a change to a factory changes every format routed to it.
/// </summary>
internal static class FileHandlerRegistry
{
	/// <summary>
	/// Keys are GalnoRas.Viewer.FileType values, and each value wraps a method group in a Func that
	/// takes the viewer and the options. The collection initializer calls Add once per pair, so a
	/// key listed twice would throw while this static field is set up, and the class would then
	/// fail on first use with a TypeInitializationException. Nothing in this class writes to the
	/// dictionary afterwards, so CreateHandler only reads it. Lookup is exact on the enum value,
	/// with no fallback between related keys, so TIF and TIFF, or JPG and JPEG, each need their own
	/// entry here.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<GalnoRas.Viewer.FileType, System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>> Factories = new System.Collections.Generic.Dictionary<GalnoRas.Viewer.FileType, System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>>()
	{
		{
			GalnoRas.Viewer.FileType.DOC,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.DOCM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.DOCX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.DOT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.DOTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.DOTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.RTF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.ODT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.OTT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.MOBI,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.AZW3,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.MD,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWordsJob)
		},
		{
			GalnoRas.Viewer.FileType.CHM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateHtmlJob)
		},
		{
			GalnoRas.Viewer.FileType.HTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateHtmlJob)
		},
		{
			GalnoRas.Viewer.FileType.HTML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateHtmlJob)
		},
		{
			GalnoRas.Viewer.FileType.MHT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateHtmlJob)
		},
		{
			GalnoRas.Viewer.FileType.MHTML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateHtmlJob)
		},
		{
			GalnoRas.Viewer.FileType.TXT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateTextJob)
		},
		{
			GalnoRas.Viewer.FileType.LOG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateTextJob)
		},
		{
			GalnoRas.Viewer.FileType.XML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateXmlJob)
		},
		{
			GalnoRas.Viewer.FileType.XLT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLAM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLSX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLSM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.XLSB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.CSV,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.GARVIRA,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.ODS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.FODS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.OTS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.SXC,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.Excel2003XML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.NUMBERS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSpreadsheetJob)
		},
		{
			GalnoRas.Viewer.FileType.CS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.VB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.ASM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.AS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.AS3,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.BAT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.C,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.CC,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.CMAKE,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.CPP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.CSS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.CXX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.DIFF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.ERB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.GROOVY,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.H,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.HAML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.HH,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.JAVA,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.JS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.JSON,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.LESS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.M,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.MAKE,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.ML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.MM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PHP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PL,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PROPERTIES,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PY,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.RB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.RST,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SASS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SCALA,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SCM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SCRIPT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SH,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.SQL,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.VIM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.YAML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PS1,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PSM1,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PSD1,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCodeJob)
		},
		{
			GalnoRas.Viewer.FileType.PPT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PPS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PPTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PPSX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.ODP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.FODP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.OTP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.POT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.POTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.POTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PPTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PPSM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePresentationJob)
		},
		{
			GalnoRas.Viewer.FileType.PDF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.EPUB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.TEX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.PCL,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.XPS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.OXPS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.CGM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.PS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.EPS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePdfJob)
		},
		{
			GalnoRas.Viewer.FileType.JPEG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JFIF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JPG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.APNG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateApngJob)
		},
		{
			GalnoRas.Viewer.FileType.PNG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.GIF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateGifJob)
		},
		{
			GalnoRas.Viewer.FileType.BMP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.TGA,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.ICO,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JP2,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.FODG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.ODG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.OTG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.J2C,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.J2K,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JPC,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JLS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JPX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JPF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.JPM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.DIB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.CDR,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCorelJob)
		},
		{
			GalnoRas.Viewer.FileType.CMX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCorelJob)
		},
		{
			GalnoRas.Viewer.FileType.DNG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.MSG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateEmailJob)
		},
		{
			GalnoRas.Viewer.FileType.EML,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateEmailJob)
		},
		{
			GalnoRas.Viewer.FileType.EMLX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateEmailJob)
		},
		{
			GalnoRas.Viewer.FileType.VSD,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSDX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VST,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VDW,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VDX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSSX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSTX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSDM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSSM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.VSTM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDiagramJob)
		},
		{
			GalnoRas.Viewer.FileType.MPT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateProjectJob)
		},
		{
			GalnoRas.Viewer.FileType.MPP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateProjectJob)
		},
		{
			GalnoRas.Viewer.FileType.MPX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateProjectJob)
		},
		{
			GalnoRas.Viewer.FileType.DXF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.DWG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.DWT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.DGN,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.FBX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.DWF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.DWFX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.STL,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.IFC,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.PLT,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.OBJ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.CF2,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.HPG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.IGS,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateCadJob)
		},
		{
			GalnoRas.Viewer.FileType.ONE,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateNoteJob)
		},
		{
			GalnoRas.Viewer.FileType.SevenZip,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.ZIP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TAR,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.BZ2,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.RAR,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.GZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.GZIP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TARGZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TARXZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TGZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TXZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.XZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.CPIO,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.Zstandard,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.Tzst,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.TarZst,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.Iso,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateArchiveJob)
		},
		{
			GalnoRas.Viewer.FileType.PST,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateMailStoreJob)
		},
		{
			GalnoRas.Viewer.FileType.OST,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateMailStoreJob)
		},
		{
			GalnoRas.Viewer.FileType.MBOX,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateMboxJob)
		},
		{
			GalnoRas.Viewer.FileType.NSF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateLotusNotesJob)
		},
		{
			GalnoRas.Viewer.FileType.VCF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateVCardJob)
		},
		{
			GalnoRas.Viewer.FileType.WMF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.WMZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.EMF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.EMZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateImageJob)
		},
		{
			GalnoRas.Viewer.FileType.AI,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateIllustratorJob)
		},
		{
			GalnoRas.Viewer.FileType.PSD,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePsdJob)
		},
		{
			GalnoRas.Viewer.FileType.PSB,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreatePsdJob)
		},
		{
			GalnoRas.Viewer.FileType.TIFF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateTiffJob)
		},
		{
			GalnoRas.Viewer.FileType.TIF,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateTiffJob)
		},
		{
			GalnoRas.Viewer.FileType.DJVU,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDjvuJob)
		},
		{
			GalnoRas.Viewer.FileType.DCM,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateDicomJob)
		},
		{
			GalnoRas.Viewer.FileType.WEBP,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateWebpJob)
		},
		{
			GalnoRas.Viewer.FileType.SVG,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSvgJob)
		},
		{
			GalnoRas.Viewer.FileType.SVGZ,
			new System.Func<IDocumentViewer, GalnoRas.Viewer.Options.PngViewOptions, IPageRenderJob>(FileHandlerRegistry.CreateSvgJob)
		}
	};
	/// <summary>
	/// Used for the spreadsheet formats, including templates, XLAM, CSV, GARVIRA, the ODF variants,
	/// Excel2003XML and NUMBERS. Like every factory below, it checks nothing and passes viewer and
	/// options straight to the constructor, so nulls reach the job as given. It builds a new
	/// instance on every call, so two calls never share a job.
	/// </summary>
	private static IPageRenderJob CreateSpreadsheetJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		// The concrete SpreadsheetImageRenderer goes back through the IPageRenderJob interface, so
		// callers of CreateHandler see only that interface. Putting another class here only needs
		// it to implement IPageRenderJob and take the same two arguments. The keys served are the
		// sixteen contiguous entries from XLT down to NUMBERS in the table.
		return new SpreadsheetImageRenderer(viewer, options);
	}
	/// <summary>
	/// Serves DOC, DOCM, DOCX, DOT, DOTM, DOTX, RTF, ODT and OTT, and also MOBI, AZW3 and MD,
	/// twelve keys in all. The last three join the word-processing formats only through this shared
	/// method, so they are easy to miss when changing the job built here.
	/// </summary>
	private static IPageRenderJob CreateWordsJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ImagePageSaver3(viewer, options);
	}
	/// <summary>
	/// Serves CHM, HTM, HTML, MHT and MHTML, five keys that all get a new HtmlHandler. XML, CSS and
	/// the other markup-like code formats are routed elsewhere, so they never reach this job
	/// through the table.
	/// </summary>
	private static IPageRenderJob CreateHtmlJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new HtmlHandler(viewer, options);
	}
	/// <summary>
	/// Only TXT and LOG route here. Text-based formats such as JSON, YAML, SQL, CSV and MD have
	/// their own keys and go to other factories, so a change here affects plain text and log files
	/// alone.
	/// </summary>
	private static IPageRenderJob CreateTextJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageRenderer(viewer, options);
	}
	/// <summary>
	/// Only the XML key routes here. Excel2003XML is a separate enum value mapped to the
	/// spreadsheet factory, so that format never reaches PageWriter through this table, even though
	/// its name suggests XML.
	/// </summary>
	private static IPageRenderJob CreateXmlJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageWriter(viewer, options);
	}
	/// <summary>
	/// The largest group: forty-four keys from CS through PSD1. It covers source languages and also
	/// CSS, LESS, SASS, JSON, YAML, DIFF, SQL, PROPERTIES, RST and the PowerShell trio PS1, PSM1
	/// and PSD1. PSD1 lands here while PSD goes to CreatePsdJob, so two keys that differ only by a
	/// digit take different paths.
	/// </summary>
	private static IPageRenderJob CreateCodeJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new CodeHandler(viewer, options);
	}
	/// <summary>
	/// Serves twelve keys: PPT, PPS, PPTX, PPSX, ODP, FODP, OTP, POT, POTX, POTM, PPTM and PPSM.
	/// Each call returns a fresh NotesPageExporter built from the given viewer and options.
	/// </summary>
	private static IPageRenderJob CreatePresentationJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new NotesPageExporter(viewer, options);
	}
	/// <summary>
	/// Serves PDF together with EPUB, TEX, PCL, XPS, OXPS, CGM, PS and EPS, nine keys. The e-book
	/// formats are split: EPUB comes here, while MOBI and AZW3 go to CreateWordsJob. A change to
	/// PdfPageRenderer's construction therefore reaches EPUB but not the other two.
	/// </summary>
	private static IPageRenderJob CreatePdfJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PdfPageRenderer(viewer, options);
	}
	/// <summary>
	/// Serves single-message formats only: MSG, EML and EMLX. The multi-message stores are routed
	/// elsewhere: PST and OST to CreateMailStoreJob, MBOX to CreateMboxJob and NSF to
	/// CreateLotusNotesJob. Changing this job does not affect them.
	/// </summary>
	private static IPageRenderJob CreateEmailJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageImageWriter3(viewer, options);
	}
	/// <summary>
	/// Serves thirteen keys: VSD, VSDX, VSS, VST, VSX, VTX, VDW, VDX, VSSX, VSTX, VSDM, VSSM and
	/// VSTM. Each call returns a new ImagePageSaver2 built from the arguments as passed.
	/// </summary>
	private static IPageRenderJob CreateDiagramJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ImagePageSaver2(viewer, options);
	}
	/// <summary>
	/// Serves MPT, MPP and MPX, three keys, each of which gets a new PageImageWriter2 per call.
	/// </summary>
	private static IPageRenderJob CreateProjectJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageImageWriter2(viewer, options);
	}
	/// <summary>
	/// Serves fourteen keys: DXF, DWG, DWT, DGN, FBX, DWF, DWFX, STL, IFC, PLT, OBJ, CF2, HPG and
	/// IGS. Drawing, plot and 3D model formats therefore all share CadPageRenderer's construction.
	/// </summary>
	private static IPageRenderJob CreateCadJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new CadPageRenderer(viewer, options);
	}
	/// <summary>
	/// Only the ONE key routes here, so this factory and NoteImageExporter have a single user in
	/// the table.
	/// </summary>
	private static IPageRenderJob CreateNoteJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new NoteImageExporter(viewer, options);
	}
	/// <summary>
	/// Serves seventeen keys: SevenZip, ZIP, TAR, BZ2, RAR, GZ, GZIP, TARGZ, TARXZ, TGZ, TXZ, XZ,
	/// CPIO, Zstandard, Tzst, TarZst and Iso. Compound forms such as TARGZ and TGZ, or Tzst and
	/// TarZst, are separate enum values. Each must stay listed for CreateHandler to reach
	/// PageStreamWriter instead of the default.
	/// </summary>
	private static IPageRenderJob CreateArchiveJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageStreamWriter(viewer, options);
	}
	/// <summary>
	/// Serves PST and OST, the two keys sharing MailStoreHandler. MBOX and NSF are not included and
	/// go to their own factories.
	/// </summary>
	private static IPageRenderJob CreateMailStoreJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new MailStoreHandler(viewer, options);
	}
	/// <summary>
	/// Only NSF routes here, to a new PageImageWriter4 per call.
	/// </summary>
	private static IPageRenderJob CreateLotusNotesJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageImageWriter4(viewer, options);
	}
	/// <summary>
	/// Only MBOX routes here. It is kept apart from PST and OST, which go to CreateMailStoreJob,
	/// and from the single-message keys in CreateEmailJob.
	/// </summary>
	private static IPageRenderJob CreateMboxJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new MboxHandler(viewer, options);
	}
	/// <summary>
	/// Only VCF routes here, to a new PageImageWriter per call.
	/// </summary>
	private static IPageRenderJob CreateVCardJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PageImageWriter(viewer, options);
	}
	/// <summary>
	/// Serves twenty-four keys: JPEG, JFIF, JPG, PNG, BMP, TGA, ICO, DIB and DNG; JP2, J2C, J2K,
	/// JPC, JPX, JPF, JPM and JLS; the drawing keys FODG, ODG and OTG; and the metafile keys WMF,
	/// WMZ, EMF and EMZ. Several image keys do not come here: APNG, GIF, TIFF, TIF, WEBP, SVG,
	/// SVGZ, PSD, PSB, AI, CDR, CMX, DJVU and DCM each have a factory of their own.
	/// </summary>
	private static IPageRenderJob CreateImageJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngImageSaver(viewer, options);
	}
	/// <summary>
	/// Only GIF routes here, to ContentWriter. It is the single key this factory serves, so GIF
	/// handling can change without touching PNG or JPEG.
	/// </summary>
	private static IPageRenderJob CreateGifJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ContentWriter(viewer, options);
	}
	/// <summary>
	/// Only APNG routes here, while PNG goes to CreateImageJob. The choice between the two jobs
	/// rests entirely on whether viewer.FileType() reports APNG or PNG.
	/// </summary>
	private static IPageRenderJob CreateApngJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ApngHandler(viewer, options);
	}
	/// <summary>
	/// Serves CDR and CMX, the two keys that share PngPageSaver.
	/// </summary>
	private static IPageRenderJob CreateCorelJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngPageSaver(viewer, options);
	}
	/// <summary>
	/// Serves PSD and PSB. PSD1 is a different key mapped to CreateCodeJob, so it never reaches
	/// PngExporter.
	/// </summary>
	private static IPageRenderJob CreatePsdJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngExporter(viewer, options);
	}
	/// <summary>
	/// Only AI routes here, to a new PngImageSaver2 per call.
	/// </summary>
	private static IPageRenderJob CreateIllustratorJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngImageSaver2(viewer, options);
	}
	/// <summary>
	/// Serves TIFF and TIF. Both spellings are listed as separate keys so that either one reaches
	/// PngFrameWriter. Dropping one of them would send that spelling to the default in
	/// CreateHandler.
	/// </summary>
	private static IPageRenderJob CreateTiffJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngFrameWriter(viewer, options);
	}
	/// <summary>
	/// Only DJVU routes here, to a new PngPageRenderer per call.
	/// </summary>
	private static IPageRenderJob CreateDjvuJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new PngPageRenderer(viewer, options);
	}
	/// <summary>
	/// Only DCM routes here, to a new ImageSaver3 per call.
	/// </summary>
	private static IPageRenderJob CreateDicomJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ImageSaver3(viewer, options);
	}
	/// <summary>
	/// Only WEBP routes here, to a new ImageSaver2 per call. It is kept out of CreateImageJob's
	/// group.
	/// </summary>
	private static IPageRenderJob CreateWebpJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new ImageSaver2(viewer, options);
	}
	/// <summary>
	/// Serves SVG and SVGZ, both sent to SvgHandler.
	/// </summary>
	private static IPageRenderJob CreateSvgJob(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		return new SvgHandler(viewer, options);
	}
	/// <summary>
	/// Routes on viewer.FileType() alone; options is only handed on, unchanged, to whichever
	/// factory matches. A null viewer throws NullReferenceException at the first FileType call,
	/// before any lookup. Each hit yields the result of one factory call, so repeated calls for the
	/// same type give separate jobs.
	/// </summary>
	public static IPageRenderJob CreateHandler(IDocumentViewer viewer, GalnoRas.Viewer.Options.PngViewOptions options)
	{
		// The check and the indexer each call viewer.FileType(), so the routing relies on that
		// call returning the same value both times. Any enum value without a pair in the table,
		// including a value cast from an integer outside the enum, fails this check.
		if (FileHandlerRegistry.Factories.ContainsKey(viewer.FileType()))
		{
			// Invokes the stored Func with the caller's own viewer and options. For example, a
			// viewer reporting TIF finds CreateTiffJob and returns new PngFrameWriter(viewer,
			// options), and one reporting PSD1 finds CreateCodeJob and returns a new CodeHandler.
			return FileHandlerRegistry.Factories[viewer.FileType()](viewer, options);
		}
		// Reached for every FileType with no table entry. No factory runs and options is not read
		// on this path; the value from DefaultHandlers is returned as it stands rather than built
		// from this viewer.
		return DefaultHandlers.bqld;
	}
}
