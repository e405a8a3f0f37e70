/*
 * Turns the HTML content of an editable document into a spreadsheet with Aspose.Cells, either as a
 * standalone workbook or merged into an existing one. Both paths load the content as a UTF-8 HTML
 * stream whose linked resources come from a provider built over the document. They then apply
 * optional worksheet protection and a workbook password, and save in the format chosen by
 * CreateSaveOptions. Sxc has no options object and is saved through the format-only overload
 * instead. IsSupportedSpreadsheet separately reports whether a stream is recognized as a
 * spreadsheet at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Cells;
using GalnoRas.Editor;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Options;

internal static partial class SpreadsheetDocumentConverter
{
	/// <summary>
	/// The workbook and then the content stream are disposed in finally blocks, so both are
	/// released even when loading or saving throws.
	/// </summary>
	internal static void SaveEditableDocument(EditableDocument spreadsheetContainer, Stream result, SpreadsheetSaveOptions saveOptions)
	{
		HtmlLoadOptions htmlLoadOptions = new HtmlLoadOptions(LoadFormat.Html);
		((AbstractTextLoadOptions)htmlLoadOptions).KeepPrecision = true;
		htmlLoadOptions.StreamProvider = new ResourceStreamProvider(spreadsheetContainer);
		SpreadsheetDocumentConverter.ConfigureLoadOptions((LoadOptions)htmlLoadOptions);
		MemoryStream memoryStream = SpreadsheetDocumentConverter.CreateContentStream(spreadsheetContainer.GetContent());
		try
		{
			Workbook workbook = new Workbook((Stream)memoryStream, (LoadOptions)htmlLoadOptions);
			try
			{
				// Protection is applied only to the first worksheet of the loaded workbook, and
				// the workbook password only when it is non-empty.
				SpreadsheetDocumentConverter.ApplyWorksheetProtection(workbook.Worksheets[0], saveOptions);
				if (!string.IsNullOrEmpty(saveOptions.Password))
				{
					workbook.Settings.Password = saveOptions.Password;
				}
				// A null result is expected only for Sxc; any other format returning null is
				// treated as an internal inconsistency and throws.
				SaveOptions saveOptions2 = SpreadsheetDocumentConverter.CreateSaveOptions(saveOptions);
				if (saveOptions2 != null)
				{
					workbook.Save(result, saveOptions2);
				}
				else if (saveOptions.OutputFormat == SpreadsheetFormats.Sxc)
				{
					workbook.Save(result, (SaveFormat)60);
				}
				else
				{
					throw new InvalidOperationException(string.Format("Internal error - Unexpected combination of NULL save options and format '{0}'", saveOptions.OutputFormat.Name));
				}
			}
			finally
			{
				((IDisposable)workbook).Dispose();
			}
		}
		finally
		{
			if (memoryStream != null)
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
	}

	/// <summary>
	/// The destination is loaded with format auto-detection plus the password and memory setting
	/// from loadOptions (defaults when null). The merged workbook is written to result, not back to
	/// destination.
	/// </summary>
	internal static void MergeIntoWorkbook(Stream destination, EditableDocument document, Stream result, SpreadsheetSaveOptions saveOptions, SpreadsheetLoadOptions loadOptions)
	{
		if (loadOptions == null)
		{
			loadOptions = new SpreadsheetLoadOptions();
		}
		HtmlLoadOptions htmlLoadOptions = new HtmlLoadOptions(LoadFormat.Html);
		((AbstractTextLoadOptions)htmlLoadOptions).KeepPrecision = true;
		htmlLoadOptions.StreamProvider = new ResourceStreamProvider(document);
		SpreadsheetDocumentConverter.ConfigureLoadOptions((LoadOptions)htmlLoadOptions);
		LoadOptions loadOptions2 = new LoadOptions(LoadFormat.Auto);
		if (!string.IsNullOrEmpty(loadOptions.Password))
		{
			loadOptions2.Password = loadOptions.Password;
		}
		loadOptions2.MemorySetting = (loadOptions.OptimizeMemoryUsage ? MemorySetting.MemoryPreference : MemorySetting.Normal);
		SpreadsheetDocumentConverter.ConfigureLoadOptions(loadOptions2);
		MemoryStream memoryStream = SpreadsheetDocumentConverter.CreateContentStream(document.GetContent());
		try
		{
			Workbook workbook = new Workbook((Stream)memoryStream, (LoadOptions)htmlLoadOptions);
			try
			{
				Worksheet worksheet = workbook.Worksheets[0];
				Workbook workbook2 = new Workbook(destination, loadOptions2);
				try
				{
					// The output password comes from saveOptions, while the password that opens
					// the destination comes from loadOptions.
					if (!string.IsNullOrEmpty(saveOptions.Password))
					{
						workbook2.Settings.Password = saveOptions.Password;
					}
					Worksheet worksheet2;
					int num;
					int num2;
					if (saveOptions.InsertAsNewWorksheet)
					{
						// Positive WorksheetNumber is 1-based; zero or negative counts from the
						// end. For insertion with 3 sheets, 0 gives 4 and -1 gives 3, and both end
						// at index 3 after the last sheet; -2 gives 2, just before the last sheet.
						if (saveOptions.WorksheetNumber > 0)
						{
							num = saveOptions.WorksheetNumber - 1;
						}
						else
						{
							num = workbook2.Worksheets.Count + saveOptions.WorksheetNumber + 1;
						}
						if (num < 0)
						{
							num = 0;
						}
						if (num > workbook2.Worksheets.Count)
						{
							num = workbook2.Worksheets.Count;
						}
						// The new sheet is added, filled with a copy of the source sheet, and
						// moved only if Add did not already place it at the target index.
						num2 = workbook2.Worksheets.Add();
						worksheet2 = workbook2.Worksheets[num2];
						worksheet2.Copy(worksheet);
						if (num2 != num)
						{
							worksheet2.MoveTo(num);
						}
					}
					else
					{
						// Overwrite case with 3 sheets: 0 and -1 both give index 2, the last
						// sheet; -3 gives 0; 5 is clamped to 2, and anything below -3 is clamped
						// to 0.
						if (saveOptions.WorksheetNumber > 0)
						{
							num = saveOptions.WorksheetNumber - 1;
						}
						else
						{
							num = workbook2.Worksheets.Count + saveOptions.WorksheetNumber;
						}
						if (num >= workbook2.Worksheets.Count)
						{
							num = workbook2.Worksheets.Count - 1;
						}
						if (num < 0)
						{
							num = 0;
						}
						worksheet2 = workbook2.Worksheets[num];
						// The chosen sheet keeps its position but takes the source sheet's
						// content.
						worksheet2.Copy(worksheet);
					}
					// The inserted or overwritten sheet becomes active and is the only sheet that
					// gets protection.
					workbook2.Worksheets.ActiveSheetIndex = num;
					SpreadsheetDocumentConverter.ApplyWorksheetProtection(worksheet2, saveOptions);
					SaveOptions saveOptions2 = SpreadsheetDocumentConverter.CreateSaveOptions(saveOptions);
					if (saveOptions2 != null)
					{
						workbook2.Save(result, saveOptions2);
					}
					else if (saveOptions.OutputFormat == SpreadsheetFormats.Sxc)
					{
						workbook2.Save(result, (SaveFormat)60);
					}
					else
					{
						throw new InvalidOperationException(string.Format("Internal error - Unexpected combination of NULL save options and format '{0}'", saveOptions.OutputFormat.Name));
					}
				}
				finally
				{
					((IDisposable)workbook2).Dispose();
				}
			}
			finally
			{
				((IDisposable)workbook).Dispose();
			}
		}
		finally
		{
			if (memoryStream != null)
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
	}

	internal static bool IsSupportedSpreadsheet(Stream document, string documentPassword)
	{
		if (document == null)
		{
			throw new ArgumentNullException("document");
		}
		FileFormatInfo info;
		try
		{
			// Any exception during detection yields false instead of propagating; otherwise only a
			// recognized load format counts as supported.
			FileFormatInfo fileFormatInfo = FileFormatUtil.DetectFileFormat(document, documentPassword);
			info = fileFormatInfo;
		}
		catch (Exception)
		{
			return false;
		}
		return info.LoadFormat != LoadFormat.Unknown;
	}

	private static void ApplyWorksheetProtection(Worksheet sheet, SpreadsheetSaveOptions saveOptions)
	{
		// Three early exits: no protection settings, an empty password, or type None, so
		// protection is never applied without a password.
		if (saveOptions.WorksheetProtection == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(saveOptions.WorksheetProtection.Password))
		{
			return;
		}
		if (saveOptions.WorksheetProtection.ProtectionType == WorksheetProtectionType.None)
		{
			return;
		}
		ProtectionType protectionType = SpreadsheetDocumentConverter.ToProtectionType(saveOptions.WorksheetProtection.ProtectionType);
		sheet.Protect(protectionType, saveOptions.WorksheetProtection.Password, null);
	}

	private static MemoryStream CreateContentStream(string content)
	{
		MemoryStream memoryStream = new MemoryStream();
		// Encoding.UTF8 makes the writer emit a byte-order mark before the content. The writer is
		// flushed but not disposed, because disposing it would also close the memory stream the
		// caller still reads.
		StreamWriter streamWriter = new StreamWriter((Stream)memoryStream, Encoding.UTF8);
		streamWriter.Write(content);
		streamWriter.Flush();
		// Rewinds so the workbook reads from the start rather than from the end of what was
		// written.
		memoryStream.Position = 0L;
		return memoryStream;
	}

	/// <summary>
	/// Tests the output format against each known format in turn. Xls and Xlt get identical
	/// options, Garvira maps to tab-delimited text, and Sxc returns null for callers to handle; any
	/// other format throws, naming its name and extension.
	/// </summary>
	private static SaveOptions CreateSaveOptions(SpreadsheetSaveOptions saveOptions)
	{
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xls)
		{
			return new XlsSaveOptions((SaveFormat)32);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xlt)
		{
			return new XlsSaveOptions((SaveFormat)32);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xlsx)
		{
			return new OoxmlSaveOptions(SaveFormat.Xlsx);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xlsm)
		{
			return new OoxmlSaveOptions(SaveFormat.Xlsm);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xlsb)
		{
			return new XlsbSaveOptions();
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xltx)
		{
			return new OoxmlSaveOptions(SaveFormat.Xltx);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xltm)
		{
			return new OoxmlSaveOptions(SaveFormat.Xltm);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Xlam)
		{
			return new OoxmlSaveOptions(SaveFormat.Xlam);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.SpreadsheetML)
		{
			return new SpreadsheetML2003SaveOptions();
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Ods)
		{
			return new OdsSaveOptions(SaveFormat.Ods);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Fods)
		{
			return new OdsSaveOptions((SaveFormat)59);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Sxc)
		{
			return null;
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Dif)
		{
			return new DifSaveOptions();
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Csv)
		{
			return new TxtSaveOptions(SaveFormat.Csv);
		}
		if (saveOptions.OutputFormat == SpreadsheetFormats.Garvira)
		{
			return new TxtSaveOptions(SaveFormat.TabDelimited);
		}
		throw new InvalidOperationException(string.Format("Unknown value of 'Formats.SpreadsheetFormats' struct - {0} ({1})", saveOptions.OutputFormat.Name, saveOptions.OutputFormat.Extension));
	}

	/// <summary>
	/// One-to-one mapping except Window, which becomes Windows; an undefined enum value throws with
	/// both its name and its numeric value.
	/// </summary>
	private static ProtectionType ToProtectionType(WorksheetProtectionType type)
	{
		switch (type)
		{
		default:
			throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the Options.WorksheetProtectionType enumeration", type, (int)type));
		case WorksheetProtectionType.None:
			return ProtectionType.None;
		case WorksheetProtectionType.All:
			return ProtectionType.All;
		case WorksheetProtectionType.Contents:
			return ProtectionType.Contents;
		case WorksheetProtectionType.Objects:
			return ProtectionType.Objects;
		case WorksheetProtectionType.Scenarios:
			return ProtectionType.Scenarios;
		case WorksheetProtectionType.Structure:
			return ProtectionType.Structure;
		case WorksheetProtectionType.Window:
			return ProtectionType.Windows;
		}
	}
}
