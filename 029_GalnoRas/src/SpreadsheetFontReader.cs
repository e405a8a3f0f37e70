/*
 * Turns a workbook's fonts into font-info records, one per font in the same order. Each record
 * carries style, strikeout, underline, colour and charset, plus the font file's bytes and format
 * when a matching file is found. An empty font list logs a warning and returns an empty array.
 */
using GalnoRas.Viewer.Fonts;
using CellsFont = Aspose.Cells.Font;
using GalnoRas.Viewer.Logging;
using Aspose.Cells;
using System.Drawing;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Options;
using FontFormat = GalnoRas.Viewer.Fonts.FontFormat;

internal static class SpreadsheetFontReader
{
	internal static SpreadsheetFontInfo[] ReadFonts(Workbook workbook, ILogger logger)
	{
		var fonts = workbook.GetFonts();
		if (EnumerableExtensions.IsEmptySequence(fonts))
		{
			logger.Warning("GetFonts returned empty array");
			return new SpreadsheetFontInfo[0];
		}

		var spreadsheetFonts = new SpreadsheetFontInfo[fonts.Length];
		for (int i = 0; i < fonts.Length; i++)
		{
			var font = fonts[i];
			var fontStyle = new FontStyles(font.IsBold, font.IsItalic);
			byte[] fontData = null;
			// The lookup runs first with its last argument true and, only when that returns null,
			// again with false; if both miss, the data stays null and the format stays Unknown.
			var fileDataInfo = FontConfigs.GetFontFileDataInfo(font.Name, font.IsBold, font.IsItalic, true);
			if (fileDataInfo == null)
			{
				fileDataInfo = FontConfigs.GetFontFileDataInfo(font.Name, font.IsBold, font.IsItalic, false);
			}
			var fontFormat = FontFormat.Unknown;
			if (fileDataInfo != null)
			{
				fontData = fileDataInfo.Data;
				fontFormat = ToFontFormat(fileDataInfo.FormatType);
			}

			// Any underline type other than None counts as underlined.
			var fontInfo = new SpreadsheetFontInfo(
				font.Name,
				fontStyle,
				font.IsStrikeout,
				font.Underline != FontUnderlineType.None,
				Argb32Color.FromArgb(font.ArgbColor),
				font.Charset,
				fontData,
				fontFormat);

			spreadsheetFonts[i] = fontInfo;
		}

		return spreadsheetFonts;
	}

	/// <summary>
	/// File format types other than TTF, OTF and TTC map to Unknown.
	/// </summary>
	private static FontFormat ToFontFormat(FontFileFormatType fileFormatType)
	{
		switch (fileFormatType)
		{
			case FontFileFormatType.Ttf:
				return FontFormat.TrueType;
			case FontFileFormatType.Otf:
				return FontFormat.OpenType;
			case FontFileFormatType.Ttc:
				return FontFormat.TrueTypeCollection;
			default:
				return FontFormat.Unknown;
		}
	}
}
