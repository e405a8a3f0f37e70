/*
 * Loads word-processing documents for watermarking. It detects the file format once per source and
 * caches it. From that format it sets the file type and passes the encryption flag to SetLoaded.
 * Content is built over the rewound source together with a search decorator that chains six
 * watermark searchers. Load options are narrowed to WordProcessingLoadOptions, and anything
 * unrecognised is logged and rethrown.
 */
using System;
using ZenbeMex;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.WordProcessing;
using LoadOptions = GalnoRas.Watermark.Options.LoadOptions;

internal sealed partial class WordProcessingContentLoader : FallbackLoader<WordProcessingContent>
{
	/// <summary>
	/// Cached detection result for the current source. SetSource clears it.
	/// </summary>
	private ZenbeMex.FileFormatInfo formatInfo;

	private ZenbeMex.FileFormatInfo GetFileFormatInfo()
	{
		if (formatInfo == null)
		{
			// Detection reads from the base stream, so the source is rewound first.
			GetCurrentSource().SeekToStart();
			formatInfo = FileFormatUtil.DetectFileFormat(GetCurrentSource().GetBaseStream());
		}
		return formatInfo;
	}

	public override void SetSource(StreamSlice A_0)
	{
		base.SetSource(A_0);
		// Clearing the cache forces detection on the new source rather than reuse of the previous
		// one.
		formatInfo = null;
		SetFileType(GetFileType(GetFileFormatInfo().LoadFormat));
		SetLoaded(GetFileFormatInfo().IsEncrypted);
	}

	public override IContentLoader Clone()
	{
		IContentLoader loader = null;
		if (GetLoader() != null)
		{
			// The wrapped loader is cloned too, so the copy shares no loader state with this one.
			loader = GetLoader().Clone();
		}
		return new WordProcessingContentLoader(loader);
	}

	protected override WordProcessingContent LoadContent2(LoadOptions A_0, WatermarkerSettings A_1)
	{
		WordProcessingLoadOptions loadOptions = ToWordLoadOptions(A_0, A_1);
		// The stream may have been read by detection, so loading starts from the beginning again.
		GetCurrentSource().SeekToStart();
		WatermarkSearchDecorator searchDecorator = new WatermarkSearchDecorator(new WatermarkStrategyRegistry<IWordProcessingSearchable>().AddContentHandler(new WordHeaderFooterWatermarkSearch()).AddContentHandler(new WordProcessingWatermarkSearch2()).AddContentHandler(new WordProcessingWatermarkSearch()).AddContentHandler(new WordShapeWatermarkSearch()).AddContentHandler(new WordProcessingWatermarkSearcher()).AddContentHandler(new HeaderFooterSearcher()), GetFileFormatInfo().LoadFormat);
		return new WordProcessingContent(GetCurrentSource(), searchDecorator, GetFileFormatInfo(), loadOptions, A_1);
	}

	protected override bool IsLoadException(Exception A_0)
	{
		// Only the library's unsupported-format exception counts as a load failure; other
		// exceptions are not treated as such here.
		return A_0 is ZenbeMex.UnsupportedFileFormatException;
	}

	public static FileType GetFileType(LoadFormat A_0)
	{
		switch (A_0)
		{
		// Auto, DocPreWord60 and any format not listed map to Unknown.
		case LoadFormat.Auto:
		case LoadFormat.DocPreWord60:
			return FileType.Unknown;
		case LoadFormat.Doc:
			return FileType.DOC;
		case LoadFormat.Dot:
			return FileType.DOT;
		case LoadFormat.Docx:
			return FileType.DOCX;
		case LoadFormat.Docm:
			return FileType.DOCM;
		case LoadFormat.Dotx:
			return FileType.DOTX;
		case LoadFormat.Dotm:
			return FileType.DOTM;
		case LoadFormat.FlatOpc:
			return FileType.FlatOpc;
		case LoadFormat.FlatOpcMacroEnabled:
			return FileType.FlatOpcMacroEnabled;
		case LoadFormat.FlatOpcTemplate:
			return FileType.FlatOpcTemplate;
		case LoadFormat.FlatOpcTemplateMacroEnabled:
			return FileType.FlatOpcTemplateMacroEnabled;
		case LoadFormat.Rtf:
			return FileType.RTF;
		case LoadFormat.Odt:
			return FileType.ODT;
		default:
			return FileType.Unknown;
		}
	}

	public WordProcessingLoadOptions ToWordLoadOptions(LoadOptions A_0, WatermarkerSettings A_1)
	{
		// Exact type match: subclasses of LoadOptions fall through to the later checks. Plain and
		// OOXML options keep only their password.
		if (A_0.GetType() == typeof(LoadOptions))
		{
			return new WordProcessingLoadOptions(A_0.Password);
		}
		if (A_0 is OoxmlLoadOptions)
		{
			return new WordProcessingLoadOptions(A_0.Password);
		}
		if (A_0 is WordProcessingLoadOptions)
		{
			return (WordProcessingLoadOptions)A_0;
		}
		// Options of any other type are logged with their type name, and the same exception is
		// then thrown.
		UnknownLoadOptionsTypeException ex = new UnknownLoadOptionsTypeException();
		A_1.LogError(ex, "{0} is invalid as LoadOptions for WordProcessingContent.", new object[] { A_0.GetType().Name });
		throw ex;
	}
}
