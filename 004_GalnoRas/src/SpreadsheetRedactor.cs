/*
 * Loads a spreadsheet from a stream into the single workbook field and exposes redaction,
 * metadata, rasterization and page-info operations on it. Every method other than Dispose reads
 * that field, so Load must succeed first. Load picks a format through DetectLoadFormat, which
 * tries library sniffing, then a name-to-format table, then content sniffing. The text and comment
 * redactions create a RedactionContext per call that collects user rejections and license rules,
 * then turn it into the returned RedactionResult. Rasterize goes through a PDF in memory, and
 * GetDocumentInfo renders every page to an image to read its size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;

internal sealed class SpreadsheetRedactor : DocumentFormatInstance, ITextualFormatInstance, IDisposable, IRasterizableDocument, ICellularFormatInstance, IMetadataAccess, IAnnotatedDocument, IPreviewable, IPaginatedDocument
{
	/// <summary>
	/// Set only by Load, and replaced on each successful call.
	/// </summary>
	private Aspose.Cells.Workbook workbook;

	public void Dispose()
	{
		// The null check lets Dispose run on an instance whose Load never succeeded.
		if (workbook != null)
		{
			workbook.Dispose();
		}
	}

	public override void Load(Stream stream)
	{
		try
		{
			Aspose.Cells.TxtLoadOptions loadOptions = new Aspose.Cells.TxtLoadOptions(DetectLoadFormat(stream));
			// With numeric conversion off, text that looks like a number stays text when the sheet
			// is read.
			loadOptions.ConvertNumericData = false;
			if (!string.IsNullOrEmpty(Password))
			{
				loadOptions.Password = Password;
			}
			// The field and the granted-access flag change only after this call returns, so a
			// failed load leaves the previous state in place.
			Aspose.Cells.Workbook loaded = WorkbookLoader.LoadWorkbook(stream, loadOptions);
			workbook = loaded;
			SetAccessGranted(true);
			GalnoRas.Redaction.Metered.ReportProcessedBytes(stream.Length);
			ReportMeteredUsage(stream.Length);
		}
		catch (Aspose.Cells.CellsException ex)
		{
			// A wrong password is recognised only by this message text. No password at all gives
			// PasswordRequiredException, and a wrong one gives IncorrectPasswordException. Any
			// other library error becomes InvalidOperationException wrapping the original.
			if (ex.Message.Contains("Invalid password"))
			{
				SetAccessGranted(false);
				if (string.IsNullOrEmpty(Password))
				{
					throw new PasswordRequiredException();
				}
				throw new IncorrectPasswordException();
			}
			throw new System.InvalidOperationException("Failed to open document", ex);
		}
	}

	/// <summary>
	/// Detection order: the library's own sniffing, then the lowercased document name, then content
	/// sniffing for CSV or GARVIRA. Any other sniffing result leaves the format Unknown.
	/// </summary>
	private Aspose.Cells.LoadFormat DetectLoadFormat(Stream stream)
	{
		// The password is passed to sniffing only when one is set, since encrypted files can need
		// it for detection.
		Aspose.Cells.FileFormatInfo formatInfo = ((!string.IsNullOrEmpty(Password)) ? Aspose.Cells.FileFormatUtil.DetectFileFormat(stream, Password) : Aspose.Cells.FileFormatUtil.DetectFileFormat(stream));
		// This format value is mapped straight to Numbers before the Unknown fallback runs.
		if (formatInfo.FileFormatType == (Aspose.Cells.FileFormatType)56)
		{
			return Aspose.Cells.LoadFormat.Numbers;
		}
		if (formatInfo.LoadFormat == Aspose.Cells.LoadFormat.Unknown)
		{
			Aspose.Cells.LoadFormat loadFormat = Aspose.Cells.LoadFormat.Unknown;
			if (!string.IsNullOrEmpty(GetDocumentName()))
			{
				// The name is lowercased so that the lookup in the table matches the lowercase
				// keys.
				loadFormat = GetLoadFormatByExtension(GetDocumentName().ToLower());
			}
			if (loadFormat == Aspose.Cells.LoadFormat.Unknown)
			{
				FormatDetector detector = new FormatDetector(stream);
				// Only the Csv and Garvira results are mapped. Any other result leaves loadFormat
				// Unknown.
				switch (detector.Detect())
				{
				case DetectionResult2.Csv:
					loadFormat = Aspose.Cells.LoadFormat.Csv;
					break;
				case DetectionResult2.Garvira:
					loadFormat = Aspose.Cells.LoadFormat.TabDelimited;
					break;
				}
			}
			return loadFormat;
		}
		return formatInfo.LoadFormat;
	}

	/// <summary>
	/// Looks the argument up as an exact key, so case and the whole string must match. Both .xlsx
	/// and .xlsm load as Xlsx, and anything not in the table yields Unknown.
	/// </summary>
	private static Aspose.Cells.LoadFormat GetLoadFormatByExtension(string extension)
	{
		Dictionary<string, Aspose.Cells.LoadFormat> dictionary = new Dictionary<string, Aspose.Cells.LoadFormat>
		{
			{ ".xlsx", Aspose.Cells.LoadFormat.Xlsx },
			{ ".xlsm", Aspose.Cells.LoadFormat.Xlsx },
			{ ".xls", Aspose.Cells.LoadFormat.Excel97To2003 },
			{ ".xlsb", Aspose.Cells.LoadFormat.Xlsb },
			{ ".ods", Aspose.Cells.LoadFormat.Ods },
			{ ".csv", Aspose.Cells.LoadFormat.Csv },
			{ ".tab", Aspose.Cells.LoadFormat.TabDelimited },
			{ ".numbers", Aspose.Cells.LoadFormat.Numbers }
		};
		if (dictionary.ContainsKey(extension))
		{
			return dictionary[extension];
		}
		return Aspose.Cells.LoadFormat.Unknown;
	}

	private void ReplaceInCells(Regex regex, ReplacementOptions options, Aspose.Cells.LookInType lookInType, RedactionContext context)
	{
		Aspose.Cells.FindOptions findOptions = new Aspose.Cells.FindOptions();
		// Matching uses Contains with a regex key, so any cell whose text has a match is found,
		// not only whole-cell matches.
		findOptions.ConvertNumericData = true;
		findOptions.LookAtType = Aspose.Cells.LookAtType.Contains;
		findOptions.LookInType = lookInType;
		findOptions.RegexKey = true;
		Aspose.Cells.Cell cell;
		string pattern = RegexPatternInfo.BuildPattern(regex, false);
		foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
		{
			// A null start cell starts the search at the top of the sheet. Each later Find starts
			// after the cell just handled, and the loop ends when Find returns null.
			cell = item.Cells.Find(pattern, null, findOptions);
			while (cell != null)
			{
				ReplaceInCell(cell, regex, options, context, lookInType);
				cell = item.Cells.Find(pattern, cell, findOptions);
			}
			// The column index -1 makes IsInColumn accept every hyperlink on the sheet.
			ReplaceInHyperlinks(item, regex, options.Replacement, context, -1);
		}
	}

	public RedactionResult ReplaceText(Regex regex, ReplacementOptions options)
	{
		RedactionContext context = new RedactionContext();
		try
		{
			// Values are searched first and formulas second, with one context, so the result
			// counts both passes.
			ReplaceInCells(regex, options, Aspose.Cells.LookInType.Values, context);
			ReplaceInCells(regex, options, Aspose.Cells.LookInType.OnlyFormulaCells, context);
		}
		catch (Exception ex)
		{
			// Any exception stops the remaining work and becomes a Failed result carrying the
			// exception text. Changes already made stay in the workbook.
			return RedactionResult.Failed(ex.ToString());
		}
		return context.BuildRedactionResult();
	}

	public override void Save(Stream stream)
	{
		// Auto lets the library choose the save format.
		workbook.Save(stream, Aspose.Cells.SaveFormat.Auto);
		GalnoRas.Redaction.Metered.ReportProcessedBytes(stream.Length);
	}

	public void Rasterize(Stream outputStream)
	{
		Rasterize(outputStream, new RasterizationOptions());
	}

	public void Rasterize(Stream outputStream, RasterizationOptions options)
	{
		using (Stream pdfStream = new MemoryStream())
		{
			foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
			{
				// The orientation change stays on the workbook, so a later Save writes it too.
				item.PageSetup.Orientation = Aspose.Cells.PageOrientationType.Landscape;
			}
			// Formulas are recalculated first so the PDF shows current results after replacements.
			workbook.CalculateFormula();
			workbook.Save(pdfStream, Aspose.Cells.SaveFormat.Pdf);
			// The PDF stream is rewound because Save leaves its position at the end.
			pdfStream.Seek(0L, SeekOrigin.Begin);
			PdfRedactor.RedactStreamToRaster(pdfStream, outputStream, options);
			GalnoRas.Redaction.Metered.ReportProcessedBytes(outputStream.Length);
		}
	}

	/// <summary>
	/// The comparison ignores case and the first match wins. A name that matches no sheet yields 0,
	/// the same as the first sheet.
	/// </summary>
	public int GetSheetIndex(string worksheetName)
	{
		int num = 0;
		while (num < workbook.Worksheets.Count)
		{
			if (string.Compare(workbook.Worksheets[num].Name, worksheetName, ignoreCase: true) != 0)
			{
				num++;
				continue;
			}
			return num;
		}
		return 0;
	}

	public RedactionResult ReplaceInColumn(Regex regex, string replacement, int columnIndex)
	{
		RedactionContext context = new RedactionContext();
		foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
		{
			// When the rules deny document text, every sheet is skipped and the result comes from
			// an empty context.
			if (!context.GetRules().Allows(LicenseLevel2.DocumentText))
			{
				continue;
			}
			// Every sheet shares one context, so each call's BuildRedactionResult covers all
			// sheets handled so far.
			RedactionResult redactionResult = ReplaceInWorksheetColumn(regex, replacement, columnIndex, item, context);
			if (redactionResult.Status == RedactionStatus.Failed)
			{
				// The first Failed result is returned at once, and later sheets are not processed.
				return redactionResult;
			}
			context.SetUserRejected(redactionResult.Status == RedactionStatus.PartiallyApplied);
		}
		return context.BuildRedactionResult();
	}

	public RedactionResult ReplaceInColumn(Regex regex, string replacement, int columnIndex, int worksheetIndex)
	{
		RedactionContext context = new RedactionContext();
		// Unlike the overload above, this one skips the license check here and handles one sheet
		// only.
		Aspose.Cells.Worksheet sheet = workbook.Worksheets[worksheetIndex];
		return ReplaceInWorksheetColumn(regex, replacement, columnIndex, sheet, context);
	}

	private RedactionResult ReplaceInWorksheetColumn(Regex regex, string replacement, int columnIndex, Aspose.Cells.Worksheet worksheet, RedactionContext context)
	{
		Aspose.Cells.FindOptions findOptions = new Aspose.Cells.FindOptions();
		findOptions.ConvertNumericData = true;
		findOptions.LookAtType = Aspose.Cells.LookAtType.Contains;
		findOptions.LookInType = Aspose.Cells.LookInType.Values;
		findOptions.RegexKey = true;
		string pattern = RegexPatternInfo.BuildPattern(regex, false);
		Aspose.Cells.Cell cell = null;
		Aspose.Cells.Cell cell2;
		// The whole sheet is searched and hits outside the column are ignored. The search still
		// moves past them, since every hit, matching or not, becomes the next start cell.
		do
		{
			cell2 = worksheet.Cells.Find(pattern, cell, findOptions);
			if (cell2 != null && cell2.Column == columnIndex)
			{
				ReplaceInCell(cell2, regex, new ReplacementOptions(replacement), context, Aspose.Cells.LookInType.Values);
			}
			cell = cell2;
		}
		while (cell2 != null);
		// Hyperlinks count as in the column when their area spans it, for example column 3 within
		// columns 2 to 4.
		ReplaceInHyperlinks(worksheet, regex, replacement, context, columnIndex);
		return context.BuildRedactionResult();
	}

	private void ReplaceInCell(Aspose.Cells.Cell cell, Regex regex, ReplacementOptions options, RedactionContext context, Aspose.Cells.LookInType lookInType)
	{
		// Formula cells are rewritten in their formula text, and all other cells in the string
		// form of their value.
		string text = ((lookInType == Aspose.Cells.LookInType.OnlyFormulaCells) ? cell.Formula : ((object)cell.Value).ToString());
		// When the action type has value 0, the builder gets the replacement string. Otherwise it
		// gets the cell's font with no replacement text.
		RedactionTextBuilder builder = ((options.ActionType == 0) ? PortionRedactionFactory.Create(text, regex, options.Replacement, context.GetRules(), LicenseLevel2.DocumentText) : PortionRedactionFactory.Create(text, GetCellFont(cell), regex, context.GetRules(), LicenseLevel2.DocumentText));
		// Apply returns false when the callback declines, and that marks the context as
		// user-rejected.
		context.SetUserRejected(!builder.Apply(new RedactionTextBuilder.RedactionCallback(IsRedactionAccepted), RedactionType.Text));
		if (lookInType == Aspose.Cells.LookInType.OnlyFormulaCells)
		{
			// Formula cells return here, so box colouring applies only to value cells.
			cell.Formula = builder.ToString();
			return;
		}
		cell.Value = builder.ToString();
		if (options.ActionType == ReplacementType.DrawBox)
		{
			foreach (TextReplacement item in builder.GetReplacements())
			{
				// Each replaced span is coloured by its index and the length of its replacement
				// text in the new value.
				cell.Characters(item.Index, item.Replacement.Length).Font.Color = options.BoxColor;
			}
		}
	}

	private void ReplaceInHyperlinks(Aspose.Cells.Worksheet worksheet, Regex regex, string replacement, RedactionContext context, int columnIndex)
	{
		// Display text, address and screen tip are each redacted on their own, so one hyperlink
		// can add up to three matches.
		foreach (Aspose.Cells.Hyperlink hyperlink in worksheet.Hyperlinks)
		{
			if (IsInColumn(columnIndex, hyperlink.Area))
			{
				hyperlink.TextToDisplay = ReplaceInString(hyperlink.TextToDisplay, regex, replacement, context);
				hyperlink.Address = ReplaceInString(hyperlink.Address, regex, replacement, context);
				hyperlink.ScreenTip = ReplaceInString(hyperlink.ScreenTip, regex, replacement, context);
			}
		}
	}

	/// <summary>
	/// Any negative index matches every area. Otherwise the column must lie between
	/// StartColumn and EndColumn inclusive.
	/// </summary>
	private bool IsInColumn(int columnIndex, Aspose.Cells.CellArea area)
	{
		// IsInColumn(-1, area) is true for any area, and IsInColumn(5, columns 2 to 4) is false.
		if (columnIndex < 0)
		{
			return true;
		}
		if (columnIndex < area.StartColumn)
		{
			return false;
		}
		return columnIndex <= area.EndColumn;
	}

	private string ReplaceInString(string text, Regex regex, string replacement, RedactionContext context)
	{
		// Null, empty or non-matching text comes back unchanged, and the context is not touched.
		if (!string.IsNullOrEmpty(text) && regex.IsMatch(text))
		{
			ConversionState state = RunRegexRedaction(text, regex, replacement, context.GetRules(), RedactionType.Text);
			context.SetUserRejected(state.GetEnabled());
			return state.GetLabel();
		}
		return text;
	}

	private System.Drawing.Font GetCellFont(Aspose.Cells.Cell cell)
	{
		Aspose.Cells.Font cellFont = cell.GetStyle().Font;
		FontStyle style = FontStyle.Regular;
		// Only one style is kept, in the order italic, bold, underline, strikeout. A bold italic
		// font becomes Italic alone.
		if (cellFont.IsItalic)
		{
			style = FontStyle.Italic;
		}
		else if (cellFont.IsBold)
		{
			style = FontStyle.Bold;
		}
		else if (cellFont.Underline != Aspose.Cells.FontUnderlineType.None)
		{
			style = FontStyle.Underline;
		}
		else if (cellFont.IsStrikeout)
		{
			style = FontStyle.Strikeout;
		}
		// The size is narrowed to float for System.Drawing.
		return new System.Drawing.Font(cellFont.Name, (float)cellFont.Size, style);
	}

	public MetadataCollection GetMetadata()
	{
		MetadataCollection metadata = new MetadataCollection();
		Aspose.Cells.Properties.DocumentProperty property;
		MetadataItem metadataItem;
		// Names of MetadataFilters members, used to tag properties whose names equal one of them.
		List<string> filterNames = new List<string>(Enum.GetNames(typeof(MetadataFilters)));
		foreach (Aspose.Cells.Properties.DocumentProperty item in workbook.BuiltInDocumentProperties)
		{
			// The built-in Version property is left out of the collection.
			if (!(item.Name == "Version"))
			{
				property = item;
				metadataItem = new MetadataItem();
				metadataItem.IsCustom = false;
				metadataItem.OriginalName = property.Name;
				metadataItem.Values = new List<string> { property.ToString() };
				MetadataItem builtInItem = metadataItem;
				// A property named like a MetadataFilters member gets that member as its filter.
				// Any other name gets None.
				builtInItem.Filter = (filterNames.Contains(property.Name) ? ((MetadataFilters)Enum.Parse(typeof(MetadataFilters), property.Name)) : MetadataFilters.None);
				metadata.Add(builtInItem.DictionaryKey, builtInItem);
			}
		}
		// Custom properties get the same name-to-filter tagging but are marked IsCustom, which
		// ChangeMetadata uses to pick the collection.
		foreach (Aspose.Cells.Properties.DocumentProperty item2 in workbook.CustomDocumentProperties)
		{
			metadataItem = new MetadataItem();
			metadataItem.IsCustom = true;
			metadataItem.OriginalName = item2.Name;
			metadataItem.Values = new List<string> { item2.ToString() };
			MetadataItem customItem = metadataItem;
			customItem.Filter = (filterNames.Contains(item2.Name) ? ((MetadataFilters)Enum.Parse(typeof(MetadataFilters), item2.Name)) : MetadataFilters.None);
			metadata.Add(customItem.DictionaryKey, customItem);
		}
		return metadata;
	}

	public RedactionResult ChangeMetadata(MetadataItem metadataItem)
	{
		Aspose.Cells.Properties.DocumentProperty item;
		try
		{
			// OriginalName selects the property in the collection chosen by IsCustom.
			Aspose.Cells.Properties.DocumentProperty documentProperty = (metadataItem.IsCustom ? ((Aspose.Cells.Properties.DocumentPropertyCollection)workbook.CustomDocumentProperties)[metadataItem.OriginalName] : ((Aspose.Cells.Properties.DocumentPropertyCollection)workbook.BuiltInDocumentProperties)[metadataItem.OriginalName]);
			item = documentProperty;
			// Parse errors from the conversion are caught below and returned as Failed.
			item.Value = ConvertPropertyValue(item.Type, metadataItem.ActualValue);
		}
		catch (Exception ex)
		{
			return RedactionResult.Failed(ex.ToString());
		}
		return RedactionResult.Successful();
	}

	public override bool PerformBinaryCheck(Stream binaryFile)
	{
		// DetectLoadFormat supplies the answer, so a file counts as valid when any step of the
		// detection chain finds a format.
		return DetectLoadFormat(binaryFile) != Aspose.Cells.LoadFormat.Unknown;
	}

	private object ConvertPropertyValue(Aspose.Cells.Properties.PropertyType propertyType, string value)
	{
		// Empty input gives defaults: Boolean false, DateTime.MinValue, Double NaN, Number 0.
		// String and any other type keep the text as given. Non-empty text is parsed with the
		// current culture, so "12" becomes the int 12 for Number.
		Aspose.Cells.Properties.PropertyType type = propertyType;
		if (type != Aspose.Cells.Properties.PropertyType.Boolean)
		{
			if (type != Aspose.Cells.Properties.PropertyType.DateTime)
			{
				if (type != Aspose.Cells.Properties.PropertyType.Double)
				{
					if (type != Aspose.Cells.Properties.PropertyType.Number)
					{
						if (type != Aspose.Cells.Properties.PropertyType.String)
						{
							return value;
						}
						return value;
					}
					return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
				}
				return string.IsNullOrEmpty(value) ? double.NaN : double.Parse(value);
			}
			return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value);
		}
		return bool.Parse(string.IsNullOrEmpty(value) ? "false" : value);
	}

	public RedactionResult RedactAnnotation(Regex regex, string replacement)
	{
		RedactionContext context = new RedactionContext();
		try
		{
			foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
			{
				foreach (Aspose.Cells.Comment item2 in item.Comments)
				{
					// Every note is run through the redaction and written back, including notes
					// with no match.
					ConversionState state = RunRegexRedaction(item2.Note, regex, replacement, context.GetRules(), RedactionType.Annotation);
					item2.Note = state.GetLabel();
					context.SetUserRejected(state.GetEnabled());
				}
			}
		}
		catch (Exception ex)
		{
			return RedactionResult.Failed(ex.ToString());
		}
		return context.BuildRedactionResult();
	}

	public RedactionResult DeleteAnnotations(Regex regex)
	{
		RedactionContext context = new RedactionContext();
		try
		{
			foreach (Aspose.Cells.Worksheet item in workbook.Worksheets)
			{
				// A snapshot is iterated so that RemoveAt during the loop leaves the enumerated
				// collection unchanged.
				foreach (Aspose.Cells.Comment item2 in ToList(item.Comments))
				{
					if (!string.IsNullOrEmpty(item2.Note) && regex.IsMatch(item2.Note))
					{
						bool flag = IsRedactionAccepted(new RedactionDescription(RedactionType.Annotation, RedactionActionType.Deletion, item2.Note));
						// A comment is removed only when the user accepts and the rules allow
						// annotation deletion.
						if (context.GetRules().AllowsDeletion(LicenseLevel2.Annotation) && flag)
						{
							item.Comments.RemoveAt(item2.Row, item2.Column);
						}
						// Only a user refusal is recorded. A deletion blocked by the rules is
						// skipped silently.
						context.SetUserRejected(!flag);
					}
				}
			}
		}
		catch (Exception ex)
		{
			return RedactionResult.Failed(ex.ToString());
		}
		return context.BuildRedactionResult();
	}

	private List<Aspose.Cells.Comment> ToList(Aspose.Cells.CommentCollection comments)
	{
		List<Aspose.Cells.Comment> list = new List<Aspose.Cells.Comment>();
		foreach (Aspose.Cells.Comment item in comments)
		{
			list.Add(item);
		}
		return list;
	}

	public void GeneratePreview(PreviewOptions options)
	{
		// The renderer works on the current workbook, so it shows any redactions already applied.
		new PreviewRenderer3(options, workbook).Render();
	}

	public IDocumentInfo GetDocumentInfo()
	{
		DocumentInfoBuilder documentInfo = new DocumentInfoBuilder();
		documentInfo.SetFileType(MapFileType(workbook.FileFormat));
		documentInfo.SetSize(GetInputLength());
		Aspose.Cells.Rendering.ImageOrPrintOptions options = new Aspose.Cells.Rendering.ImageOrPrintOptions();
		// Each page is rendered only to read its pixel size. The image type and print settings
		// decide that size.
		options.ImageType = (Aspose.Cells.Drawing.ImageType)6;
		options.PrintingPage = Aspose.Cells.PrintingPageType.Default;
		for (int i = 0; i < workbook.Worksheets.Count; i++)
		{
			Aspose.Cells.Rendering.SheetRender render = new Aspose.Cells.Rendering.SheetRender(workbook.Worksheets[i], options);
			for (int j = 0; j < render.PageCount; j++)
			{
				GalnoRas.Redaction.PageInfo pageInfo = new GalnoRas.Redaction.PageInfo();
				// Numbering runs across sheets. If the first sheet has 2 pages, the second sheet's
				// first page is 3.
				pageInfo.PageNumber = documentInfo.Pages.Count + 1;
				using (Stream imageStream = new MemoryStream())
				{
					render.ToImage(j, imageStream);
					// The stream is rewound so the loader reads the image from its start.
					imageStream.Seek(0L, SeekOrigin.Begin);
					SelneNo.Image image = ImageLoader10.LoadImageFromStream(imageStream);
					pageInfo.Height = image.Height;
					pageInfo.Width = image.Width;
				}
				documentInfo.Pages.Add(pageInfo);
			}
		}
		return documentInfo;
	}

	internal FileType MapFileType(Aspose.Cells.FileFormatType fileFormatType)
	{
		// Several library format values are listed only as numbers. Any value not handled here
		// gives Unknown.
		switch (fileFormatType)
		{
		case Aspose.Cells.FileFormatType.TabDelimited:
			// Tab-delimited input maps to GARVIRA, the same pairing DetectLoadFormat uses in
			// reverse.
			return FileType.GARVIRA;
		case Aspose.Cells.FileFormatType.Excel97To2003:
		case (Aspose.Cells.FileFormatType)22:
		case (Aspose.Cells.FileFormatType)23:
		case (Aspose.Cells.FileFormatType)24:
		case (Aspose.Cells.FileFormatType)25:
			return FileType.XLS;
		case Aspose.Cells.FileFormatType.Xlsb:
			return FileType.XLSB;
		case Aspose.Cells.FileFormatType.Xlsm:
			return FileType.XLSM;
		case Aspose.Cells.FileFormatType.Xlsx:
		// Template, add-in and macro-template formats all report as XLSX. Xlsm alone gets XLSM.
		case Aspose.Cells.FileFormatType.Xltx:
		case Aspose.Cells.FileFormatType.Xltm:
		case Aspose.Cells.FileFormatType.Xlam:
		case (Aspose.Cells.FileFormatType)15:
		case (Aspose.Cells.FileFormatType)52:
			return FileType.XLSX;
		case Aspose.Cells.FileFormatType.Csv:
			return FileType.CSV;
		case Aspose.Cells.FileFormatType.Ods:
			return FileType.ODS;
		default:
			// The same value that DetectLoadFormat maps to Numbers is checked here to report
			// NUMBERS.
			if (fileFormatType == (Aspose.Cells.FileFormatType)56)
			{
				return FileType.NUMBERS;
			}
			return FileType.Unknown;
		}
	}
}
