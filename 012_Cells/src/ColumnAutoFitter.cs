/*
 * Computes the pixel width each column in a block of rows and columns needs for its cell text,
 * then writes those widths, converted and capped at 255, back to the sheet's column records.
 * ApplyLayout stores the sheet and makes sure options is not null. It then runs AutoFitColumns,
 * which scans the rows, tracks the merged ranges covering each row, and raises a per-column entry
 * in requiredWidths. MeasureCellWidth chooses between measuring the text as one line and a wrap
 * search that finds the narrowest width fitting the row's line count. Plain unrotated cells may
 * instead be collected into per-font line groups, which are measured once after the scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ColumnAutoFitter
{
	public ColumnAutoFitter()
	{
	}

	/// <summary>
	/// Stores the sheet for every later helper, so it must run before any measuring method. When
	/// endRow - startRow exceeds 2 (e.g. rows 0 to 3), sheet.aiet gets a new marker and
	/// sheet.aigf() runs in finally, even if fitting throws; smaller blocks skip this.
	/// </summary>
	internal void ApplyLayout(Worksheet2 sheet, int startRow, int endRow, int startCol, int endCol, LayoutOptions options)
	{
		worksheet = sheet;
		// Replacing a null options with defaults means AutoFitColumns and the helpers below always
		// receive a non-null object.
		if (options == null)
		{
			options = new LayoutOptions();
		}
		if (endRow - startRow > 2)
		{
			sheet.aiet = new LayoutMarker(sheet, -1, -1);
			try
			{
				this.AutoFitColumns(startRow, endRow, startCol, endCol, options);
			}
			finally
			{
				sheet.aigf();
			}
		}
		else
		{
			this.AutoFitColumns(startRow, endRow, startCol, endCol, options);
		}
	}

	/// <summary>
	/// For a wrapping style (bmkt) with LongestLine mode, only the longest '\n' line is measured as
	/// one line. Other wrapping text goes through the line-fitting search, and non-wrapping text is
	/// measured whole.
	/// </summary>
	private int MeasureCellWidth(int rowIndex, CellValue2 cell, CellFormat7 style, string cellValue, bool hasDropdown, int indentWidth, Worksheet3 settings, LayoutOptions option)
	{
		bool wraps = style.bmkt();
		int result;
		if (wraps)
		{
			bool longestLineOnly = option.azkk() == LineMode.LongestLine;
			if (longestLineOnly)
			{
				string[] array = cellValue.Split(new char[]
				{
					'\n'
				});
				string text = array[0];
				// offset is where the chosen line starts in cellValue, so that rich-text sections
				// can be clipped to it. Example: "ab\ncdef" has position 3 after the separator,
				// and "cdef" is longer, so offset = 3. Ties keep the earlier line because the
				// comparison is strict.
				int offset = 0;
				int position = text.Length;
				for (int i = 1; i < array.Length; i++)
				{
					position++;
					bool longer = text.Length < array[i].Length;
					if (longer)
					{
						text = array[i];
						offset = position;
					}
					position += array[i].Length;
				}
				result = this.MeasureRichTextWidth(cell, style, text, offset, hasDropdown, indentWidth, settings);
			}
			else
			{
				result = this.MeasureWrappedTextWidth(rowIndex, cell, style, cellValue, hasDropdown, indentWidth);
			}
		}
		else
		{
			result = this.MeasureRichTextWidth(cell, style, cellValue, 0, hasDropdown, indentWidth, settings);
		}
		return result;
	}

	/// <summary>
	/// Builds runs for text starting at offset inside the full cell string and measures them. It
	/// then adds padding: four digit widths plus a margin for unrotated text, extra room for a
	/// dropdown, or a rotated bounding width for angled text.
	/// </summary>
	private int MeasureRichTextWidth(CellValue2 cell, CellFormat7 style, string text, int offset, bool hasDropdown, int indentWidth, Worksheet3 settings)
	{
		ArrayList runs = null;
		if (cell.akts == ValueKind11.String)
		{
			CellStyleRef styleRef = (CellStyleRef)cell.aktt;
			string fullText = styleRef.bjzw;
			int length = fullText.Length;
			// Here section.row is a start index and section.column a length. Each section that
			// overlaps [offset, end] adds a run clipped to the overlap, e.g. offset 3 and end 6
			// against section 0..4 gives Substring(3, 2). The break assumes sections arrive in
			// ascending order.
			if (styleRef.sbt())
			{
				ArrayList sections = ((RelocatableSection)(object)styleRef).SplitRanges(worksheet.aihd(), length, style.bmkp());
				runs = new ArrayList();
				int end = offset + text.Length - 1;
				foreach (LayoutCell section in sections)
				{
					TextRun2 run = new TextRun2();
					int last = section.row + section.column - 1;
					if (offset > last)
					{
						continue;
					}
					if (end < section.row)
					{
						break;
					}
					int first = offset > section.row ? offset : section.row;
					last = end < last ? end : last;
					run.bggv = fullText.Substring(first, last - first + 1);
					run.bggw = section.presenter == null ? style.bmko() : section.presenter;
					runs.Add(run);
				}
			}
		}
		// A non-string cell, or a string without formatting sections, becomes a single run in the
		// style's font.
		if (runs == null)
		{
			runs = new ArrayList();
			TextRun2 wholeRun = new TextRun2();
			wholeRun.bggv = text;
			wholeRun.bggw = style.bmko();
			runs.Add(wholeRun);
		}
		int[] measured = this.MeasureRuns(runs, settings.workbook);
		int width = measured[0];
		int textHeight = 0;
		int digitWidth = measured[1];
		// The margin is 1, or 3 when the settings report Printing.
		int margin = 1;
		if (settings.ory() == PrintMode.Printing)
		{
			margin += 2;
		}
		if (style.bmkm() > 0)
		{
			width += indentWidth * style.bmkm();
		}
		// bmkq values 0 and 255 take the unrotated path. A dropdown replaces the margin with 1
		// plus 18 pixels, or 36 when centred; e.g. width 50 and digit 7 give 50 + 28 + 1 + 18 =
		// 97.
		if (style.bmkq() == 0 || style.bmkq() == 255)
		{
			if (hasDropdown)
			{
				int dropdownWidth = 18;
				if (style.bmkr() == Alignment8.Center)
				{
					return width + digitWidth * 4 + 1 + dropdownWidth * 2;
				}
				return width + digitWidth * 4 + 1 + dropdownWidth;
			}
			return width + digitWidth * 4 + margin;
		}
		// Angled text also needs the string's height in the style font to compute its horizontal
		// extent.
		textHeight = TextMeasurer4.MeasureString(style.bmjx().bcwg().apni().bsmx(style.bmkp().tjc()), (float)style.bmkp().tiz(), text, style.bmkp().tjs()).Height;
		// At plus or minus 90 degrees the column only has to hold the text height plus three digit
		// widths.
		if (Math.Abs(style.bmkq()) == 90)
		{
			return textHeight + digitWidth * 3;
		}
		int plainWidth = width;
		int plainHeight = textHeight;
		// Other angles use w·cos + h·sin + 6.5, truncated. Example: w 100, h 20 and 45° give 70.7
		// + 14.1 + 6.5 → 91. Any indent was already added to w.
		double angle = Math.PI * Math.Abs(style.bmkq()) / 180d;
		width = (int)(plainWidth * Math.Cos(angle) + plainHeight * Math.Sin(angle) + 6.5);
		return width + digitWidth * 4 + margin;
	}

	/// <summary>
	/// Measures each character to build, for every '\n' line, a list of word widths, where each
	/// word carries its trailing space. It also tracks the widest unwrapped line. Unrotated text
	/// then asks FindWrapWidth for the narrowest width that keeps all lines within what the row
	/// height allows.
	/// </summary>
	private int MeasureWrappedTextWidth(int rowIndex, CellValue2 cell, CellFormat7 style, string text, bool hasDropdown, int indentWidth)
	{
		int length = text.Length;
		ArrayList sections = null;
		if (cell.akts == ValueKind11.String)
		{
			CellStyleRef styleRef = (CellStyleRef)cell.aktt;
			if (styleRef.sbt())
			{
				sections = ((RelocatableSection)(object)styleRef).SplitRanges(worksheet.aihd(), length, style.bmkp());
			}
		}
		// Without formatting sections, a single section covers the whole text in the style's font.
		if (sections == null)
		{
			sections = new ArrayList();
			LayoutCell wholeText = new LayoutCell(0, length, worksheet.aihd());
			wholeText.presenter = style.bmko();
			sections.Add(wholeText);
		}
		int lineWidth = 0;
		int lineHeight = 0;
		int maxLineWidth = 0;
		int digitWidth = 0;
		List<int> words = new List<int>();
		List<List<int>> lines = new List<List<int>>();
		lines.Add(words);
		int wordWidth = 0;
		foreach (LayoutCell section in sections)
		{
			int last = section.row + section.column - 1;
			int first = section.row;
			// A section without a font uses regular style, size 10 and a pooled name. digitWidth
			// and lineHeight are overwritten for each section, so the last section's font decides
			// them.
			FontStyle fontStyle = FontStyle.Regular;
			float fontSize = 10f;
			string fontName = StringPool.Lookup(-187699756);
			FontSpec font = section.presenter;
			if (font != null)
			{
				fontStyle = font.tjs();
				fontName = style.bmjx().bcwg().apni().bsmx(font.tjc());
				fontSize = (float)font.tjf();
			}
			TextMeasurer4 measurer = FontCatalog2.awxp().txb(fontName, fontStyle, false);
			digitWidth = FontMetricsBase.MeasureDigitWidth(fontName, fontSize, fontStyle);
			lineHeight = TextMeasurer4.MeasureString(fontName, fontSize, StringPool.Lookup(-187699752), fontStyle).Height;
			for (int i = first; i <= last; i++)
			{
				// Each glyph is added to the word and the line before the character is tested;
				// '\r' and '\n' then subtract it again, so they take no width.
				int charWidth = (int)measurer.GetStyledGlyphWidth((int)text[i], fontSize, fontStyle);
				wordWidth += charWidth;
				lineWidth += charWidth;
				char current = text[i];
				if (current == '\r')
				{
					wordWidth -= charWidth;
					lineWidth -= charWidth;
					continue;
				}
				// A newline closes the word into the finished line's list and starts a new list
				// for the next line. The finished line's width feeds maxLineWidth.
				if (current == '\n')
				{
					wordWidth -= charWidth;
					lineWidth -= charWidth;
					words.Add(wordWidth);
					wordWidth = 0;
					words = new List<int>();
					lines.Add(words);
					if (lineWidth > maxLineWidth)
					{
						maxLineWidth = lineWidth;
					}
					lineWidth = 0;
					continue;
				}
				// Only spaces end a word, and the space's width stays in the word it closes.
				if (current != ' ')
				{
					continue;
				}
				// Consecutive spaces are merged into the previous word entry instead of adding
				// zero-width words; "a  b" gives [w(a) + 2 spaces, w(b)].
				if (i != 0 && text[i - 1] == ' ')
				{
					int lastIndex = words.Count - 1;
					wordWidth = words[lastIndex];
					wordWidth += charWidth;
					words[lastIndex] = wordWidth;
				}
				else
				{
					words.Add(wordWidth);
				}
				wordWidth = 0;
			}
		}
		// A trailing space has already closed the last word, so the word is only added otherwise.
		// text is non-empty here because the caller skips empty text.
		if (text[text.Length - 1] != ' ')
		{
			words.Add(wordWidth);
		}
		if (lineWidth > maxLineWidth)
		{
			maxLineWidth = lineWidth;
			lineWidth = 0;
		}
		if (style.bmkq() == 0 || style.bmkq() == 255)
		{
			int padding = this.GetCellPadding(style, indentWidth, digitWidth, hasDropdown);
			int columnWidth = this.GetColumnWidth((int)cell.aktq);
			int rowHeight = worksheet.aigq(rowIndex);
			int lineCount = (int)Math.Floor((double)rowHeight / (double)lineHeight);
			if (lineCount == 0 && rowHeight > 0)
			{
				lineCount = 1;
			}
			maxLineWidth = this.FindWrapWidth(columnWidth - padding, lineCount, lines, maxLineWidth);
			// Text of 50 or more characters with one section, fitted onto a single line, gets 3.5%
			// extra, e.g. 200 → 207.
			if (text.Length >= 50 && sections.Count == 1 && lineCount == 1)
			{
				maxLineWidth = (int)(maxLineWidth * 1.035);
			}
			return maxLineWidth + padding;
		}
		// Rotated wrapped text uses its widest unwrapped line. Any indent is added before
		// rotating, and plus or minus 90 degrees returns only the line height.
		if (style.bmkm() > 0)
		{
			maxLineWidth += indentWidth * style.bmkm();
		}
		if (Math.Abs(style.bmkq()) == 90)
		{
			return lineHeight;
		}
		int plainWidth = maxLineWidth;
		int plainHeight = lineHeight;
		double angle = Math.PI * Math.Abs(style.bmkq()) / 180d;
		maxLineWidth = (int)(plainWidth * Math.Cos(angle) + plainHeight * Math.Sin(angle) + 6.5);
		return maxLineWidth + digitWidth * 4 + 1;
	}

	/// <summary>
	/// If the text wraps into lineCount lines at availableWidth, that widest line is returned.
	/// Otherwise the code binary-searches up to maxWidth: a failure raises low to the midpoint, and
	/// a fit lowers high to the widest line it achieved. The search stops when the midpoint equals
	/// low and returns high, e.g. 100 to 300 → 200 fits at 180 → high 180 → 140 fails. An empty
	/// range returns -1.
	/// </summary>
	private int FindWrapWidth(int availableWidth, int lineCount, List<List<int>> lines, int maxWidth)
	{
		if (availableWidth < 0)
		{
			availableWidth = 24;
		}
		int fitted = this.TryFitLines(availableWidth, lineCount, lines);
		if (fitted != -1)
		{
			return fitted;
		}
		int low = availableWidth;
		int high = maxWidth;
		int middle = -1;
		while (low <= high)
		{
			middle = (low + high) / 2;
			if (middle == low)
			{
				middle = high;
				break;
			}
			fitted = this.TryFitLines(middle, lineCount, lines);
			if (fitted == -1)
			{
				low = middle;
			}
			else
			{
				high = fitted;
			}
		}
		return middle;
	}

	/// <summary>
	/// Wraps each source line greedily at width and counts the output lines. It returns the widest
	/// wrapped line if the count stays within lineCount, otherwise -1. A single word wider than
	/// width can never fit. Example: [30, 40, 50] at width 80 with 3 lines gives 70 then 50, and
	/// returns 70.
	/// </summary>
	private int TryFitLines(int width, int lineCount, List<List<int>> lines)
	{
		int usedLines = -1;
		int widest = 0;
		bool fits = true;
		for (int i = 0; i < lineCount && i < lines.Count; i++)
		{
			usedLines++;
			if (usedLines >= lineCount)
			{
				return -1;
			}
			List<int> words = lines[i];
			int current = 0;
			for (int j = 0; j < words.Count; j++)
			{
				int wordWidth = words[j];
				current += wordWidth;
				if (current > width)
				{
					current -= wordWidth;
					if (current > widest)
					{
						widest = current;
					}
					// Stepping j back retries the word that overflowed, now at the start of a new
					// line.
					j--;
					current = 0;
					usedLines++;
					if (usedLines >= lineCount)
					{
						fits = false;
						break;
					}
				}
			}
			if (!fits)
			{
				break;
			}
			if (current > widest)
			{
				widest = current;
			}
		}
		if (usedLines < lineCount)
		{
			return widest;
		}
		return -1;
	}

	/// <summary>
	/// Returns the larger of the required width and the sheet width, reading the sheet width once
	/// and caching it. The requiredWidths entry must exist, and AutoFitColumns seeds it with 0.
	/// </summary>
	private int GetColumnWidth(int column)
	{
		int required = (int)requiredWidths[column];
		int current = -1;
		object cached = currentWidths[column];
		if (cached != null)
		{
			current = (int)cached;
		}
		else
		{
			int width = worksheet.aigv(column);
			currentWidths[column] = width;
			current = width;
		}
		if (required >= current)
		{
			return required;
		}
		return current;
	}

	/// <summary>
	/// Matches the unrotated padding in MeasureRichTextWidth: indent, four digit widths plus 1, and
	/// 18 (or 36 when centred) for a dropdown. Example: digit 7 with a left-aligned dropdown gives
	/// 29 + 18 = 47.
	/// </summary>
	private int GetCellPadding(CellFormat7 style, int indentWidth, int digitWidth, bool hasDropdown)
	{
		int padding = 0;
		if (style.bmkm() > 0)
		{
			padding += indentWidth * style.bmkm();
		}
		padding += digitWidth * 4 + 1;
		if (hasDropdown)
		{
			int dropdownWidth = 18;
			if (style.bmkr() == Alignment8.Center)
			{
				padding += dropdownWidth * 2;
			}
			else
			{
				padding += dropdownWidth;
			}
		}
		return padding;
	}

	/// <summary>
	/// Resolves the runs' fonts, then sums each run's glyph widths rounded to the nearest pixel.
	/// The digit width comes from the first run's font and is 0 without runs. Returns {total,
	/// digitWidth}.
	/// </summary>
	private int[] MeasureRuns(ArrayList runs, Workbook3 book)
	{
		PageRenderer3.ResolveFonts(runs, book.bcwg());
		int digitWidth = 0;
		if (runs.Count > 0)
		{
			FontSpec firstFont = ((TextRun2)runs[0]).bggw;
			if (firstFont != null)
			{
				digitWidth = FontMetricsBase.MeasureDigitWidth(firstFont.tjc(), firstFont.tiz(), firstFont.tjs());
			}
		}
		int total = 0;
		foreach (TextRun2 run in runs)
		{
			FontStyle fontStyle = run.bggw.tjs();
			TextMeasurer4 measurer = FontCatalog2.awxp().txb(run.bggw.tjc(), fontStyle, false);
			float width = 0f;
			string text = run.bggv;
			for (int i = 0; i < text.Length; i++)
			{
				char current = text[i];
				width += measurer.GetStyledGlyphWidth((int)current, (float)run.bggw.tiz(), fontStyle);
				// When the font's ths is 128, each character gains 1.5 pixels in U+4E00 to U+9FFF
				// and 0.75 otherwise; three such glyphs of 12 each give 40.5 → 41.
				if (run.bggw.ths == 128)
				{
					if (current >= 19968 && current <= 40959)
					{
						width += 1.5f;
					}
					else
					{
						width += 0.75f;
					}
				}
			}
			total += (int)(width + 0.5);
		}
		return new int[] { total, digitWidth };
	}

	/// <summary>
	/// Measures each stored text of the group alone in the group's font and returns the widest.
	/// Padding matches the unrotated case, including the 2 extra pixels when printing.
	/// </summary>
	private int MeasureLineGroup(LineGroup group, Worksheet3 settings)
	{
		int widest = 0;
		ArrayList runs = new ArrayList();
		for (int i = 0; i < group.kwp.Count; i++)
		{
			runs.Clear();
			TextRun2 run = new TextRun2();
			run.bggv = (string)group.kwp[i];
			run.bggw = group.kwo;
			runs.Add(run);
			int[] measured = this.MeasureRuns(runs, settings.workbook);
			int digitWidth = measured[1];
			int width = measured[0] + digitWidth * 4 + 1;
			if (settings.ory() == PrintMode.Printing)
			{
				width += 2;
			}
			if (widest < width)
			{
				widest = width;
			}
		}
		return widest;
	}

	/// <summary>
	/// Returns true for cells in the first row of the oqn() range while oqp() holds. Otherwise a
	/// non-empty oqe() decides alone, and opl() is only consulted when oqe() is empty.
	/// </summary>
	private static bool HasDropdown(Worksheet2 sheet, int row, int column)
	{
		if (sheet.workbook.oqp())
		{
			CellRange6 range = sheet.workbook.oqn().bnke();
			if (row == range.bhlw)
			{
				if (column >= range.bhly && column <= range.bhlz)
				{
					return true;
				}
			}
		}
		if (sheet.workbook.oqe().Count > 0)
		{
			return sheet.workbook.oqe().sxb(row, column);
		}
		return sheet.workbook.opl().Count > 0 && sheet.workbook.opl().awas(row, column);
	}

	private void AutoFitColumns(int startRow, int endRow, int startCol, int endCol, LayoutOptions options)
	{
		Workbook3 book = worksheet.aihd();
		// Columns in range whose aarl() holds are collected when azki() is set. Their cells are
		// ignored, and merged widths are not spread to them.
		Hashtable skippedColumns = new Hashtable();
		if (options != null)
		{
			for (int i = 0; i < worksheet.aihl().Count; i++)
			{
				ColumnInfo2 columnInfo = worksheet.aihl().bxnt(i);
				if (columnInfo.aarf() >= startCol && columnInfo.aarf() <= endCol && options.azki() && columnInfo.aarl())
				{
					skippedColumns[columnInfo.aarf()] = true;
				}
			}
		}
		// On sheets where aifn() exceeds 4096, plain cells failing aktz() are batched into line
		// groups instead of being measured one by one.
		bool largeSheet = worksheet.aifn() > 4096;
		Hashtable lineGroupsByColumn = new Hashtable();
		Hashtable mergesByRow = new Hashtable();
		CellRangeCollection activeMerges = null;
		int indentWidth = SpreadsheetHelpers.MeasureTextWidthWithPadding(StringPool.Lookup(-187699808), worksheet.aihd().bcyf(), 1d);
		// Merged ranges that intersect the block are bucketed by their first row, so each row can
		// pick up the merges starting there.
		foreach (CellRange6 range in worksheet.aiff)
		{
			if (range.bhlx >= startRow && range.bhlw <= endRow && range.bhlz >= startCol && range.bhly <= endCol)
			{
				activeMerges = (CellRangeCollection)mergesByRow[range.bhlw];
				if (activeMerges == null)
				{
					activeMerges = new CellRangeCollection();
					mergesByRow[range.bhlw] = activeMerges;
				}
				activeMerges.Append(range);
			}
		}
		// From here on activeMerges holds only the merges covering the current row.
		activeMerges = new CellRangeCollection();
		CellItem rows = worksheet.aify().bigc.tyd(startRow, endRow, false);
		CellValue2 buffer = new CellValue2();
		CellValue2 cell = buffer;
		int position = 0;
		RangeContext context = new RangeContext(worksheet);
		while (rows.IsReady())
		{
			ValueBuffer rowValues = rows.tzd();
			if (options != null && options.azkc == DisplayMode.Formatted)
			{
				context.aaqd(rowValues);
			}
			Cursor cursor = rowValues.ResolveRange(startCol, endCol, false);
			if (cursor == null)
			{
				continue;
			}
			int rowIndex = rowValues.Capacity();
			UpdateActiveMerges(mergesByRow, activeMerges, rowIndex);
			int lastColumn = Row.GetLastColumn(rowValues);
			// advance is false when the centre-across handling has already read the neighbour cell
			// and its format, so that cell is processed without another cursor read.
			bool advance = true;
			CellFormat7 format = null;
			while (true)
			{
				if (advance)
				{
					position = cursor.ackx();
					if (position < 0)
					{
						break;
					}
					cell = rowValues.Extract(position, buffer, 7);
				}
				int columnIndex = cell.aktq;
				if (skippedColumns[columnIndex] != null)
				{
					advance = true;
					continue;
				}
				object merged = FindMergedRange(activeMerges, rowIndex, columnIndex);
				if (ShouldSkipCell(merged, rowIndex, columnIndex, cell, options))
				{
					advance = true;
					continue;
				}
				if (advance)
				{
					if (options != null && options.azkc == DisplayMode.Formatted)
					{
						context.aaqe(cell);
						CellEditor.tom(context, BorderFlags3.Style, -196609);
						format = context.aaqa;
					}
					else
					{
						format = CellEditor.toq(worksheet, lastColumn, cell);
					}
				}
				else
				{
					advance = true;
				}
				// Seeding 0 guarantees the entry that later unboxing and GetColumnWidth rely on.
				if (requiredWidths[columnIndex] == null)
				{
					requiredWidths[columnIndex] = 0;
				}
				string text;
				if (options.azkc == DisplayMode.Formatted)
				{
					text = context.aaqd(worksheet.workbook.oph().apni().bsnp().bryx());
				}
				else
				{
					text = GetCellText(worksheet, format, cell, 1, false);
				}
				if (string.IsNullOrEmpty(text))
				{
					continue;
				}
				// Cells inside a multi-column merge are measured without dropdown room.
				// ApplyMergedWidth then spreads the result according to azkg().
				if (merged != null)
				{
					int mergedWidth = this.MeasureCellWidth(rowIndex, cell, format, text, false, indentWidth, worksheet.workbook, options);
					ApplyMergedWidth(format, (CellRange6)merged, worksheet, requiredWidths, options, (double)mergedWidth, columnIndex, text, indentWidth, skippedColumns);
					continue;
				}
				if (HasDropdown(worksheet, rowIndex, columnIndex))
				{
					int dropdownWidth = this.MeasureCellWidth(rowIndex, cell, format, text, true, indentWidth, worksheet.workbook, options);
					if ((int)requiredWidths[columnIndex] < dropdownWidth)
					{
						requiredWidths[columnIndex] = dropdownWidth;
					}
					continue;
				}
				if ((format.bmkq() == 0 || format.bmkq() == 255) && format.bmkm() == 0)
				{
					ArrayList groups = (ArrayList)lineGroupsByColumn[columnIndex];
					if (groups == null)
					{
						groups = new ArrayList();
						lineGroupsByColumn[columnIndex] = groups;
					}
					// The text of a centre-across cell is grouped only when column+1 does not
					// centre across as well. The neighbour's format comes from that cell when it
					// is blank, or else from bcwk. At endCol, or when the cursor is exhausted, the
					// row ends. Otherwise the neighbour already read is processed next.
					if (format.bmkr() == Alignment8.CenterAcross)
					{
						if (columnIndex == endCol)
						{
							position = rowValues.FindBound(position, false);
							if (position > -1)
							{
								cell = rowValues.Extract(position, buffer, 7);
								if (cell.aktq == columnIndex + 1)
								{
									if (cell.akts == ValueKind11.Null && CellEditor.toq(worksheet, lastColumn, cell).bmkr() == Alignment8.CenterAcross)
									{
										break;
									}
									this.AddToLineGroups(groups, format, text);
									break;
								}
							}
							if (worksheet.aihd().bcwk(CellEditor.tom(worksheet, lastColumn, columnIndex + 1)).bmkr() == Alignment8.CenterAcross)
							{
								break;
							}
							this.AddToLineGroups(groups, format, text);
							break;
						}
						position = cursor.ackx();
						if (position < 0)
						{
							if (worksheet.aihd().bcwk(CellEditor.tom(worksheet, lastColumn, columnIndex + 1)).bmkr() == Alignment8.CenterAcross)
							{
								break;
							}
							this.AddToLineGroups(groups, format, text);
							break;
						}
						cell = rowValues.Extract(position, buffer, 7);
						if (cell.aktq == columnIndex + 1)
						{
							if (cell.akts == ValueKind11.Null)
							{
								CellFormat7 nextFormat = CellEditor.toq(worksheet, lastColumn, cell);
								if (nextFormat.bmkr() == Alignment8.CenterAcross)
								{
									continue;
								}
								this.AddToLineGroups(groups, format, text);
								format = nextFormat;
								advance = false;
								continue;
							}
							this.AddToLineGroups(groups, format, text);
						}
						else if (worksheet.aihd().bcwk(CellEditor.tom(worksheet, lastColumn, columnIndex + 1)).bmkr() != Alignment8.CenterAcross)
						{
							this.AddToLineGroups(groups, format, text);
						}
						advance = false;
						format = CellEditor.toq(worksheet, lastColumn, cell);
						continue;
					}
					// The cell is measured at once unless the sheet is large and aktz() is false,
					// in which case its text joins the column's groups.
					if (!largeSheet || cell.aktz())
					{
						int plainWidth = this.MeasureCellWidth(rowIndex, cell, format, text, false, indentWidth, worksheet.workbook, options);
						if ((int)requiredWidths[columnIndex] < plainWidth)
						{
							requiredWidths[columnIndex] = plainWidth;
						}
						continue;
					}
					this.AddToLineGroups(groups, format, text);
					continue;
				}
				int width = this.MeasureCellWidth(rowIndex, cell, format, text, false, indentWidth, worksheet.workbook, options);
				if ((int)requiredWidths[columnIndex] < width)
				{
					requiredWidths[columnIndex] = width;
				}
			}
		}
		// Each column's groups are measured once, and the widest raises that column's required
		// width.
		IDictionaryEnumerator groupEnumerator = lineGroupsByColumn.GetEnumerator();
		while (groupEnumerator.MoveNext())
		{
			ArrayList groups = (ArrayList)groupEnumerator.Value;
			int groupColumn = (int)groupEnumerator.Key;
			int widest = 0;
			for (int i = 0; i < groups.Count; i++)
			{
				LineGroup group = (LineGroup)groups[i];
				int groupWidth = this.MeasureLineGroup(group, worksheet.workbook);
				if (widest < groupWidth)
				{
					widest = groupWidth;
				}
			}
			int currentWidth = (int)requiredWidths[groupColumn];
			if (widest > currentWidth)
			{
				requiredWidths[groupColumn] = widest;
			}
		}
		IDictionaryEnumerator widthEnumerator = requiredWidths.GetEnumerator();
		while (widthEnumerator.MoveNext())
		{
			int pixelWidth = (int)widthEnumerator.Value;
			if (pixelWidth == 0)
			{
				continue;
			}
			// Widths of 0 are skipped. With azjz set, a column only changes when its width is less
			// than required minus 1; e.g. required 100 and current 98 changes it, but 99 does not.
			// The aart() value read earlier is passed back to aarj.
			if (options == null || !options.azjz || worksheet.aigv((int)widthEnumerator.Key) < pixelWidth - 1)
			{
				double points = UnitConverter.lgj(pixelWidth, book);
				ColumnInfo2 targetColumn = worksheet.aihl()[(int)widthEnumerator.Key];
				bool hidden = targetColumn.aart();
				targetColumn.aarf(points > 255d ? 255d : points);
				if (options.azjz)
				{
					targetColumn.aarj(hidden);
				}
			}
		}
	}

	/// <summary>
	/// Formats the value from cell.akua() through the workbook's render context and style, then
	/// yields text for the given mode and editing flag.
	/// </summary>
	internal static string GetCellText(Worksheet2 sheet, CellFormat7 style, CellValue2 cell, int mode, bool editing)
	{
		CellValue2 snapshot = cell.akua();
		RenderContext3 renderContext = sheet.workbook.oph().apni().bsnp().bryx();
		return CellEditor.tom(CellEditor.tom(snapshot, renderContext, style, sheet), mode, editing);
	}

	/// <summary>
	/// Keeps, for each font name, style and integer size, up to 10 distinct texts ordered longest
	/// first. Duplicates are ignored, and a shorter text arriving at a full list is dropped. For
	/// wrapping styles only the longest '\n' line is stored.
	/// </summary>
	private void AddToLineGroups(ArrayList groups, CellFormat7 style, string text)
	{
		FontStyle fontStyle = FontStyle.Regular;
		float fontSize = 10f;
		string fontName = StringPool.Lookup(-187699756);
		FontSpec font = null;
		if (style.bmko() != null)
		{
			font = style.bmko();
			if (font.tio())
			{
				fontStyle |= FontStyle.Bold;
			}
			if (font.tin())
			{
				fontStyle |= FontStyle.Italic;
			}
			if (font.tis())
			{
				fontStyle |= FontStyle.Strikeout;
			}
			if (font.tja() != 0)
			{
				fontStyle |= FontStyle.Underline;
			}
			fontName = font.tjc();
			fontSize = (float)font.tjf();
		}
		if (style.bmkt())
		{
			string[] lines = text.Split(new char[] { '\n' });
			if (lines.Length > 1)
			{
				text = lines[0] == null ? string.Empty : lines[0];
				for (int i = 1; i < lines.Length; i++)
				{
					if (lines[i] != null && lines[i].Length > text.Length)
					{
						text = lines[i];
					}
				}
			}
		}
		for (int i = 0; i < groups.Count; i++)
		{
			LineGroup group = (LineGroup)groups[i];
			// Sizes are compared as ints, so 10.5 and 10 share a group.
			if (group.kwl == fontName && group.kwn == fontStyle && (int)group.kwm == (int)fontSize)
			{
				for (int j = 0; j < group.kwp.Count; j++)
				{
					string existing = (string)group.kwp[j];
					if (existing == text)
					{
						return;
					}
					if (existing.Length < text.Length)
					{
						// Inserting before the first shorter text keeps the order, and
						// RemoveAt(10) trims the shortest once 11 are held.
						group.kwp.Insert(j, text);
						if (group.kwp.Count > 10)
						{
							group.kwp.RemoveAt(10);
						}
						return;
					}
				}
				if (group.kwp.Count < 10)
				{
					group.kwp.Add(text);
				}
				return;
			}
		}
		LineGroup created = new LineGroup();
		created.kwl = fontName;
		created.kwm = fontSize;
		created.kwn = fontStyle;
		created.kwo = font;
		created.kwp.Add(text);
		groups.Add(created);
	}

	/// <summary>
	/// Removes merges whose last row lies above row, walking backwards so RemoveAt does not skip
	/// entries. It then appends the merges that start at row.
	/// </summary>
	private static void UpdateActiveMerges(Hashtable mergesByRow, CellRangeCollection activeMerges, int row)
	{
		for (int i = activeMerges.Count - 1; i >= 0; i--)
		{
			if (activeMerges[i].bhlx < row)
			{
				activeMerges.RemoveAt(i);
			}
		}
		CellRangeCollection starting = (CellRangeCollection)mergesByRow[row];
		if (starting != null)
		{
			foreach (CellRange6 range in starting)
			{
				activeMerges.Append(range);
			}
		}
	}

	/// <summary>
	/// For wrapping styles, first counts the lines that the merge's rows hold. A missing row counts
	/// one, and any other row counts its height divided by the line height, at least 1.
	/// </summary>
	private static void ApplyMergedWidth(CellFormat7 style, CellRange6 range, Worksheet2 sheet, Hashtable widths, LayoutOptions options, double width, int column, string text, int indentWidth, Hashtable skippedColumns)
	{
		bool splitEvenly = false;
		int digitWidth = FontMetricsBase.MeasureDigitWidth(style.bmkp().tjc(), style.bmkp().tiz(), style.bmkp().tjs());
		if (style.bmkt())
		{
			int lineHeight = style.bmko() == null ? sheet.aigv() : SpreadsheetHelpers.MeasureTextHeight(style.bmkp());
			int lineCount = 0;
			for (int rowIndex = range.bhlw; rowIndex <= range.bhlx; rowIndex++)
			{
				Row row = sheet.aify().bigi(rowIndex, true, false, false);
				if (row == null)
				{
					lineCount++;
				}
				else
				{
					int rowHeight = UnitConverter3.msv(row.GetHeight(), (double)UnitConverter3.msv());
					if (rowHeight <= lineHeight)
					{
						lineCount++;
					}
					else
					{
						lineCount += rowHeight / lineHeight;
					}
				}
			}
			string[] lines = text.Split(new char[] { '\n' });
			// With several explicit lines fewer than that count, e.g. width 300, indent 10, 2
			// lines and a count of 5, the count becomes 4 and the width 290/4 + 10 = 82.5.
			// Otherwise a count above 1 splits evenly: (300 - 28)/3 + 0.5 → 91.
			if (lines.Length != 1 && lines.Length < lineCount)
			{
				lineCount = lineCount - lines.Length + 1;
				width = (width - indentWidth) / lineCount + indentWidth;
			}
			else if (lineCount > 1)
			{
				splitEvenly = true;
				width = (int)((width - digitWidth * 4) / lineCount + 0.5);
			}
		}
		switch (options.azkg())
		{
			case ElementKind6.None:
				return;
			// Spreads the width over the non-skipped columns, adding 1 and re-adding four digit
			// widths when split evenly; e.g. 91 over 2 columns gives 46 + 1 + 28 = 75.
			case ElementKind6.AllColumns:
			{
				int spanCount = range.bhlz - range.bhly + 1;
				for (int i = range.bhly; i <= range.bhlz; i++)
				{
					if (skippedColumns[i] != null)
					{
						spanCount--;
					}
				}
				if (spanCount <= 0)
				{
					return;
				}
				int share = (int)((double)width / spanCount + 0.5) + 1;
				if (splitEvenly)
				{
					share += digitWidth * 4;
				}
				for (int i = range.bhly; i <= range.bhlz; i++)
				{
					if (skippedColumns[i] == null)
					{
						if (widths[i] == null)
						{
							widths[i] = 0;
						}
						if ((int)widths[i] < share)
						{
							widths[i] = share;
						}
					}
				}
				return;
			}
			// LastColumn puts the whole width on the merge's last column. Other modes raise the
			// cell's own column.
			case ElementKind6.LastColumn:
				column = range.bhlz;
				if (widths[column] == null)
				{
					widths[column] = 0;
				}
				break;
		}
		if ((int)widths[column] < width)
		{
			widths[column] = (int)width;
		}
	}

	/// <summary>
	/// Returns the first active range containing the cell. A single-column range yields null, so
	/// such merges are measured like ordinary cells.
	/// </summary>
	private static object FindMergedRange(CellRangeCollection ranges, int row, int column)
	{
		for (int i = 0; i < ranges.Count; i++)
		{
			CellRange6 range = ranges[i];
			if (range.bhlw <= row && range.bhlx >= row && range.bhly <= column && range.bhlz >= column)
			{
				if (range.bhly == range.bhlz)
				{
					return null;
				}
				return range;
			}
		}
		return null;
	}

	/// <summary>
	/// With azjz set, cells whose akuf() is None, Blank, Boolean, Error or Formula are skipped. In
	/// a multi-column merge only the top-left cell counts, and not even that one when options is
	/// null or azkg() is None.
	/// </summary>
	private static bool ShouldSkipCell(object merged, int row, int column, CellValue2 cell, LayoutOptions options)
	{
		if (options != null && options.azjz)
		{
			CellKind3 kind = cell.akuf();
			if (kind == CellKind3.None || kind == CellKind3.Blank || kind == CellKind3.Boolean || kind == CellKind3.Error || kind == CellKind3.Formula)
			{
				return true;
			}
		}
		if (merged != null)
		{
			CellRange6 range = (CellRange6)merged;
			if (range.bhly != range.bhlz)
			{
				if (options == null || options.azkg() == ElementKind6.None)
				{
					return true;
				}
				return range.bhlw != row || range.bhly != column;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Caches sheet widths per column so that GetColumnWidth reads each one once.
	/// </summary>
	private readonly Hashtable currentWidths = new Hashtable();
	/// <summary>
	/// Holds the widest pixel need per column index. It is raised by every measurement and written
	/// back at the end of AutoFitColumns.
	/// </summary>
	private readonly Hashtable requiredWidths = new Hashtable();
	/// <summary>
	/// Set by ApplyLayout and read by every measuring helper.
	/// </summary>
	[Tracked]
	private Worksheet2 worksheet;
}
