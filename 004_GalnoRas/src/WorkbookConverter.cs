/*
 * Connects Aspose.Cells to the DocumentConverter3 base. It detects the spreadsheet format of a
 * stream and translates formats between extensions, the program's FileFormat enum and SaveFormat
 * values. SaveToStream loads a workbook, lets a WorkbookSaver fill it from the assembly context,
 * may recalculate formulas, and writes the workbook out. Workbook loading, property handling and
 * static setup are all invoked by string key through ResourceLoader5's invoker. ExtractChart uses
 * the shared Instance to load a workbook and return a renderer for its first chart.
 */
using Aspose.Cells;
using System;

internal sealed class WorkbookConverter : DocumentConverter3
{
	internal static readonly WorkbookConverter Instance = new WorkbookConverter();

	/// <summary>
	/// Static initializers run in declaration order, so Instance already exists when
	/// InitializeRuntime runs.
	/// </summary>
	private static readonly object runtimeState = InitializeRuntime();

	/// <summary>
	/// Three pairs packed by BitPacker.PackInts, which ReadHighBits uses in SaveToStream to turn
	/// the assembly option value into saver flags.
	/// </summary>
	private static readonly long[] optionMap = new long[3]
	{
		BitPacker.PackInts(1, 1),
		BitPacker.PackInts(2, 8),
		BitPacker.PackInts(4, 16)
	};

	/// <summary>
	/// Returns the saver's success flag. The workbook is written to output even when that flag is
	/// false, but formulas are recalculated only when saving succeeded and UpdateFieldsAndFormulas
	/// is set.
	/// </summary>
	protected override bool SaveToStream(StreamSource4 source, StreamWrapper output, DocumentAssemblyContext context, object format, int saveFormatId)
	{
		Workbook workbook = LoadWorkbook(source, format, context.GetUserData());
		WorkbookSaver saver = new WorkbookSaver();
		GalnoRas.Assembly.DocumentAssemblyOptions option = context.GetOptions();
		saver.SetFlags((ILoadOptions2)BitPacker.ReadHighBits((int)option, optionMap));
		// Each type in the context collection is registered with the saver's engine before the
		// save runs.
		foreach (Type type in context.GetCollection())
		{
			saver.Engine().AddKnownType(type);
		}
		ApplyAssemblyContext(context, saver);
		bool result = saver.SaveWithOptions(workbook, context.GetValues(), context.GetNames());
		if (result && (context.GetOptions() & GalnoRas.Assembly.DocumentAssemblyOptions.UpdateFieldsAndFormulas) != 0)
		{
			workbook.CalculateFormula();
		}
		SaveFormat saveFormat = FromFormatId(saveFormatId);
		// HTML output with a non-empty folder path sends attached files into that folder. Every
		// other case, including HTML with a null or empty path, falls through to a plain save in
		// the chosen format.
		if (saveFormat == SaveFormat.Html && !string.IsNullOrEmpty(context.GetSaveFolderPath()))
		{
			HtmlSaveOptions htmlSaveOptions = new HtmlSaveOptions(saveFormat);
			htmlSaveOptions.AttachedFilesDirectory = context.GetSaveFolderPath();
			workbook.Save(output.GetStream(), htmlSaveOptions);
			return result;
		}
		workbook.Save(output.GetStream(), saveFormat);
		return result;
	}

	protected override SequenceCursor CreateResult(StreamSource4 source, object format, object info)
	{
		return new WorksheetPageSource(LoadWorkbook(source, format, info));
	}

	/// <summary>
	/// The function fetched by string key is passed this converter and the three arguments, and its
	/// result is cast to Workbook.
	/// </summary>
	[MarkerAttribute2(true)]
	private Workbook LoadWorkbook(StreamSource4 source, object format, object info)
	{
		return (Workbook)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetResourceStream(), "#b7NYR@'JJ", new object[4]
		{
			this,
			source,
			format,
			info
		});
	}

	/// <summary>
	/// Runs FileFormatUtil detection, then demotes SpreadsheetML that fails the content check to
	/// Unknown. The result is mapped through ToFormatCode, so rejected formats come back as null.
	/// </summary>
	protected override object DetectSaveFormat(SeekableStreamWrapper stream)
	{
		FileFormatType fileFormatType = FileFormatUtil.DetectFileFormat(stream.GetStream()).FileFormatType;
		if (!IsFormatConfirmed(stream, fileFormatType))
		{
			fileFormatType = FileFormatType.Unknown;
		}
		return ToFormatCode(FromFileFormatType(fileFormatType));
	}

	/// <summary>
	/// Only SpreadsheetML needs a content check here; every other detected type passes unchanged.
	/// </summary>
	private static bool IsFormatConfirmed(SeekableStreamWrapper stream, FileFormatType type)
	{
		if (type != FileFormatType.SpreadsheetML)
		{
			return true;
		}
		return IsExcelXml(stream);
	}

	private static bool IsExcelXml(SeekableStreamWrapper stream)
	{
		// Rewinds so the search for the processing instruction starts at the first byte, wherever
		// detection left the stream.
		stream.RewindToStart();
		string text = MarkupDetector.FindProcessingInstruction(stream.GetStream(), "mso-application");
		if (!string.IsNullOrEmpty(text))
		{
			// Both substrings must appear in the mso-application instruction, and string.Contains
			// matches case-sensitively. A missing or empty instruction counts as not Excel XML.
			return text.Contains("progid") && text.Contains("Excel.Sheet");
		}
		return false;
	}

	protected override object ConvertNameToFormat(string ext)
	{
		return ToFormatCode(FromExtension(ext));
	}

	internal override int GetFormatCode(GalnoRas.Assembly.FileFormat type)
	{
		return ToFormatIndex(FromAssemblyFormat(type));
	}

	internal override int GetFormatCodeByName(string ext)
	{
		return ToFormatIndex(FromExtension(ext));
	}

	protected override int GetFormatCodeFromObject(object format)
	{
		return ToFormatIndex(FromFormatCode(format));
	}

	/// <summary>
	/// The decision is made on the matching LoadFormat. Anything up to Csv, anything from
	/// TabDelimited through MHtml, and Unknown all yield null; any other format is returned as its
	/// boxed SaveFormat number.
	/// </summary>
	private static object ToFormatCode(SaveFormat format)
	{
		LoadFormat val = FileFormatUtil.SaveFormatToLoadFormat(format);
		if (val <= LoadFormat.Csv || (val >= LoadFormat.TabDelimited && val <= LoadFormat.MHtml) || val == LoadFormat.Unknown)
		{
			return null;
		}
		return (int)format;
	}

	private static SaveFormat FromFormatCode(object format)
	{
		return (SaveFormat)format;
	}

	/// <summary>
	/// int.MinValue marks an unsupported format: anything at or below Csv, TabDelimited, Svg, Dif
	/// and Unknown. Every other format returns its enum number.
	/// </summary>
	private static int ToFormatIndex(SaveFormat act)
	{
		if (act <= SaveFormat.TabDelimited)
		{
			if (act <= SaveFormat.Csv || act == SaveFormat.TabDelimited)
			{
				return int.MinValue;
			}
		}
		else if (act == SaveFormat.Svg || act == SaveFormat.Dif || act == SaveFormat.Unknown)
		{
			return int.MinValue;
		}
		return (int)act;
	}

	private static SaveFormat FromFormatId(int formatId)
	{
		return (SaveFormat)formatId;
	}

	/// <summary>
	/// Both Excel97To2003 and Xlt detection results save as Excel97To2003, and any type without a
	/// case becomes Unknown.
	/// </summary>
	private static SaveFormat FromFileFormatType(FileFormatType type)
	{
		switch (type)
		{
		case FileFormatType.Pdf:
			return SaveFormat.Pdf;
		case FileFormatType.Csv:
			return SaveFormat.Csv;
		case FileFormatType.Excel97To2003:
		case FileFormatType.Xlt:
			return SaveFormat.Excel97To2003;
		case FileFormatType.Xlsx:
			return SaveFormat.Xlsx;
		case FileFormatType.Xlsm:
			return SaveFormat.Xlsm;
		case FileFormatType.Xltx:
			return SaveFormat.Xltx;
		case FileFormatType.Xltm:
			return SaveFormat.Xltm;
		case FileFormatType.Xlam:
			return SaveFormat.Xlam;
		case FileFormatType.TabDelimited:
			return SaveFormat.TabDelimited;
		case FileFormatType.Html:
			return SaveFormat.Html;
		case FileFormatType.MHtml:
			return SaveFormat.MHtml;
		case FileFormatType.Ods:
			return SaveFormat.Ods;
		case FileFormatType.SpreadsheetML:
			return SaveFormat.SpreadsheetML;
		case FileFormatType.Xlsb:
			return SaveFormat.Xlsb;
		case FileFormatType.Xps:
			return SaveFormat.Xps;
		case FileFormatType.Tiff:
			return SaveFormat.Tiff;
		case FileFormatType.Svg:
			return SaveFormat.Svg;
		case FileFormatType.Dif:
			return SaveFormat.Dif;
		default:
			return SaveFormat.Unknown;
		}
	}

	/// <summary>
	/// Xls and Xlt both map to Excel97To2003, and any FileFormat without a case becomes Unknown.
	/// </summary>
	private static SaveFormat FromAssemblyFormat(GalnoRas.Assembly.FileFormat type)
	{
		switch (type)
		{
		case GalnoRas.Assembly.FileFormat.Xls:
		case GalnoRas.Assembly.FileFormat.Xlt:
			return SaveFormat.Excel97To2003;
		case GalnoRas.Assembly.FileFormat.Xlsx:
			return SaveFormat.Xlsx;
		case GalnoRas.Assembly.FileFormat.Xlsm:
			return SaveFormat.Xlsm;
		case GalnoRas.Assembly.FileFormat.Xltx:
			return SaveFormat.Xltx;
		case GalnoRas.Assembly.FileFormat.Xltm:
			return SaveFormat.Xltm;
		case GalnoRas.Assembly.FileFormat.Xlam:
			return SaveFormat.Xlam;
		case GalnoRas.Assembly.FileFormat.Xlsb:
			return SaveFormat.Xlsb;
		case GalnoRas.Assembly.FileFormat.SpreadsheetML:
			return SaveFormat.SpreadsheetML;
		case GalnoRas.Assembly.FileFormat.Ods:
			return SaveFormat.Ods;
		case GalnoRas.Assembly.FileFormat.Html:
			return SaveFormat.Html;
		case GalnoRas.Assembly.FileFormat.Mhtml:
			return SaveFormat.MHtml;
		case GalnoRas.Assembly.FileFormat.Xps:
			return SaveFormat.Xps;
		case GalnoRas.Assembly.FileFormat.Pdf:
			return SaveFormat.Pdf;
		case GalnoRas.Assembly.FileFormat.Tiff:
			return SaveFormat.Tiff;
		default:
			return SaveFormat.Unknown;
		}
	}

	/// <summary>
	/// .tiff and .tif are tested through TextUtilities.EqualsCaseSensitive before falling back to
	/// FileFormatUtil.ExtensionToSaveFormat, so other spellings are left to the library.
	/// </summary>
	private static SaveFormat FromExtension(string ext)
	{
		if (TextUtilities.EqualsCaseSensitive(ext, ".tiff") || TextUtilities.EqualsCaseSensitive(ext, ".tif"))
		{
			return SaveFormat.Tiff;
		}
		return FileFormatUtil.ExtensionToSaveFormat(ext);
	}

	protected override void ApplyDocumentProperties(ByteBuilder master)
	{
		// Delegated by string key through the same invoker, passing this converter and the
		// builder.
		ResourceLoader5.GetInvoker().InvokeAction(ResourceLoader5.GetResourceStream(), "K:JR*R@'JK", new object[2]
		{
			this,
			master
		});
	}

	private static object InitializeRuntime()
	{
		return ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetResourceStream(), "YFM5VR@'JP", null);
	}

	/// <summary>
	/// Returns null in five cases: no format could be detected, with detection errors swallowed;
	/// the workbook settings are not hidden; there are no worksheets; the first sheet is not a
	/// chart sheet; or that sheet has no charts. Otherwise it returns a renderer for the first
	/// chart.
	/// </summary>
	internal static ChartImageRenderer ExtractChart(StreamSource4 source, object info)
	{
		Workbook workbook;
		using (SeekableStreamWrapper stream = new SeekableStreamWrapper(source.GetStream()))
		{
			object format = null;
			try
			{
				format = Instance.DetectSaveFormat(stream);
			}
			catch
			{
			}
			if (format == null)
			{
				return null;
			}
			// Rewinds after detection and calls MarkFinalized before loading. The loaded workbook
			// is then used after the using block has disposed the wrapper.
			stream.RewindToStart();
			stream.MarkFinalized();
			workbook = Instance.LoadWorkbook(stream, format, info);
		}
		if (!workbook.Settings.IsHidden)
		{
			return null;
		}
		if (workbook.Worksheets.Count == 0)
		{
			return null;
		}
		Worksheet worksheet = workbook.Worksheets[0];
		if (worksheet.Type != SheetType.Chart)
		{
			return null;
		}
		if (worksheet.Charts.Count == 0)
		{
			return null;
		}
		return new ChartImageRenderer(worksheet.Charts[0]);
	}

	/// <summary>
	/// The flag lives in static WorkbookSaver members, not in this instance, so reading or writing
	/// it is shared beyond this converter.
	/// </summary>
	protected override bool ReadEnabledFlag()
	{
		return WorkbookSaver.IsGlobalEnabled();
	}

	protected override void WriteEnabledFlag(bool value)
	{
		WorkbookSaver.SetGlobalEnabled(value);
	}
}
