/*
 * Writes a workbook as one markup document through MarkupWriter. The constructor calculates
 * formulas, rewrites the top-left style of some merged areas and applies the save options.
 * WriteWorkbook then writes the root element, the workbook settings, properties, palette,
 * workbook-level names and the style table, then one element per worksheet. Each worksheet holds
 * its names, columns, and the rows and cells found by walking sparse row and cell stores with
 * look-ahead cursors, followed by options, page breaks, validations, autofilter and formatting.
 * One formula formatter is created on first need and shared by every later step and sheet. The
 * merged-area styles are put back only at the end of WriteWorkbook.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class WorkbookXmlExporter : WriterBase, IDisposable
{
	#region~fields
	/// <summary>
	/// Stands in wherever a cell, row or column reports no style (-1). It is also the one index
	/// that gets the looked-up default ID, rather than a numbered ID, in row, cell and style
	/// output.
	/// </summary>
	private const int DefaultStyleIndex = 15;

	/// <summary>
	/// Pairs of StringPool keys. MapPropertyName compares a property name with the string for the
	/// first key and returns the string for the second. A pair whose two keys are equal maps a name
	/// to itself, and the first matching pair wins.
	/// </summary>
	private static readonly int[][] PropertyNameKeys = new int[][]
	{
		new int[] { -187720841, -187720841 },
		new int[] { -187870996, -187870996 },
		new int[] { -187870990, -187870990 },
		new int[] { -187871040, -187871040 },
		new int[] { -187830861, -187830861 },
		new int[] { -187870283, -188067652 },
		new int[] { -187871049, -187871049 },
		new int[] { -188057566, -187871083 },
		new int[] { -187871100, -187871100 },
		new int[] { -188056738, -187871068 },
		new int[] { -188056792, -188067623 },
		new int[] { -188056807, -187937240 },
		new int[] { -188056610, -188020963 },
		new int[] { -188056652, -188020767 },
		new int[] { -188056964, -188057430 },
		new int[] { -188057014, -188020796 },
		new int[] { -188056985, -188067666 },
		new int[] { -188056826, -188020773 },
		new int[] { -188056702, -188020747 },
		new int[] { -188057056, -188020792 },
		new int[] { -188020852, -188020852 },
		new int[] { -187937188, -188066971 },
		new int[] { -187937174, -188067689 }
	};

	/// <summary>
	/// The worksheet collection being written. The constructor takes it from the workbook, and
	/// every write step reads sheets, names, properties, palette and cell formats from it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private Workbook3 worksheets;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private SaveOptions options;
	/// <summary>
	/// Formatter shared by workbook names, sheet names, validations, cell formulas and
	/// SheetFormattingWriter. It stays null until CreateFormatter runs on first need, so every user
	/// checks for null, creates it and sets its context before formatting.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FormatOptions2 formulaFormatter;
	/// <summary>
	/// Maps a CellEditor.MakeKey key (sheet index, row, column) to the style index a merged area's
	/// top-left cell had before CompressStyles changed it. RestoreStyles reads it back after
	/// writing.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable styleRestoreTable;
	#endregion
	#region~constructor

	/// <summary>
	/// Order matters here. Formulas are calculated before any value is read, and styles are
	/// compressed and recorded on the worksheet collection before the save options are applied. The
	/// options are stored last for WriteWorkbook to read. The changed merged-area styles stay on
	/// the cells until WriteWorkbook's finally block restores them.
	/// </summary>
	internal WorkbookXmlExporter(Workbook workbook, SaveOptions so)
	{
		this.worksheets = workbook.GetWorksheets();
		workbook.CalculateFormulas(true);
		MessageHelper.Publish(this.worksheets);
		this.styleRestoreTable = new Hashtable();
		this.CompressStyles(this.styleRestoreTable);
		this.worksheets.ApplySaveOptions(so);
		this.options = so;
	}

	/// <summary>
	/// Entry point; it only forwards to WriteWorkbook.
	/// </summary>
	public void WriteTo(Stream stream)
	{
		this.WriteWorkbook(stream);
	}

	#endregion
	#region~methods

	/// <summary>
	/// Drops the references to the worksheets, formatter and options without touching the stream or
	/// any cell style, so a later write finds these fields null. Close does the same.
	/// </summary>
	public void Dispose()
	{
		this.worksheets = null;
		this.formulaFormatter = null;
		this.options = null;
	}

	public void Close()
	{
		this.worksheets = null;
		this.formulaFormatter = null;
		this.options = null;
	}

	/// <summary>
	/// Builds the formatter for the owning workbook with R1C1 parse mode. This method sets no
	/// context, so every caller sets the context or resets sheet state right after creating it.
	/// </summary>
	private void CreateFormatter()
	{
		this.formulaFormatter = new FormatOptions2(this.worksheets.GetWorkbook(), ParseMode2.R1C1, false, DocumentFormat2.SpreadsheetML);
	}

	/// <summary>
	/// Undoes CompressStyles by splitting each key back into sheet, row and column and setting the
	/// recorded style index on that cell. Keys are read as long and values as int, matching what
	/// CompressStyles stores. An empty table does nothing.
	/// </summary>
	private void RestoreStyles(Hashtable hashtable)
	{
		foreach (long key in hashtable.Keys)
		{
			int styleIndex = (int)hashtable[key];
			int sheetIndex = CellEditor.GetKeySheet(key);
			int row = CellEditor.GetKeyRow(key);
			int col = CellEditor.GetKeyColumn(key);
			this.worksheets[sheetIndex].GetCells()[row, col].SetStyleIndex(styleIndex);
		}
	}

	/// <summary>
	/// For each merged area, compares the style of its top-left cell with that of its bottom-right
	/// cell; a missing style (-1) counts as DefaultStyleIndex. When the two differ and both have
	/// borders, a copy of the top-left style takes the right and bottom borders of the bottom-right
	/// style. That copy is added as a new style and set on the top-left cell, and the previous
	/// index is saved in the table for RestoreStyles.
	/// </summary>
	private void CompressStyles(Hashtable hashtable)
	{
		for (int x = 0; x < this.worksheets.Count; x++)
		{
			Worksheet2 cells = this.worksheets[x].GetCells();
			foreach (CellRange6 ca in cells.GetMergedAreas())
			{
				int firstStyle = cells.GetStyleIndex(ca.StartRow, ca.StartColumn);
				if (firstStyle == -1)
				{
					firstStyle = DefaultStyleIndex;
				}
				int lastStyle = firstStyle;
				int newStyle = firstStyle;
				// A single-cell area keeps lastStyle equal to firstStyle, so no new style is made
				// for it.
				if (ca.StartRow != ca.EndRow || ca.StartColumn != ca.EndColumn)
				{
					lastStyle = cells.GetStyleIndex(ca.EndRow, ca.EndColumn);
					if (lastStyle == -1)
					{
						lastStyle = DefaultStyleIndex;
					}
				}
				if (firstStyle == lastStyle)
				{
					newStyle = lastStyle;
				}
				else
				{
					CellFormat7 firstFormat = this.worksheets.GetStyle(firstStyle);
					CellFormat7 lastFormat = this.worksheets.GetStyle(lastStyle);
					// Unless both styles have borders, newStyle stays firstStyle and the cell is
					// left alone.
					if (firstFormat.HasBorders())
					{
						if (lastFormat.HasBorders())
						{
							CellFormat7 merged = new CellFormat7(this.worksheets);
							merged.Copy(firstFormat, null);
							merged.GetBorders()[BorderSide.RightBorder].CopyFrom(lastFormat.GetBorders()[BorderSide.RightBorder]);
							merged.GetBorders()[BorderSide.BottomBorder].CopyFrom(lastFormat.GetBorders()[BorderSide.BottomBorder]);
							newStyle = this.worksheets.AddStyle(merged);
						}
						else
						{
							newStyle = firstStyle;
						}
					}
				}
				// Example: in area A1:C3 the top-left style is 20 and the bottom-right style is
				// 21, both with borders. The copy of 20 takes 21's right and bottom borders, and
				// AddStyle returns its index, say 40. The top-left cell then gets 40, and the
				// table records 20 under key (sheet, 0, 0).
				if (newStyle != firstStyle)
				{
					// A key is stored only when the style really changed, so RestoreStyles touches
					// no other cell.
					long key = CellEditor.MakeKey(x, ca.StartRow, ca.StartColumn);
					hashtable[key] = firstStyle;
					cells.GetCell(ca.StartRow, ca.StartColumn, false).SetStyleIndex(newStyle);
				}
			}
		}
	}

	/// <summary>
	/// Writes the complete document: the root element and its namespace attributes, then the
	/// workbook-level parts from WriteWorkbookInfo, then each worksheet in collection order, then
	/// closing and flushing. Before writing a sheet it attaches a LayoutMarker and a ColumnMap to
	/// that sheet's cell store, and it releases them afterward. The finally block releases them for
	/// a sheet that threw and restores the merged-area styles whether or not writing succeeded.
	/// </summary>
	internal void WriteWorkbook(Stream stream)
	{
		MarkupWriter writer = new MarkupWriter(stream, Encoding.UTF8);
		Worksheet2 cells;
		// Defaults when no SpreadsheetSaveOptions are given: indented output, the legacy column
		// limit, and cell index attributes written only after gaps.
		bool indent = true;
		bool limitToLegacy = true;
		bool alwaysWriteIndex = false;
		if (this.options != null)
		{
			// The three option getters feed, in this order, indentation, the legacy limit used by
			// LimitToLegacyRange and the 255 clamps, and the flag that writes an index attribute
			// on every cell.
			if (this.options is SpreadsheetSaveOptions)
			{
				SpreadsheetSaveOptions opt = (SpreadsheetSaveOptions)this.options;
				indent = opt.GetPreserveFormulas();
				limitToLegacy = opt.GetIncludeStyles();
				alwaysWriteIndex = opt.GetExpandRanges();
			}
		}
		if (indent)
		{
			writer.SetFormatting(SavedState.Indented);
		}
		writer.WriteStartDocument();
		// Raw text goes out after WriteStartDocument and before the root element opens.
		writer.WriteRaw(StringPool.Lookup(-188064085));
		writer.WriteStartElement(StringPool.Lookup(-187746995));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188017428), null, StringPool.Lookup(-187975164));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187886137), null, StringPool.Lookup(-187974934));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187825155), null, StringPool.Lookup(-188064104));
		// Unlike the prefixed declarations around it, this one passes no prefix and puts the key
		// in the local-name position.
		writer.WriteAttributeString(null, StringPool.Lookup(-187696177), null, StringPool.Lookup(-188064104));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187858914), null, StringPool.Lookup(-188067499));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187815874), null, StringPool.Lookup(-188067525));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187845353), null, StringPool.Lookup(-188067359));
		this.WriteWorkbookInfo(writer);
		// cells tracks the sheet whose marker and lookup are attached. It is cleared after each
		// normal release, so the finally block releases only what a failed sheet left behind.
		cells = null;
		try
		{
			foreach (Worksheet3 sheet in this.worksheets)
			{
				cells = sheet.GetCells();
				cells.StyleMarker = new LayoutMarker(cells, -1, -1);
				cells.ColumnLookup = new ColumnMap(cells, 16383);
				// The formatter may already exist from names written in WriteWorkbookInfo or from
				// an earlier sheet; either way it is pointed at this sheet first.
				if (this.formulaFormatter != null)
				{
					this.formulaFormatter.SetContext(sheet);
				}
				this.WriteWorksheet(writer, sheet, indent, limitToLegacy, alwaysWriteIndex);
				// Data is released only after this sheet's output is complete.
				if (this.options.GetReleaseDataAfterSave())
				{
					sheet.GetCells().ReleaseData();
				}
				cells.ReleaseStyleMarker();
				cells.ReleaseColumnLookup();
				cells = null;
			}
		}
		finally
		{
			if (cells != null)
			{
				cells.ReleaseStyleMarker();
				cells.ReleaseColumnLookup();
			}
			// Runs even when writing throws, so the cell styles changed in the constructor are put
			// back.
			this.RestoreStyles(this.styleRestoreTable);
		}
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Flush();
	}

	/// <summary>
	/// Returns the output element name for a built-in property name by scanning PropertyNameKeys in
	/// order, comparing with ==, which is case-sensitive ordinal equality. A null name, or one with
	/// no entry, returns null, and the caller then skips that property.
	/// </summary>
	private static string MapPropertyName(string name)
	{
		if (name == null)
		{
			return null;
		}
		foreach (int[] pair in PropertyNameKeys)
		{
			if (name == StringPool.Lookup(pair[0]))
			{
				return StringPool.Lookup(pair[1]);
			}
		}
		return null;
	}

	/// <summary>
	/// Writes everything that comes before the worksheets: a settings element, the built-in and
	/// custom document properties, the palette, workbook-level names and, last, the style table.
	/// Settings produce elements only where they differ from the defaults the code tests: tabs and
	/// scroll bars shown, automatic calculation, and recalculation before save.
	/// </summary>
	private void WriteWorkbookInfo(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188067375), null);
		writer.WriteElementString(StringPool.Lookup(-188067409), null, SystemInfo.FormatVersion(this.worksheets.GetVersion()));
		CultureData settings = this.worksheets.GetWorkbook().GetSettings();
		if (!settings.GetShowTabs())
		{
			writer.WriteElementString(StringPool.Lookup(-188067397), null, null);
		}
		if (!settings.GetShowHorizontalScrollBar())
		{
			writer.WriteElementString(StringPool.Lookup(-188067438), null, null);
		}
		if (!settings.GetShowVerticalScrollBar())
		{
			writer.WriteElementString(StringPool.Lookup(-188067726), null, null);
		}
		CalcMode calcMode = settings.CalculationSettings.GetCalcMode();
		// Automatic mode writes nothing. Manual and SemiAutomatic each write the same element with
		// a different value.
		if (calcMode == CalcMode.Manual)
		{
			writer.WriteElementString(StringPool.Lookup(-188067760), null, StringPool.Lookup(-188067796));
		}
		else if (calcMode == CalcMode.SemiAutomatic)
		{
			writer.WriteElementString(StringPool.Lookup(-188067760), null, StringPool.Lookup(-188067827));
		}
		if (!settings.CalculationSettings.GetRecalculateBeforeSave())
		{
			writer.WriteElementString(StringPool.Lookup(-188067611), null, null);
		}
		writer.WriteEndElement();
		// Custom properties are handled inside this branch, so they are written only when the
		// built-in collection is non-empty.
		if (this.worksheets.GetBuiltInProperties().Count != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188067644), null);
			foreach (NoteItem property in this.worksheets.GetBuiltInProperties())
			{
				string elementName = MapPropertyName(property.GetName());
				// Skips properties with no mapped name or a null value. DateTime values go through
				// FormatUtcTimestamp on the UTC value and everything else through ToString. An
				// empty result is skipped too.
				if (elementName != null && property.GetValue() != null)
				{
					string text;
					if (property.GetValue() is DateTime)
					{
						text = FormatHelper.FormatUtcTimestamp(property.GetUtcDateTime());
					}
					else
					{
						text = property.GetValue().ToString();
					}
					if (text != string.Empty)
					{
						// The element name is the looked-up prefix string joined with the mapped
						// name.
						writer.WriteElementString(StringPool.Lookup(-187867627) + elementName, null, text);
					}
				}
			}
			writer.WriteEndElement();
			if (this.worksheets.GetCustomProperties().Count != 0)
			{
				// Custom mode is switched on only around the custom property block and off again
				// after it closes.
				writer.SetCustomMode(true);
				writer.WriteStartElement(StringPool.Lookup(-188066955), null);
				foreach (NoteItem property in this.worksheets.GetCustomProperties())
				{
					// Skipped: Link-kind items, the item whose name matches one looked-up string
					// ignoring case, and summary items.
					if (property.GetItemType() != ItemKind5.Link && !StringHelpers.EqualsIgnoreCase(property.GetName(), StringPool.Lookup(-188021013)) && !property.IsSummary())
					{
						string propertyName = property.GetName();
						// The property's own name becomes the element's local name, opened with
						// the true flag and closed by the matching WriteEndElement(true).
						writer.WriteStartElement(StringPool.Lookup(-188017428), propertyName, true);
						if (property.HasValue())
						{
							writer.WriteAttributeString(StringPool.Lookup(-187846268), property.FindValue());
						}
						string dataType = null;
						string text = null;
						// Only four kinds get a data type, and Number and Double share one type
						// string. For String and any other kind the text stays null, and the
						// fallback below uses GetValue().ToString().
						switch (property.GetItemType())
						{
							case ItemKind5.String:
								dataType = StringPool.Lookup(-187811481);
								break;
							case ItemKind5.DateTime:
								dataType = StringPool.Lookup(-187870689);
								DateTime date = (DateTime)property.GetValue();
								// The date is converted to UTC and then formatted with a looked-up
								// pattern under the invariant culture, so the output does not vary
								// with the current culture.
								date = date.ToUniversalTime();
								text = date.ToString(StringPool.Lookup(-187994019), CultureInfo.InvariantCulture);
								break;
							case ItemKind5.Number:
								dataType = StringPool.Lookup(-187816308);
								text = ColorCodec.FormatInteger(property.GetInt32());
								break;
							case ItemKind5.Double:
								dataType = StringPool.Lookup(-187816308);
								text = ColorCodec.FormatNumber(property.GetDouble());
								break;
						}
						if (dataType != null)
						{
							writer.WriteAttributeString(StringPool.Lookup(-187870709), null, dataType);
						}
						if (text == null)
						{
							text = property.GetValue().ToString();
						}
						writer.WriteString(text);
						writer.WriteEndElement(true);
					}
				}
				writer.WriteEndElement();
				writer.SetCustomMode(false);
			}
		}
		this.WritePalette(writer);
		// Opens the names container on the first qualifying name and closes it only if opened, so
		// a workbook without such names writes no container.
		bool namesStarted = false;
		if (this.formulaFormatter != null)
		{
			this.formulaFormatter.Reset();
			this.formulaFormatter.ResetSheet();
		}
		foreach (NameEntry name in this.worksheets.GetNames())
		{
			// Only workbook-level names qualify here (sheet index 0); WriteSheetNames handles
			// names whose index is a sheet position plus one. Names with broken definitions, or
			// with a null or empty RefersTo, are skipped.
			if (name.GetSheetIndex() == 0 && !name.Definition.IsBroken(this.worksheets) && name.GetRefersTo() != null && name.GetRefersTo().Length != 0)
			{
				if (!namesStarted)
				{
					writer.WriteStartElement(StringPool.Lookup(-188066988), null);
					namesStarted = true;
				}
				writer.WriteStartElement(StringPool.Lookup(-188067035), null);
				writer.WriteAttributeString(StringPool.Lookup(-188067023), null, name.GetName());
				if (name.IsHidden())
				{
					writer.WriteAttributeString(StringPool.Lookup(-188067065), null, StringPool.Lookup(-187720485));
				}
				// The first name that needs formatting creates the formatter, which the worksheet
				// pass then keeps using.
				if (this.formulaFormatter == null)
				{
					this.CreateFormatter();
					this.formulaFormatter.ResetSheet();
				}
				this.formulaFormatter.CurrentDefinition = name.Definition;
				// FormatFormula gets the full token list (0, -1) after CurrentDefinition is set to
				// this name's definition.
				writer.WriteAttributeString(StringPool.Lookup(-188067049), null, this.formulaFormatter.FormatFormula(name.Definition.Tokens, 0, -1));
				writer.WriteEndElement();
			}
		}
		if (namesStarted)
		{
			writer.WriteEndElement();
		}
		// Styles are written after the names and before any worksheet.
		this.WriteStyles(writer);
	}

	/// <summary>
	/// Compares palette entries 8 to 63 with ColorDefaults and returns without output unless one
	/// differs. It then writes only the differing entries, each numbered from 0 by subtracting 8: a
	/// changed entry at position 10 is written with index 2. The color text is a looked-up prefix
	/// plus the formatted ARGB value with its first two characters dropped.
	/// </summary>
	[Toggle(true)]
	private void WritePalette(MarkupWriter writer)
	{
		int[] colors = this.worksheets.GetPalette().Colors;
		bool changed = false;
		for (int i = 8; i < 64; i++)
		{
			if (colors[i] != ColorDefaults.DefaultColors[i])
			{
				changed = true;
				break;
			}
		}
		if (!changed)
		{
			return;
		}
		writer.WriteStartElement(StringPool.Lookup(-188066847));
		writer.WriteStartElement(StringPool.Lookup(-188066874));
		for (int i = 8; i < 64; i++)
		{
			if (colors[i] != ColorDefaults.DefaultColors[i])
			{
				Color color = this.worksheets.GetPalette().GetColor(i);
				int argb = color.ToArgb();
				string hex = StringPool.Lookup(-187750772) + StringConverter.FormatIntSpecG(argb).Substring(2);
				writer.WriteStartElement(StringPool.Lookup(-188066857));
				writer.WriteStartElement(StringPool.Lookup(-188066907));
				writer.WriteString((i - 8).ToString());
				writer.WriteEndElement();
				writer.WriteStartElement(StringPool.Lookup(-188066901));
				writer.WriteString(hex);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		writer.WriteEndElement();
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the names container for one sheet, even when no name belongs to it. Sheet-level names
	/// carry a 1-based sheet index, so the sheet at position 0 matches names with index 1. A name
	/// is written when its definition is not broken, RefersTo is not null, and either RefersTo is
	/// non-empty or the name has no value.
	/// </summary>
	private void WriteSheetNames(MarkupWriter writer, Worksheet3 sheet, Workbook workbook)
	{
		writer.WriteStartElement(StringPool.Lookup(-188066988), null);
		if (this.formulaFormatter != null)
		{
			this.formulaFormatter.ResetSheet();
		}
		foreach (NameEntry name in workbook.GetWorksheets().GetNames())
		{
			if (name.GetSheetIndex() != sheet.GetIndex() + 1)
			{
				continue;
			}
			if (!name.Definition.IsBroken(this.worksheets) && name.GetRefersTo() != null)
			{
				if (name.GetRefersTo().Length != 0 || name.GetValue() == null)
				{
					writer.WriteStartElement(StringPool.Lookup(-188067035), null);
					writer.WriteAttributeString(StringPool.Lookup(-188067023), null, name.GetName());
					if (name.IsHidden())
					{
						writer.WriteAttributeString(StringPool.Lookup(-188067065), null, StringPool.Lookup(-187720485));
					}
					// A formatter created here is pointed at this sheet before use; an existing
					// one was already given ResetSheet above.
					if (this.formulaFormatter == null)
					{
						this.CreateFormatter();
						this.formulaFormatter.SetContext(sheet);
						this.formulaFormatter.ResetSheet();
					}
					this.formulaFormatter.CurrentDefinition = name.Definition;
					writer.WriteAttributeString(StringPool.Lookup(-188067049), null, this.formulaFormatter.FormatFormula(name.Definition.Tokens, 0, -1));
					writer.WriteEndElement();
				}
			}
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes a page-break block only when there is at least one break, with separate lists for row
	/// breaks and column breaks. A start value of 1 is left out. End values are clamped (columns to
	/// 255, rows to 65535) and left out when they hit the clamp. Example: a row break ending at
	/// column 300 clamps to 255 and writes no end element, while one ending at 100 writes 100.
	/// </summary>
	private static void WritePageBreaks(MarkupWriter writer, Worksheet3 sheet, Workbook workbook)
	{
		RangeCollection rowBreaks = sheet.GetHorizontalPageBreaks();
		CountSource columnBreaks = sheet.GetVerticalPageBreaks();
		if (rowBreaks.Count != 0 || columnBreaks.Count != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188066881), null);
			if (rowBreaks.Count != 0)
			{
				writer.WriteStartElement(StringPool.Lookup(-188066936), null);
				foreach (Entry pageBreak in rowBreaks)
				{
					writer.WriteStartElement(StringPool.Lookup(-188066918), null);
					writer.WriteStartElement(StringPool.Lookup(-187977310), null);
					writer.WriteString(ColorCodec.FormatInteger(pageBreak.GetRow()));
					writer.WriteEndElement();
					if (pageBreak.GetStartColumn() != 1)
					{
						writer.WriteStartElement(StringPool.Lookup(-188067211), null);
						writer.WriteString(ColorCodec.FormatInteger(pageBreak.GetStartColumn()));
						writer.WriteEndElement();
					}
					int endColumn = pageBreak.GetEndColumn() > 255 ? 255 : pageBreak.GetEndColumn();
					if (endColumn != 255)
					{
						writer.WriteStartElement(StringPool.Lookup(-188067260), null);
						writer.WriteString(ColorCodec.FormatInteger(endColumn));
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			if (columnBreaks.Count != 0)
			{
				writer.WriteStartElement(StringPool.Lookup(-188067243), null);
				// Each column-break entry's GetSize, GetOffset and GetMaxValue fill the places
				// that row, start column and end column fill in the row-break loop.
				foreach (BoundedCounter pageBreak in columnBreaks)
				{
					writer.WriteStartElement(StringPool.Lookup(-188067289), null);
					writer.WriteStartElement(StringPool.Lookup(-187977290), null);
					writer.WriteString(ColorCodec.FormatInteger(pageBreak.GetSize()));
					writer.WriteEndElement();
					if (pageBreak.GetOffset() != 1)
					{
						writer.WriteStartElement(StringPool.Lookup(-188067274), null);
						writer.WriteString(ColorCodec.FormatInteger(pageBreak.GetOffset()));
						writer.WriteEndElement();
					}
					int endRow = pageBreak.GetMaxValue() > 65535 ? 65535 : pageBreak.GetMaxValue();
					if (endRow != 65535)
					{
						writer.WriteStartElement(StringPool.Lookup(-188067327), null);
						writer.WriteString(ColorCodec.FormatInteger(endRow));
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes one element per validation: target ranges, type, criteria (a list, or an operator
	/// with a value or bounds), then display flags and messages. Formula text from AppendFormula
	/// has its first character dropped and is written only when something remains.
	/// </summary>
	private void WriteDataValidations(MarkupWriter writer, Worksheet3 sheet, Workbook workbook)
	{
		for (int i = 0; i < sheet.GetValidations().Count; i++)
		{
			DataValidation validation = sheet.GetValidations()[i];
			writer.WriteStartElement(StringPool.Lookup(-188067306), null);
			writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187974934));
			writer.WriteStartElement(StringPool.Lookup(-187870225), null);
			// Ranges become absolute 1-based R1C1 text joined by commas, and a single cell gets no
			// end part. Example: rows 0..0 and columns 1..1 give R1C2; rows 2..4 and columns 0..1
			// give R3C1:R5C2; together they give R1C2,R3C1:R5C2. The trailing comma is cut by
			// ToString(0, Length - 1), which is why this runs only when there is at least one
			// area.
			if (validation.Areas.GetCount() > 0)
			{
				StringBuilder ranges = new StringBuilder();
				for (int j = 0; j < validation.Areas.GetCount(); j++)
				{
					CellRange6 area = validation.Areas[j];
					ranges.Append('R');
					ranges.Append(area.StartRow + 1);
					ranges.Append('C');
					ranges.Append(area.StartColumn + 1);
					if (area.StartRow != area.EndRow || area.StartColumn != area.EndColumn)
					{
						ranges.Append(':');
						ranges.Append('R');
						ranges.Append(area.EndRow + 1);
						ranges.Append('C');
						ranges.Append(area.EndColumn + 1);
					}
					ranges.Append(',');
				}
				writer.WriteString(ranges.ToString(0, ranges.Length - 1));
			}
			writer.WriteEndElement();
			// AnyValue writes no type element; a type not listed in the switch writes an empty
			// one.
			if (validation.GetValidationType() != ValidationAction.AnyValue)
			{
				writer.WriteStartElement(StringPool.Lookup(-187698699), null);
				switch (validation.GetValidationType())
				{
					case ValidationAction.Custom:
						writer.WriteString(StringPool.Lookup(-188057491));
						break;
					case ValidationAction.Date:
						writer.WriteString(StringPool.Lookup(-187771084));
						break;
					case ValidationAction.Decimal:
						writer.WriteString(StringPool.Lookup(-188067091));
						break;
					case ValidationAction.List:
						writer.WriteString(StringPool.Lookup(-187918210));
						break;
					case ValidationAction.TextLength:
						writer.WriteString(StringPool.Lookup(-188067085));
						break;
					case ValidationAction.Time:
						writer.WriteString(StringPool.Lookup(-187771079));
						break;
					case ValidationAction.WholeNumber:
						writer.WriteString(StringPool.Lookup(-188067134));
						break;
				}
				writer.WriteEndElement();
			}
			// Creates the formatter if needed so that the formula branches below can use it; each
			// branch then calls SetContext(validation) before formatting.
			if (this.formulaFormatter == null)
			{
				this.CreateFormatter();
				this.formulaFormatter.SetContext(sheet);
			}
			if (validation.GetValidationType() == ValidationAction.List)
			{
				// An explicit list wins over Formula1. Its NUL separators become commas, one
				// looked-up string inside it is replaced by another, and the result is wrapped in
				// the first string on both sides.
				string list = validation.GetListText();
				if (list != null)
				{
					list = StringPool.Lookup(-187751795) + list.Replace('\0', ',').Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711)) + StringPool.Lookup(-187751795);
				}
				else if (validation.Formula1 != null)
				{
					this.formulaFormatter.SetContext(validation);
					validation.Prepare(this.formulaFormatter);
					StringBuilder formula = new StringBuilder();
					this.formulaFormatter.AppendFormula(validation.Formula1, 0, -1, formula);
					// The formula text is taken from index 1, dropping the first character
					// AppendFormula wrote.
					list = formula.ToString(1, formula.Length - 1);
				}
				// A non-empty list is written after an empty marker element.
				if (!string.IsNullOrEmpty(list))
				{
					writer.WriteStartElement(StringPool.Lookup(-188067161));
					writer.WriteEndElement();
					writer.WriteStartElement(StringPool.Lookup(-187917993), null);
					writer.WriteString(list);
					writer.WriteEndElement();
				}
			}
			else
			{
				if (validation.GetOperator() != ArgumentKind.None)
				{
					writer.WriteStartElement(StringPool.Lookup(-187870269), null);
					switch (validation.GetOperator())
					{
						case ArgumentKind.Between:
							writer.WriteString(StringPool.Lookup(-187971643));
							break;
						case ArgumentKind.NotBetween:
							writer.WriteString(StringPool.Lookup(-188067149));
							break;
						case ArgumentKind.Equal:
							writer.WriteString(StringPool.Lookup(-187971637));
							break;
						case ArgumentKind.NotEqual:
							writer.WriteString(StringPool.Lookup(-188067198));
							break;
						case ArgumentKind.GreaterThan:
							writer.WriteString(StringPool.Lookup(-188067181));
							break;
						case ArgumentKind.GreaterOrEqual:
							writer.WriteString(StringPool.Lookup(-188066463));
							break;
						case ArgumentKind.LessThan:
							writer.WriteString(StringPool.Lookup(-187971617));
							break;
						case ArgumentKind.LessOrEqual:
							writer.WriteString(StringPool.Lookup(-187971656));
							break;
					}
					writer.WriteEndElement();
				}
				// Between and NotBetween write a minimum from Formula1 and a maximum from
				// Formula2. Prepare runs once, before whichever formula is formatted first. Each
				// bound is written only if its builder holds more than one character, that is,
				// something beyond the dropped first one.
				if (validation.GetOperator() == ArgumentKind.Between || validation.GetOperator() == ArgumentKind.NotBetween)
				{
					if (validation.Formula1 != null)
					{
						this.formulaFormatter.SetContext(validation);
						validation.Prepare(this.formulaFormatter);
						StringBuilder minimum = new StringBuilder();
						this.formulaFormatter.AppendFormula(validation.Formula1, 0, -1, minimum);
						if (minimum.Length > 1)
						{
							writer.WriteStartElement(StringPool.Lookup(-187813096), null);
							writer.WriteString(minimum.ToString(1, minimum.Length - 1));
							writer.WriteEndElement();
						}
					}
					if (validation.Formula2 != null)
					{
						if (validation.Formula1 == null)
						{
							this.formulaFormatter.SetContext(validation);
							validation.Prepare(this.formulaFormatter);
						}
						StringBuilder maximum = new StringBuilder();
						this.formulaFormatter.AppendFormula(validation.Formula2, 0, -1, maximum);
						if (maximum.Length > 1)
						{
							writer.WriteStartElement(StringPool.Lookup(-187813098), null);
							writer.WriteString(maximum.ToString(1, maximum.Length - 1));
							writer.WriteEndElement();
						}
					}
				}
				else if (validation.Formula1 != null)
				{
					// Operators other than Between and NotBetween, including None, write Formula1
					// as a single value.
					this.formulaFormatter.SetContext(validation);
					validation.Prepare(this.formulaFormatter);
					StringBuilder value = new StringBuilder();
					this.formulaFormatter.AppendFormula(validation.Formula1, 0, -1, value);
					if (value.Length > 1)
					{
						writer.WriteStartElement(StringPool.Lookup(-187917993), null);
						writer.WriteString(value.ToString(1, value.Length - 1));
						writer.WriteEndElement();
					}
				}
			}
			// From here on an element is written only for a non-default setting: blanks not
			// ignored, no in-cell dropdown, an IME mode other than NoControl, input or error
			// display off, an alert style other than Stop, or a non-empty title or message.
			if (!validation.GetIgnoreBlank())
			{
				writer.WriteStartElement(StringPool.Lookup(-188066454), null);
				writer.WriteEndElement();
			}
			if (!validation.GetInCellDropDown())
			{
				writer.WriteStartElement(StringPool.Lookup(-188066437), null);
				writer.WriteEndElement();
			}
			if (validation.GetImeMode() != UnderlineStyle2.NoControl)
			{
				writer.WriteStartElement(StringPool.Lookup(-188066485), null);
				// Only On and Off get text; any other mode except NoControl writes an empty
				// element.
				switch (validation.GetImeMode())
				{
					case UnderlineStyle2.On:
						writer.WriteString(StringPool.Lookup(-187720485));
						break;
					case UnderlineStyle2.Off:
						writer.WriteString(StringPool.Lookup(-187711090));
						break;
				}
				writer.WriteEndElement();
			}
			if (!validation.GetShowInput())
			{
				writer.WriteStartElement(StringPool.Lookup(-188066471), null);
				writer.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(validation.GetInputTitle()))
			{
				writer.WriteStartElement(StringPool.Lookup(-188066519), null);
				writer.WriteString(validation.GetInputTitle());
				writer.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(validation.GetInputMessage()))
			{
				writer.WriteStartElement(StringPool.Lookup(-188066504), null);
				writer.WriteString(validation.GetInputMessage());
				writer.WriteEndElement();
			}
			if (!validation.GetShowError())
			{
				writer.WriteStartElement(StringPool.Lookup(-188066539), null);
				writer.WriteEndElement();
			}
			if (validation.GetAlertStyle() != ReadingOrder.Stop)
			{
				writer.WriteStartElement(StringPool.Lookup(-188066331), null);
				switch (validation.GetAlertStyle())
				{
					case ReadingOrder.Warning:
						writer.WriteString(StringPool.Lookup(-188066316));
						break;
					case ReadingOrder.Information:
						writer.WriteString(StringPool.Lookup(-188066311));
						break;
				}
				writer.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(validation.GetErrorTitle()))
			{
				writer.WriteStartElement(StringPool.Lookup(-188066366), null);
				writer.WriteString(validation.GetErrorTitle());
				writer.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(validation.GetErrorMessage()))
			{
				writer.WriteStartElement(StringPool.Lookup(-188066337), null);
				writer.WriteString(validation.GetErrorMessage());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes the sheet options element: visibility, zero display, zoom, page layout, header,
	/// footer, margins, print settings, gridline and heading display, tab color, panes and
	/// selections, and protection. Most children appear only when their value differs from the
	/// default the code tests. The page-setup and print containers and the paper size are always
	/// written.
	/// </summary>
	private static void WriteWorksheetOptions(MarkupWriter writer, Worksheet3 sheet, Workbook workbook)
	{
		writer.WriteStartElement(StringPool.Lookup(-187843883), null);
		writer.WriteAttributeString(StringPool.Lookup(-187696177), null, null, StringPool.Lookup(-187974934));
		if (!sheet.IsVisible())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842810), null);
			writer.WriteString(StringPool.Lookup(-187842588));
			writer.WriteEndElement();
		}
		if (!sheet.GetDisplayZeros())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842771), null);
			writer.WriteEndElement();
		}
		if (sheet.GetZoom() != 100)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842728), null);
			writer.WriteString(ColorCodec.FormatInteger(sheet.GetZoom()));
			writer.WriteEndElement();
		}
		PageSetup setup = sheet.GetPageSetup();
		writer.WriteStartElement(StringPool.Lookup(-188066386), null);
		// The layout element appears if orientation, horizontal centering, vertical centering or a
		// fixed first page number is non-default. It then carries only the attributes that are
		// non-default.
		if (setup.GetOrientation() != ElementKind2.Portrait || (setup.GetCenterHorizontally() || setup.GetCenterVertically() || !setup.IsAutoFirstPageNumber()))
		{
			writer.WriteStartElement(StringPool.Lookup(-188066370), null);
			if (setup.GetOrientation() != ElementKind2.Portrait)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066419), null, StringPool.Lookup(-187862406));
			}
			if (setup.GetCenterHorizontally())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066407), null, StringPool.Lookup(-187720485));
			}
			if (setup.GetCenterVertically())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066704), null, StringPool.Lookup(-187720485));
			}
			if (!setup.IsAutoFirstPageNumber())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066743), null, ColorCodec.FormatInteger(setup.GetFirstPageNumber()));
			}
			writer.WriteEndElement();
		}
		// Header and footer are each written when their margin differs from 1.27 or their encoded
		// text is non-empty. A margin is divided by 2.54 before writing, so a header margin of
		// 2.54 is written as 1, and one of 1.27 is not written.
		string header = setup.GetHeaderFooterText(true, StringKind.Encoded);
		if (setup.GetHeaderMargin() != 1.27 || header != null && header.Length > 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188066783), null);
			if (setup.GetHeaderMargin() != 1.27)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066764), null, ColorCodec.FormatNumber(setup.GetHeaderMargin() / 2.54));
			}
			if (header != null && header.Length > 0)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066811), null, header);
			}
			writer.WriteEndElement();
		}
		string footer = setup.GetHeaderFooterText(false, StringKind.Encoded);
		if (setup.GetFooterMargin() != 1.27 || footer != null && footer.Length > 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188066808), null);
			if (setup.GetFooterMargin() != 1.27)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066764), null, ColorCodec.FormatNumber(setup.GetFooterMargin() / 2.54));
			}
			if (footer != null && footer.Length > 0)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066811), null, footer);
			}
			writer.WriteEndElement();
		}
		// Margins are compared with 2.54 for top and bottom and 1.905 for left and right, using
		// exact double equality. Each one that differs is written divided by 2.54; a left margin
		// of 3.81 is written as 1.5.
		if (setup.GetTopMargin() != 2.54 || setup.GetBottomMargin() != 2.54 || setup.GetLeftMargin() != 1.905 || setup.GetRightMargin() != 1.905)
		{
			writer.WriteStartElement(StringPool.Lookup(-188066785), null);
			if (setup.GetTopMargin() != 2.54)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066583), null, ColorCodec.FormatNumber(setup.GetTopMargin() / 2.54));
			}
			if (setup.GetBottomMargin() != 2.54)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066563), null, ColorCodec.FormatNumber(setup.GetBottomMargin() / 2.54));
			}
			if (setup.GetLeftMargin() != 1.905)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066622), null, ColorCodec.FormatNumber(setup.GetLeftMargin() / 2.54));
			}
			if (setup.GetRightMargin() != 1.905)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188066607), null, ColorCodec.FormatNumber(setup.GetRightMargin() / 2.54));
			}
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		if (!setup.IsPrintEnabled())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842796), null);
			writer.WriteEndElement();
		}
		writer.WriteStartElement(StringPool.Lookup(-187842732), null);
		if (setup.GetPrintErrorsBlank())
		{
			writer.WriteElementString(StringPool.Lookup(-188066649), null);
		}
		if (setup.GetFitToPagesWide() != 1)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842612), null);
			writer.WriteString(ColorCodec.FormatInteger(setup.GetFitToPagesWide()));
			writer.WriteEndElement();
		}
		if (setup.GetFitToPagesTall() != 1)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842595), null);
			writer.WriteString(ColorCodec.FormatInteger(setup.GetFitToPagesTall()));
			writer.WriteEndElement();
		}
		if (setup.GetPageOrder() == BorderStyle5.OverThenDown)
		{
			writer.WriteStartElement(StringPool.Lookup(-187843002), null);
			writer.WriteEndElement();
		}
		if (setup.GetBlackAndWhite())
		{
			writer.WriteStartElement(StringPool.Lookup(-187843038), null);
			writer.WriteEndElement();
		}
		if (setup.GetDraft())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842842), null);
			writer.WriteEndElement();
		}
		// InPlace and AtEnd write their own text; any other value except None writes an empty
		// element.
		if (setup.GetPrintComments() != SheetKind.None)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842965), null);
			if (setup.GetPrintComments() == SheetKind.InPlace)
			{
				writer.WriteString(StringPool.Lookup(-187846173));
			}
			else if (setup.GetPrintComments() == SheetKind.AtEnd)
			{
				writer.WriteString(StringPool.Lookup(-187846371));
			}
			writer.WriteEndElement();
		}
		// Displayed writes nothing. Blank, Dash and NA each write their own text, and any other
		// value writes an empty element.
		if (setup.GetPrintErrors() != Justification.Displayed)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842992), null);
			switch (setup.GetPrintErrors())
			{
				case Justification.Blank:
					writer.WriteString(StringPool.Lookup(-187846391));
					break;
				case Justification.Dash:
					writer.WriteString(StringPool.Lookup(-187702087));
					break;
				case Justification.NA:
					writer.WriteString(StringPool.Lookup(-187807660));
					break;
			}
			writer.WriteEndElement();
		}
		if (setup.GetScale() != 100)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842627), null);
			writer.WriteString(ColorCodec.FormatInteger(setup.GetScale()));
			writer.WriteEndElement();
		}
		writer.WriteStartElement(StringPool.Lookup(-187842687), null);
		// Letter paper writes a looked-up name; every other size writes the enum's numeric value.
		if (setup.GetPaperSize() == LineStyle2.Letter)
		{
			writer.WriteString(StringPool.Lookup(-188066628));
		}
		else
		{
			writer.WriteString(ColorCodec.FormatInteger((int)setup.GetPaperSize()));
		}
		writer.WriteEndElement();
		// A quality of 300 writes nothing. Any other value is written twice, under two element
		// names, and a negative quality becomes 600 first, so -1 writes 600 in both.
		int quality = setup.GetPrintQuality();
		if (quality != 300)
		{
			if (quality < 0)
			{
				quality = 600;
			}
			writer.WriteStartElement(StringPool.Lookup(-187708731), null);
			writer.WriteString(ColorCodec.FormatInteger(quality));
			writer.WriteEndElement();
			writer.WriteStartElement(StringPool.Lookup(-187708765), null);
			writer.WriteString(ColorCodec.FormatInteger(quality));
			writer.WriteEndElement();
		}
		if (setup.GetPrintGridlines())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842643), null);
			writer.WriteEndElement();
		}
		if (setup.GetPrintHeadings())
		{
			writer.WriteStartElement(StringPool.Lookup(-187842660), null);
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		if (!sheet.GetDisplayGridlines())
		{
			writer.WriteStartElement(StringPool.Lookup(-187843183), null);
			writer.WriteEndElement();
		}
		if (!sheet.GetDisplayHeadings())
		{
			writer.WriteStartElement(StringPool.Lookup(-188066682), null);
			writer.WriteEndElement();
		}
		// A tab color is written only for indexes 0 to 63; -1 and larger values write nothing.
		if (sheet.GetTabColorIndex() != -1 && sheet.GetTabColorIndex() < 64)
		{
			writer.WriteStartElement(StringPool.Lookup(-187843543), null);
			writer.WriteString(ColorCodec.FormatInteger(sheet.GetTabColorIndex()));
			writer.WriteEndElement();
		}
		// Panes and selections are written inside the options element, before protection.
		WritePanes(writer, sheet);
		// Protection is written as raw fragments. The two selection settings each write one of two
		// fragments every time, while the remaining permissions each write a fragment only when
		// allowed.
		if (sheet.protection != null)
		{
			if (!sheet.GetProtection().IsSelectingLockedCellsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066658));
			}
			else
			{
				writer.WriteRaw(StringPool.Lookup(-188065982));
			}
			if (!sheet.GetProtection().IsSelectingUnlockedCellsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188065999));
			}
			else
			{
				writer.WriteRaw(StringPool.Lookup(-188065823));
			}
			if (sheet.GetProtection().IsFormattingCellsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188065840));
			}
			if (sheet.GetProtection().IsFormattingColumnsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188065873));
			}
			if (sheet.GetProtection().IsFormattingRowsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188065864));
			}
			if (sheet.GetProtection().IsInsertingColumnsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188065903));
			}
			if (sheet.GetProtection().IsInsertingRowsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066194));
			}
			if (sheet.GetProtection().IsInsertingHyperlinksAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066239));
			}
			if (sheet.GetProtection().IsDeletingColumnsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066213));
			}
			if (sheet.GetProtection().IsDeletingRowsAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066254));
			}
			if (sheet.GetProtection().IsSortingAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066283));
			}
			if (sheet.GetProtection().IsFilteringAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066068));
			}
			if (sheet.GetProtection().IsUsingPivotTablesAllowed())
			{
				writer.WriteRaw(StringPool.Lookup(-188066099));
			}
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the top row and left column when non-zero, the pane settings when the sheet has
	/// panes, and a selections list when the window has any. A frozen sheet gets two empty flag
	/// elements. A split row or column is written only when non-zero, each followed by the first
	/// row or column of the far pane. The active pane is always written when panes exist.
	/// </summary>
	[Toggle(true)]
	private static void WritePanes(MarkupWriter writer, Worksheet3 sheet)
	{
		if (sheet.GetTopRow() != 0)
		{
			writer.WriteElementString(StringPool.Lookup(-187843467), ColorCodec.FormatInteger(sheet.GetTopRow()));
		}
		if (sheet.GetLeftColumn() != 0)
		{
			writer.WriteElementString(StringPool.Lookup(-187843567), ColorCodec.FormatInteger(sheet.GetLeftColumn()));
		}
		if (sheet.GetPanes() != null)
		{
			BorderSet panes = sheet.GetPanes();
			if (sheet.IsFrozen())
			{
				writer.WriteElementString(StringPool.Lookup(-187843401), null);
				writer.WriteElementString(StringPool.Lookup(-187843519), null);
			}
			if (panes.GetSplitRow() != 0)
			{
				writer.WriteElementString(StringPool.Lookup(-187843455), ColorCodec.FormatInteger(panes.GetSplitRow()));
				writer.WriteElementString(StringPool.Lookup(-187843362), ColorCodec.FormatInteger(panes.GetTopRowBottomPane()));
			}
			if (panes.GetSplitColumn() != 0)
			{
				writer.WriteElementString(StringPool.Lookup(-187843491), ColorCodec.FormatInteger(panes.GetSplitColumn()));
				writer.WriteElementString(StringPool.Lookup(-187843425), ColorCodec.FormatInteger(panes.GetLeftColumnRightPane()));
			}
			writer.WriteElementString(StringPool.Lookup(-187842703), ColorCodec.FormatNumber(panes.GetActivePane()));
		}
		if (sheet.GetWindow().Selections != null && sheet.GetWindow().Selections.Count != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-187842752));
			for (int i = 0; i < sheet.GetWindow().Selections.Count; i++)
			{
				// Each selection writes its pane number, the active row and column when non-zero,
				// and all of its ranges through ColorParser.FormatRanges.
				ColumnBuilder pane = sheet.GetWindow().Selections[i];
				writer.WriteStartElement(StringPool.Lookup(-188066144));
				writer.WriteElementString(StringPool.Lookup(-187771071), ColorCodec.FormatNumber(pane.GetNumber()));
				if (pane.GetActiveRow() != 0)
				{
					writer.WriteElementString(StringPool.Lookup(-188066123), ColorCodec.FormatInteger(pane.GetActiveRow()));
				}
				if (pane.GetActiveColumn() != 0)
				{
					writer.WriteElementString(StringPool.Lookup(-188066171), ColorCodec.FormatInteger(pane.GetActiveColumn()));
				}
				string ranges = ColorParser.FormatRanges(pane.GetRanges(), 0, pane.GetRanges().Count);
				writer.WriteElementString(StringPool.Lookup(-188066155), ranges);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Gathers what the cell at (row, column) needs written: whether it starts the next pending
	/// merge, the first hyperlink whose address contains it, and the first comment whose Width()
	/// equals the row and Height() the column. Returns null when none of these applies and there is
	/// no stored cell; WriteWorksheet then writes no element for that position.
	/// </summary>
	private static CellSpanInfo BuildSpanInfo(Worksheet2 cells, int row, int column, CellEditor cell, ArrayList merges, int mergeIndex)
	{
		bool isMergeStart = false;
		CellLink link = null;
		DiagramShape comment = null;
		// Only merges[mergeIndex] is checked. The merges must therefore be sorted in the order
		// rows and then columns are visited, and mergeIndex must advance as each start is written.
		if (mergeIndex < merges.Count)
		{
			CellRange8 merge = (CellRange8)merges[mergeIndex];
			if (merge.Row == row)
			{
				if (merge.Column == column)
				{
					isMergeStart = true;
				}
			}
		}
		// Hyperlinks and comments are scanned linearly for every visited cell, so the cost grows
		// with cells times the number of links and comments.
		RegionCollection hyperlinks = cells.workbook.GetHyperlinks();
		for (int i = 0; i < hyperlinks.Count; i++)
		{
			CellLink candidate = hyperlinks[i];
			if (candidate.GetAddress().StartColumn <= column && column <= candidate.GetAddress().EndColumn && candidate.GetAddress().StartRow <= row && row <= candidate.GetAddress().EndRow)
			{
				link = candidate;
				break;
			}
		}
		AnchorCollection comments = cells.workbook.GetComments();
		for (int i = 0; i < comments.Count; i++)
		{
			DiagramShape candidate = comments[i];
			if (candidate.Width() == row && candidate.Height() == column)
			{
				comment = candidate;
				break;
			}
		}
		if (isMergeStart || cell != null || link != null || comment != null)
		{
			CellSpanInfo info = new CellSpanInfo();
			info.IsMergeStart = isMergeStart;
			if (isMergeStart)
			{
				info.MergeRange = (CellRange8)merges[mergeIndex];
			}
			info.Cell = cell;
			info.Link = link;
			info.Comment = comment;
			return info;
		}
		return null;
	}

	/// <summary>
	/// Makes WriteWorksheet write a row element even when the row store has nothing for the row.
	/// Returns true when the next pending merge starts on this row, when a hyperlink's row span
	/// covers it, or when a comment's Width() equals it.
	/// </summary>
	private static bool HasRowContent(Worksheet3 sheet, int row, ArrayList merges, int mergeIndex)
	{
		if (mergeIndex < merges.Count)
		{
			CellRange8 merge = (CellRange8)merges[mergeIndex];
			if (merge.Row == row)
			{
				return true;
			}
		}
		RegionCollection hyperlinks = sheet.GetHyperlinks();
		for (int i = 0; i < hyperlinks.Count; i++)
		{
			CellLink link = hyperlinks[i];
			if (link.GetAddress().StartRow <= row && link.GetAddress().EndRow >= row)
			{
				return true;
			}
		}
		AnchorCollection comments = sheet.GetComments();
		for (int i = 0; i < comments.Count; i++)
		{
			if (comments[i].Width() == row)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the last row and column that need writing. The row starts from the GetCount() value of
	/// the last stored row, which WriteWorksheet treats as a row's index, or -1 with no rows; the
	/// column starts from GetMaxColumn(0). Merges extend both by their end corner (useEnd) or start
	/// corner, hyperlinks by their end, and comments by Width() and Height(). With limitToLegacy
	/// the column is clamped to 255; rows are not clamped here.
	/// </summary>
	private static void GetUsedBounds(Worksheet3 sheet, ArrayList merges, bool useEnd, bool limitToLegacy, out int maxRow, out int maxColumn)
	{
		maxRow = -1;
		if (sheet.GetCells().GetRows().GetRowCount() > 0)
		{
			maxRow = sheet.GetCells().GetRows().GetRow(sheet.GetCells().GetRows().GetRowCount() - 1).GetCount();
		}
		maxColumn = sheet.GetCells().GetMaxColumn((short)0);
		for (int i = 0; i < merges.Count; i++)
		{
			CellRange8 merge = (CellRange8)merges[i];
			if (useEnd)
			{
				if (merge.RowEnd > maxRow)
				{
					maxRow = merge.RowEnd;
				}
				if (merge.ColumnEnd > maxColumn)
				{
					maxColumn = merge.ColumnEnd;
				}
			}
			else
			{
				if (merge.Row > maxRow)
				{
					maxRow = merge.Row;
				}
				if (merge.Column > maxColumn)
				{
					maxColumn = merge.Column;
				}
			}
		}
		RegionCollection hyperlinks = sheet.GetHyperlinks();
		for (int i = 0; i < hyperlinks.Count; i++)
		{
			CellLink link = hyperlinks[i];
			if (link.GetAddress().EndRow > maxRow)
			{
				maxRow = link.GetAddress().EndRow;
			}
			if (link.GetAddress().EndColumn > maxColumn)
			{
				maxColumn = link.GetAddress().EndColumn;
			}
		}
		AnchorCollection comments = sheet.GetComments();
		for (int i = 0; i < comments.Count; i++)
		{
			DiagramShape comment = comments[i];
			if (comment.Width() > maxRow)
			{
				maxRow = comment.Width();
			}
			if (comment.Height() > maxColumn)
			{
				maxColumn = comment.Height();
			}
		}
		if (limitToLegacy && maxColumn > 255)
		{
			maxColumn = 255;
		}
	}

	/// <summary>
	/// Writes one worksheet element in this order: name and protection attributes, sheet names, the
	/// table element with attributes from WriteColumns, rows and cells, then the trailing blocks.
	/// Rows and cells are stored sparsely. The row loop runs from 0 to maxRow and the cell loop
	/// from 0 to maxColumn, while cursors over the stores move in step, each keeping one stored
	/// item of look-ahead.
	/// </summary>
	private void WriteWorksheet(MarkupWriter writer, Worksheet3 sheet, bool indent, bool limitToLegacy, bool alwaysWriteIndex)
	{
		Workbook workbook = sheet.GetWorkbook();
		writer.WriteStartElement(StringPool.Lookup(-187822680));
		writer.WriteAttributeString(StringPool.Lookup(-188067023), null, sheet.GetName());
		Worksheet2 cells = sheet.GetCells();
		// LimitToLegacyRange is applied to the cell store before any bounds are read from it.
		if (limitToLegacy)
		{
			cells.LimitToLegacyRange();
		}
		if (sheet.protection != null && !sheet.GetProtection().IsEditingContentsAllowed())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044960), null, StringPool.Lookup(-187720485));
		}
		this.WriteSheetNames(writer, sheet, workbook);
		writer.WriteStartElement(StringPool.Lookup(-188044931), null);
		// Merged areas are copied into CellRange8 objects and sorted, giving the ordered list that
		// mergeIndex walks.
		CellRangeCollection mergedCells = sheet.GetCells().MergedCells;
		ArrayList merges = new ArrayList(mergedCells.Count);
		for (int i = 0; i < mergedCells.Count; i++)
		{
			merges.Add(new CellRange8(mergedCells[i]));
		}
		merges.Sort();
		// Heights are compared as GetStandardHeight times 20, cut to short. A standard height of
		// 15 gives 300, and a row 300 high then writes no height attribute.
		short defaultRowHeight = (short)(cells.GetStandardHeight() * 20d);
		// Called while the table element has only attributes written so far.
		WriteColumns(writer, sheet, workbook, merges, limitToLegacy);
		int lastColumnWritten = -1;
		// Maps a merge's first column to that merge while its rows are being written, so later
		// rows skip the covered columns.
		Hashtable openMerges = new Hashtable();
		int mergeIndex = 0;
		int maxRow = -1;
		int maxColumn = -1;
		// Bounds here use merge start corners (useEnd false), because covered cells past the start
		// get no element of their own.
		GetUsedBounds(sheet, merges, false, limitToLegacy, out maxRow, out maxColumn);
		RowCollection2 rows = cells.GetRows();
		BorderInfo rowInfoBuffer = new BorderInfo();
		Row nextRow = null;
		int nextRowIndex = -1;
		IMatrixSource rowSource = cells.GetRowSource();
		Cursor rowCursor = null;
		Cursor cellCursor = null;
		CellEditor nextCell = null;
		int nextCellColumn = -1;
		int position = -1;
		// Primes the look-ahead: nextRow becomes the first stored row and nextRowIndex its index.
		// An empty store leaves the cursor null and nextRowIndex -1, so every row index takes the
		// no-row path. BeginSheet runs here only on an existing formatter; a formatter created
		// later for a cell formula gets BeginSheet where it is created.
		if (rowSource.GetCount() > 0)
		{
			rowCursor = rowSource.GetCursor(-1, -1, false);
			position = rowCursor.MoveNext();
			nextRow = new Row(cells, rows, rowSource.GetData(position), false);
			nextRowIndex = nextRow.GetCount();
			if (this.formulaFormatter != null)
			{
				this.formulaFormatter.BeginSheet();
			}
		}
		for (int rowIndex = 0; rowIndex <= maxRow; rowIndex++)
		{
			Row row = null;
			BorderInfo rowInfo = null;
			int rowStyle = -1;
			// Each row index takes one of three paths. If the look-ahead row is this row, it is
			// taken and the next one fetched. If the look-ahead lags behind, the cursor advances
			// until a key reaches or passes this index. If it is ahead or used up, there is no
			// stored row. Example: with stored rows 2 and 5, indexes 0 and 1 get no row, and index
			// 2 takes row 2 and sets nextRowIndex to 5.
			if (nextRowIndex == rowIndex)
			{
				row = nextRow;
				position = rowCursor.MoveNext();
				if (position < 0)
				{
					nextRow = null;
					nextRowIndex = -1;
				}
				else
				{
					nextRow = new Row(cells, rows, rowSource.GetData(position), false);
					nextRowIndex = nextRow.GetCount();
				}
			}
			else if (rowIndex > nextRowIndex && nextRowIndex > -1)
			{
				// A key equal to rowIndex becomes the current row, with a new look-ahead after it.
				// A larger key becomes the new look-ahead and leaves this index without a row.
				// Running out clears the look-ahead.
				while (true)
				{
					position = rowCursor.MoveNext();
					if (position < 0)
					{
						nextRow = null;
						nextRowIndex = -1;
						break;
					}
					int key = rowSource.GetKeyAt(position);
					if (key == rowIndex)
					{
						row = new Row(cells, rows, rowSource.GetData(position), false);
						position = rowCursor.MoveNext();
						if (position < 0)
						{
							nextRow = null;
							nextRowIndex = -1;
						}
						else
						{
							nextRow = new Row(cells, rows, rowSource.GetData(position), false);
							nextRowIndex = nextRow.GetCount();
						}
						break;
					}
					if (key > rowIndex)
					{
						nextRow = new Row(cells, rows, rowSource.GetData(position), false);
						nextRowIndex = nextRow.GetCount();
						break;
					}
				}
			}
			if (row != null)
			{
				// Row info is read into one reused buffer, with DefaultStyleIndex as the fallback.
				// The row style counts only when IsEmphasized() is true; otherwise it is -1.
				rowInfo = row.Data.ReadInfo(rowInfoBuffer, DefaultStyleIndex);
				rowStyle = rowInfo.IsEmphasized() ? rowInfo.StyleIndex : -1;
			}
			// A row element is written when the stored row has cells, a style, the outline flag or
			// a non-default height, or when HasRowContent finds a merge start, a hyperlink or a
			// comment on the row.
			if (row != null && (row.GetCellCount() != 0 || rowStyle >= 0 || rowInfo.IsOutlined() || rowInfo.Height != defaultRowHeight) || HasRowContent(sheet, rowIndex, merges, mergeIndex))
			{
				writer.WriteStartElement(StringPool.Lookup(-187970963), null);
				writer.WriteAttributeString(StringPool.Lookup(-188044990), null, ColorCodec.FormatInteger(rowIndex + 1));
				if (row != null)
				{
					if (rowInfo.Height != defaultRowHeight)
					{
						// Heights are stored times 20, so 360 is written as 18.
						writer.WriteAttributeString(StringPool.Lookup(-188044973), null, ColorCodec.FormatNumber(rowInfo.Height / 20d));
					}
					if (rowStyle > -1)
					{
						// DefaultStyleIndex gets the looked-up default ID. Any other style gets
						// the prefix joined with its number, matching the IDs WriteStyle produces.
						writer.WriteAttributeString(StringPool.Lookup(-188045021), null, rowStyle == DefaultStyleIndex ? StringPool.Lookup(-187695573) : StringPool.Lookup(-187799587) + ColorCodec.FormatInteger(rowStyle));
					}
					if (rowInfo.IsOutlined())
					{
						writer.WriteAttributeString(StringPool.Lookup(-188067065), null, StringPool.Lookup(-187720485));
					}
				}
				// lastColumnWritten resets for each row. A first cell at column 0 therefore needs
				// no index attribute, but a first cell at column 2 does.
				lastColumnWritten = -1;
				nextCellColumn = -1;
				if (row != null && row.GetCellCount() > 0)
				{
					cellCursor = row.Data.GetCursor(-1, -1, false);
					position = cellCursor.MoveNext();
					nextCell = new CellEditor(row, position);
					nextCellColumn = nextCell.GetColumn();
				}
				for (int column = 0; column <= maxColumn; column++)
				{
					// While a merge opened in an earlier column covers this row, the loop jumps to
					// the merge's last column and the for increment moves past it. Once the row is
					// past the merge's end, the entry is removed.
					if (openMerges[column] != null)
					{
						CellRange8 openMerge = (CellRange8)openMerges[column];
						if (rowIndex > openMerge.RowEnd)
						{
							openMerges.Remove(column);
						}
						else if (rowIndex <= openMerge.RowEnd && rowIndex >= openMerge.Row)
						{
							column = openMerge.ColumnEnd;
							continue;
						}
					}
					CellEditor cell;
					// The cell look-ahead works like the row look-ahead: a matching column takes
					// nextCell and fetches the following one.
					if (column == nextCellColumn)
					{
						cell = nextCell;
						position = cellCursor.MoveNext();
						if (position < 0)
						{
							nextCell = null;
							nextCellColumn = -1;
						}
						else
						{
							nextCell = new CellEditor(row, position);
							nextCellColumn = nextCell.Cell.Column;
						}
					}
					else
					{
						cell = null;
						// Columns skipped under a merge can leave the look-ahead behind. This
						// branch then advances the cursor, taking a cell whose key equals the
						// column or keeping the first larger key as the new look-ahead.
						if (nextCellColumn > -1 && nextCellColumn < column)
						{
							while (true)
							{
								position = cellCursor.MoveNext();
								if (position < 0)
								{
									nextCell = null;
									nextCellColumn = -1;
									break;
								}
								int key = row.Data.GetKeyAt(position);
								if (key == column)
								{
									cell = new CellEditor(row, position);
									position = cellCursor.MoveNext();
									if (position < 0)
									{
										nextCell = null;
										nextCellColumn = -1;
									}
									else
									{
										nextCell = new CellEditor(row, position);
										nextCellColumn = nextCell.Cell.Column;
									}
									break;
								}
								if (key > column)
								{
									nextCell = new CellEditor(row, position);
									nextCellColumn = nextCell.Cell.Column;
									break;
								}
							}
						}
					}
					// A null span means nothing to write at this column, and lastColumnWritten is
					// left unchanged.
					CellSpanInfo span = BuildSpanInfo(cells, rowIndex, column, cell, merges, mergeIndex);
					if (span != null)
					{
						writer.WriteStartElement(StringPool.Lookup(-187787006), null);
						// An index is written after any gap, or every time when alwaysWriteIndex
						// is set. Example: after a cell at column 0, a cell at column 1 gets no
						// index and a cell at column 4 gets index 5.
						if (alwaysWriteIndex || column - lastColumnWritten > 1)
						{
							writer.WriteAttributeString(StringPool.Lookup(-188044990), null, ColorCodec.FormatInteger(column + 1));
						}
						lastColumnWritten = column;
						// A merge start records the merge in openMerges, writes its extra columns
						// and rows (end minus start), sets column to the merge's end and advances
						// mergeIndex. A 3-by-2 area starting at column 1, row 4 writes 2 and 1.
						// lastColumnWritten keeps the start column, so the first cell after the
						// merge gets an explicit index.
						if (span.IsMergeStart)
						{
							CellRange8 merge = span.MergeRange;
							openMerges[column] = merge;
							writer.WriteAttributeString(StringPool.Lookup(-188045006), null, ColorCodec.FormatInteger(merge.ColumnEnd - column));
							column = merge.ColumnEnd;
							writer.WriteAttributeString(StringPool.Lookup(-188045047), null, ColorCodec.FormatInteger(merge.RowEnd - rowIndex));
							mergeIndex++;
						}
						// Positions without a stored cell (link, comment or merge only) use
						// DefaultStyleIndex and no format.
						int styleIndex = DefaultStyleIndex;
						int formatIndex = -1;
						bool quotePrefix = false;
						if (span.Cell != null)
						{
							styleIndex = span.Cell.GetXfIndex();
							formatIndex = span.Cell.GetStoredFormat();
							if (formatIndex != -1)
							{
								quotePrefix = sheet.workbook.GetCellFormats().GetFormat(formatIndex).IsQuotePrefix();
							}
						}
						// A style attribute is written only when the style differs from what the
						// cell would inherit: the row style if the row has one, else the column
						// style from StyleMarker, with -1 read as DefaultStyleIndex. A cell at
						// DefaultStyleIndex writes one only on the formatIndex branch, when the
						// row has a value or the column style is neither -1 nor the default.
						bool writeStyle = false;
						if (styleIndex != DefaultStyleIndex)
						{
							if (rowStyle > -1)
							{
								if (styleIndex != rowStyle)
								{
									writeStyle = true;
								}
							}
							else
							{
								int columnStyle = cells.StyleMarker.GetColumnStyle(column);
								if (columnStyle < 0)
								{
									columnStyle = DefaultStyleIndex;
								}
								if (styleIndex != columnStyle)
								{
									writeStyle = true;
								}
							}
						}
						else if (formatIndex == DefaultStyleIndex)
						{
							if (row.HasValue())
							{
								writeStyle = true;
							}
							if (!writeStyle)
							{
								int columnStyle = cells.StyleMarker.GetColumnStyle(column);
								writeStyle = columnStyle != -1 && columnStyle != DefaultStyleIndex;
							}
						}
						if (writeStyle)
						{
							writer.WriteAttributeString(StringPool.Lookup(-188045021), null, formatIndex == DefaultStyleIndex ? StringPool.Lookup(-187695573) : StringPool.Lookup(-187799587) + styleIndex.ToString());
						}
						if (span.Link != null)
						{
							string target = span.Link.GetPath();
							// When ClassifyTarget returns 2, the target gets a looked-up prefix.
							if (span.Link.ClassifyTarget(sheet.workbook) == 2)
							{
								target = StringPool.Lookup(-187750772) + target;
							}
							writer.WriteAttributeString(StringPool.Lookup(-188045030), null, target);
							if (!string.IsNullOrEmpty(span.Link.GetNote()))
							{
								writer.WriteAttributeString(StringPool.Lookup(-188044824), null, span.Link.GetNote());
							}
						}
						if (span.Cell != null)
						{
							cell = span.Cell;
							// The data type starts as a looked-up default, which the newline
							// handling below also tests for; each value kind overrides it and sets
							// the text.
							string dataType = StringPool.Lookup(-188044858);
							string text = null;
							CellValue2 value = cell.Cell.GetValue();
							// A DateTime cell with a negative double goes out as a number. Any
							// other date is formatted through GetDate with a looked-up pattern
							// under the invariant culture.
							if (cell.GetValueType() == CellKind3.DateTime)
							{
								if (cell.GetDouble() < 0d)
								{
									dataType = StringPool.Lookup(-187771071);
									text = ColorCodec.FormatNumber(cell.GetDouble());
								}
								else
								{
									dataType = StringPool.Lookup(-188044843);
									text = cell.GetDate().ToString(StringPool.Lookup(-187994019), CultureInfo.InvariantCulture);
								}
							}
							else
							{
								// Error and String keep the default data type. RK values are cast
								// to int, and Double values use the display text under the
								// workbook settings. Any other kind leaves the text null.
								switch (value.Kind)
								{
									case ValueKind11.Bool:
										dataType = StringPool.Lookup(-188044838);
										text = (bool)value.Value ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598);
										break;
									case ValueKind11.RK:
										dataType = StringPool.Lookup(-187771071);
										text = ((int)value.Value).ToString();
										break;
									case ValueKind11.Double:
										dataType = StringPool.Lookup(-187771071);
										text = cell.Cell.GetDisplayText(true, sheet.workbook.GetWorkbook().GetSettings());
										break;
									case ValueKind11.Error:
										text = value.GetErrorText();
										break;
									case ValueKind11.String:
										text = (string)value.Value;
										break;
								}
							}
							// The formula goes out as an attribute before the data child. A
							// formatter created here gets this sheet as context and a BeginSheet
							// call, matching the call made before the row loop for an existing
							// formatter.
							if (cell.HasFormula() && ((FormulaCell2)cell.Cell.Value).Formula != null)
							{
								if (this.formulaFormatter == null)
								{
									this.CreateFormatter();
									this.formulaFormatter.SetContext(sheet);
									this.formulaFormatter.BeginSheet();
								}
								// For array formulas, only cells where IsSharedFormula() is true
								// write anything: a range attribute relative to the cell, plus the
								// formula text. An offset appears in brackets only when non-zero.
								// Example: a cell at row 4, column 2 whose array range ends at row
								// 6, column 2 gives the prefix followed by R[2]C.
								if (cell.IsArrayFormulaInternal())
								{
									if (cell.IsSharedFormula())
									{
										CellRange6 arrayRange = ((FormulaCell4)cell.GetFormula()).GetRange();
										StringBuilder rangeText = new StringBuilder(StringPool.Lookup(-188044888));
										rangeText.Append('R');
										if (arrayRange.EndRow != cell.GetRow())
										{
											rangeText.Append('[');
											rangeText.Append(arrayRange.EndRow - cell.GetRow());
											rangeText.Append(']');
										}
										rangeText.Append('C');
										if (arrayRange.EndColumn != cell.GetColumn())
										{
											rangeText.Append('[');
											rangeText.Append(arrayRange.EndColumn - cell.GetColumn());
											rangeText.Append(']');
										}
										writer.WriteAttributeString(StringPool.Lookup(-188044878), null, rangeText.ToString());
										writer.WriteAttributeString(StringPool.Lookup(-188044914), null, cell.GetFormula().ToText(this.formulaFormatter, true));
									}
								}
								else
								{
									writer.WriteAttributeString(StringPool.Lookup(-188044914), null, cell.GetFormula().ToText(this.formulaFormatter, true));
								}
							}
							// Null or empty text writes no data element, although a formula
							// attribute may already have been written.
							if (!string.IsNullOrEmpty(text))
							{
								// Formatting is switched off while the data element is written and
								// set back to Indented afterward only when indent is on, so the
								// writer's state follows the option.
								writer.SetFormatting(SavedState.None);
								bool isRichText = cell.IsStringCell();
								if (isRichText)
								{
									writer.WriteStartElement(StringPool.Lookup(-188044903), null);
								}
								else
								{
									writer.WriteStartElement(StringPool.Lookup(-187699550), null);
								}
								writer.WriteAttributeString(StringPool.Lookup(-188045201), null, dataType);
								if (quotePrefix)
								{
									writer.WriteAttributeString(StringPool.Lookup(-188045187), null, StringPool.Lookup(-187720485));
								}
								// Writes one run per formatting run. Substring takes each run's
								// GetRow() as the start and GetColumn() as the length within text.
								if (isRichText)
								{
									writer.WriteAttributeString(null, StringPool.Lookup(-187696177), null, StringPool.Lookup(-188067525));
									foreach (LayoutCell run in cell.GetRuns())
									{
										WriteRun(writer, run, text.Substring(run.GetRow(), run.GetColumn()));
									}
								}
								else if (dataType == StringPool.Lookup(-188044858))
								{
									// Text containing a newline is escaped by
									// ColorParser.EscapeText and written raw; other text goes
									// through WriteString. Comments and runs handle newlines the
									// same way.
									if (text.IndexOf('\n') != -1)
									{
										text = ColorParser.EscapeText(text);
										writer.WriteRaw(text);
									}
									else
									{
										writer.WriteString(text);
									}
								}
								else
								{
									writer.WriteString(text);
								}
								writer.WriteEndElement();
								if (indent)
								{
									writer.SetFormatting(SavedState.Indented);
								}
							}
						}
						if (span.Comment != null)
						{
							WriteComment(writer, span.Comment);
						}
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
		}
		writer.WriteEndElement();
		// The trailing blocks follow the closed table in a fixed order.
		WriteWorksheetOptions(writer, sheet, workbook);
		WritePageBreaks(writer, sheet, workbook);
		this.WriteDataValidations(writer, sheet, workbook);
		WriteAutoFilter(writer, sheet);
		// SheetFormattingWriter gets the shared formatter and may create or replace it. Reading it
		// back keeps later sheets on the same instance.
		SheetFormattingWriter formattingWriter = new SheetFormattingWriter(writer, sheet, workbook);
		formattingWriter.Formatter = this.formulaFormatter;
		formattingWriter.Write();
		this.formulaFormatter = formattingWriter.Formatter;
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes a comment element only when Title() is non-empty, adding a flag when the comment is
	/// visible. Text with at most one run is written plainly; otherwise each run goes through
	/// WriteRun. Formatting is off for the data child and set back to Indented afterward whatever
	/// the indent option.
	/// </summary>
	private static void WriteComment(MarkupWriter writer, DiagramShape comment)
	{
		if (!string.IsNullOrEmpty(comment.Title()))
		{
			writer.WriteStartElement(StringPool.Lookup(-188045246), null);
			if (comment.IsVisible())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188045219), null, StringPool.Lookup(-187720485));
			}
			writer.SetFormatting(SavedState.None);
			writer.WriteStartElement(StringPool.Lookup(-188044903), null);
			StyledText model = comment.Model();
			string text = model.GetText();
			ArrayList runs = model.GetRuns(false, false);
			if (runs == null || runs.Count <= 1)
			{
				if (text.IndexOf('\n') != -1)
				{
					text = ColorParser.EscapeText(text);
					writer.WriteRaw(text);
				}
				else
				{
					writer.WriteString(text);
				}
			}
			else
			{
				writer.WriteAttributeString(null, StringPool.Lookup(-187696177), null, StringPool.Lookup(-188067525));
				ArrayList runList = model.GetRuns(false, false);
				for (int i = 0; i < runList.Count; i++)
				{
					LayoutCell run = (LayoutCell)runList[i];
					WriteRun(writer, run, text.Substring(run.GetRow(), run.GetColumn()));
				}
			}
			writer.WriteEndElement();
			writer.SetFormatting(SavedState.Indented);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes one text run. With a font, each active property (bold, italic, superscript,
	/// subscript, strikeout, underline) opens a wrapper element and adds one to depth. A font
	/// element with name, color and exact size then holds the text, and depth WriteEndElement calls
	/// close the wrappers in reverse. Example: bold italic text opens two wrappers, writes the font
	/// element, then closes two. Without a font, only a plain font element with the text is
	/// written.
	/// </summary>
	[Toggle(true)]
	private static void WriteRun(MarkupWriter writer, LayoutCell run, string text)
	{
		FontSpec font = run.GetFormatter();
		if (font != null)
		{
			int depth = 0;
			if (font.IsBold())
			{
				writer.WriteStartElement(StringPool.Lookup(-187832308), null);
				depth++;
			}
			if (font.IsItalic())
			{
				writer.WriteStartElement(StringPool.Lookup(-187853383), null);
				depth++;
			}
			if (font.IsSuperscript())
			{
				writer.WriteStartElement(StringPool.Lookup(-187746123), null);
				depth++;
			}
			if (font.IsSubscript())
			{
				writer.WriteStartElement(StringPool.Lookup(-187746141), null);
				depth++;
			}
			if (font.IsStrikeout())
			{
				writer.WriteStartElement(StringPool.Lookup(-187799587), null);
				depth++;
			}
			if (font.GetUnderline() != TextAlignment.None)
			{
				writer.WriteStartElement(StringPool.Lookup(-187826952), null);
				// Single underline opens the element with no style attribute; Double, Accounting
				// and DoubleAccounting each add their own.
				switch (font.GetUnderline())
				{
					case TextAlignment.Double:
						writer.WriteAttributeString(StringPool.Lookup(-188045271), null, StringPool.Lookup(-188045256));
						break;
					case TextAlignment.Accounting:
						writer.WriteAttributeString(StringPool.Lookup(-188045271), null, StringPool.Lookup(-188045284));
						break;
					case TextAlignment.DoubleAccounting:
						writer.WriteAttributeString(StringPool.Lookup(-188045271), null, StringPool.Lookup(-188045115));
						break;
				}
				depth++;
			}
			writer.WriteStartElement(StringPool.Lookup(-187746111), null);
			writer.WriteAttributeString(StringPool.Lookup(-188045150), null, font.GetName());
			writer.WriteAttributeString(StringPool.Lookup(-188045134), null, FormulaConverter.ToHex(font.GetColor()));
			writer.WriteAttributeString(StringPool.Lookup(-188045171), null, ColorCodec.FormatNumber(font.GetExactSize()));
			if (text.IndexOf('\n') != -1)
			{
				text = ColorParser.EscapeText(text);
				writer.WriteRaw(text);
			}
			else
			{
				writer.WriteString(text);
			}
			writer.WriteEndElement();
			for (int i = 0; i < depth; i++)
			{
				writer.WriteEndElement();
			}
			return;
		}
		writer.WriteStartElement(StringPool.Lookup(-187746111), null);
		if (text.IndexOf('\n') != -1)
		{
			text = ColorParser.EscapeText(text);
			writer.WriteRaw(text);
		}
		else
		{
			writer.WriteString(text);
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the autofilter element only for sheets that have one, with the escaped range text, a
	/// namespace attribute and one element per filtered column. Top-10 criteria write a type and a
	/// count. Comparison operators write either a type alone or custom conditions. A column with
	/// neither writes nothing.
	/// </summary>
	[Toggle(true)]
	private static void WriteAutoFilter(MarkupWriter writer, Worksheet3 sheet)
	{
		if (!sheet.HasAutoFilter())
		{
			return;
		}
		string range = ColorParser.EscapeText(sheet.GetAutoFilter().GetRangeText());
		writer.WriteStartElement(StringPool.Lookup(-188045155));
		writer.WriteAttributeString(StringPool.Lookup(-188064246), null, range);
		writer.WriteAttributeString(null, StringPool.Lookup(-187696177), null, StringPool.Lookup(-187974934));
		if (sheet.GetAutoFilter().Columns != null)
		{
			if (sheet.GetAutoFilter().Columns.Count > 0)
			{
				RowSource columns = sheet.GetAutoFilter().Columns;
				for (int i = 0; i < columns.Count; i++)
				{
					CodeEmitter2 column = columns.GetColumn(i);
					if (column != null)
					{
						FilterCriteria criteria = new FilterCriteria(column);
						if (criteria.IsTop10())
						{
							writer.WriteStartElement(StringPool.Lookup(-188044436));
							// Filter column indexes are written 1-based.
							writer.WriteAttributeString(StringPool.Lookup(-188044475), ColorCodec.FormatInteger(column.GetIndex() + 1));
							string filterType = StringPool.Lookup(-187873905);
							bool isTop;
							bool isPercent;
							int count;
							criteria.GetTop10(out isTop, out isPercent, out count);
							// Top by percent, top by count, bottom by percent and bottom by count
							// each get their own looked-up type. The value set before the call is
							// the top-by-count one.
							if (isTop)
							{
								if (isPercent)
								{
									filterType = StringPool.Lookup(-188044469);
								}
								else
								{
									filterType = StringPool.Lookup(-187873905);
								}
							}
							else if (isPercent)
							{
								filterType = StringPool.Lookup(-188044454);
							}
							else
							{
								filterType = StringPool.Lookup(-188076996);
							}
							writer.WriteAttributeString(StringPool.Lookup(-188044490), filterType);
							writer.WriteAttributeString(StringPool.Lookup(-188044539), ColorCodec.FormatInteger(count));
							writer.WriteEndElement();
						}
						else if (criteria.Operator1 != CompareOp.None || criteria.Operator2 != CompareOp.None)
						{
							writer.WriteStartElement(StringPool.Lookup(-188044436));
							writer.WriteAttributeString(StringPool.Lookup(-188044475), ColorCodec.FormatInteger(column.GetIndex() + 1));
							if (criteria.Operator2 == CompareOp.None)
							{
								// A single Equal or NotEqual with no value writes only a type
								// attribute. Any other single condition writes a custom type with
								// one condition element, adding its value only when present.
								if (criteria.Value1 == null && (criteria.Operator1 == CompareOp.Equal || criteria.Operator1 == CompareOp.NotEqual))
								{
									if (criteria.Operator1 == CompareOp.Equal)
									{
										writer.WriteAttributeString(StringPool.Lookup(-188044490), StringPool.Lookup(-188044533));
									}
									else
									{
										writer.WriteAttributeString(StringPool.Lookup(-188044490), StringPool.Lookup(-188044514));
									}
								}
								else
								{
									writer.WriteAttributeString(StringPool.Lookup(-188044490), StringPool.Lookup(-187770895));
									writer.WriteStartElement(StringPool.Lookup(-188044306));
									writer.WriteAttributeString(StringPool.Lookup(-188044352), ToFormulaOperator(criteria.Operator1));
									if (criteria.Value1 != null)
									{
										writer.WriteAttributeString(StringPool.Lookup(-188044539), AutoFilter.FormatCriteria(criteria.Value1));
									}
									writer.WriteEndElement();
								}
							}
							else
							{
								// With two operators, the two conditions are wrapped in an And or
								// an Or element chosen by IsAnd().
								writer.WriteAttributeString(StringPool.Lookup(-188044490), StringPool.Lookup(-187770895));
								if (criteria.IsAnd())
								{
									writer.WriteStartElement(StringPool.Lookup(-188044333));
								}
								else
								{
									writer.WriteStartElement(StringPool.Lookup(-188044369));
								}
								writer.WriteStartElement(StringPool.Lookup(-188044306));
								writer.WriteAttributeString(StringPool.Lookup(-188044352), ToFormulaOperator(criteria.Operator1));
								if (criteria.Value1 != null)
								{
									writer.WriteAttributeString(StringPool.Lookup(-188044539), AutoFilter.FormatCriteria(criteria.Value1));
								}
								writer.WriteEndElement();
								writer.WriteStartElement(StringPool.Lookup(-188044306));
								writer.WriteAttributeString(StringPool.Lookup(-188044352), ToFormulaOperator(criteria.Operator2));
								if (criteria.Value2 != null)
								{
									writer.WriteAttributeString(StringPool.Lookup(-188044539), AutoFilter.FormatCriteria(criteria.Value2));
								}
								writer.WriteEndElement();
								writer.WriteEndElement();
							}
							writer.WriteEndElement();
						}
					}
				}
			}
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Maps a comparison to its looked-up operator text. Equal, None and any value not listed share
	/// the default text.
	/// </summary>
	internal static string ToFormulaOperator(CompareOp op)
	{
		switch (op)
		{
			case CompareOp.GreaterThan:
				return StringPool.Lookup(-188044360);
			case CompareOp.GreaterOrEqual:
				return StringPool.Lookup(-188044406);
			case CompareOp.LessThan:
				return StringPool.Lookup(-188044691);
			case CompareOp.LessOrEqual:
				return StringPool.Lookup(-188044686);
			case CompareOp.NotEqual:
				return StringPool.Lookup(-188044728);
			default:
				return StringPool.Lookup(-188044763);
		}
	}

	/// <summary>
	/// Writes one column element at its 1-based index, with a span attribute for extra following
	/// columns, a style when not default, a hidden flag, and a width. The width is pixels times 72
	/// divided by the DPI, so 64 pixels at 96 DPI gives 48. A negative width writes neither the
	/// width nor the autofit flag.
	/// </summary>
	private static void WriteColumn(MarkupWriter writer, Worksheet3 sheet, ColumnInfo2 column, int span)
	{
		int styleIndex = column.GetStyleIndex();
		double width = UnitConverter.ToPixels(column.Width, sheet.workbook) * 72f / UnitConverter3.GetDpi();
		writer.WriteStartElement(StringPool.Lookup(-187744597), null);
		writer.WriteAttributeString(StringPool.Lookup(-188044990), null, ColorCodec.FormatInteger(column.GetIndex() + 1));
		if (span != 0)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044760), null, ColorCodec.FormatInteger(span));
		}
		if (styleIndex >= 0 && styleIndex != DefaultStyleIndex)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188045021), null, StringPool.Lookup(-187799587) + ColorCodec.FormatInteger(styleIndex));
		}
		if (column.IsHidden())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188067065), null, StringPool.Lookup(-187720485));
		}
		if (width >= 0d)
		{
			if (!column.IsAutoFitWidth())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044738), null, StringPool.Lookup(-187721598));
			}
			writer.WriteAttributeString(StringPool.Lookup(-188044780), null, ColorCodec.FormatNumber(width));
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the table attributes (standard height, default width or a hidden marker, row and
	/// column counts, default style), then the column elements. These attributes belong to the
	/// table element that is already open, so this must run before any child is written. Bounds use
	/// merge end corners and are widened to the last column record. In legacy mode they are clamped
	/// to 255 columns and 65535 rows, and counts are written 1-based.
	/// </summary>
	private static void WriteColumns(MarkupWriter writer, Worksheet3 sheet, Workbook workbook, ArrayList merges, bool limitToLegacy)
	{
		Worksheet2 cells = sheet.GetCells();
		writer.WriteAttributeString(StringPool.Lookup(-188044571), null, ColorCodec.FormatNumber(cells.GetStandardHeight()));
		int maxColumn = -1;
		int maxRow = -1;
		GetUsedBounds(sheet, merges, true, limitToLegacy, out maxRow, out maxColumn);
		ColumnInfoCollection columns = sheet.GetCells().GetColumns();
		if (columns.Count > 0)
		{
			ColumnInfo2 last = columns.GetEntryAt(columns.Count - 1);
			if (last.GetIndex() > maxColumn)
			{
				maxColumn = last.GetIndex();
			}
		}
		// The default width is converted to pixels and then written as pixels times 72 over the
		// DPI, as in WriteColumn. A hidden default column writes a looked-up value instead.
		double defaultWidth = UnitConverter.ToPixels(columns.GetDefaultWidth(), workbook.GetWorksheets());
		if (columns.DefaultColumnInfo != null && columns.DefaultColumnInfo.IsHidden())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044545), null, StringPool.Lookup(-187721598));
		}
		else
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044545), null, ColorCodec.FormatNumber(defaultWidth * 72d / UnitConverter3.GetDpi()));
		}
		if (limitToLegacy)
		{
			maxColumn = maxColumn > 255 ? 255 : maxColumn;
			maxRow = maxRow > 65535 ? 65535 : maxRow;
		}
		if (maxRow >= 0)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044589), null, ColorCodec.FormatInteger(maxRow + 1));
		}
		if (maxColumn >= 0)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188044619), null, ColorCodec.FormatInteger(maxColumn + 1));
		}
		if (columns.DefaultColumnInfo != null && columns.DefaultColumnInfo.GetStyleIndex() > DefaultStyleIndex)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188045021), null, StringPool.Lookup(-187799587) + ColorCodec.FormatInteger(columns.DefaultColumnInfo.GetStyleIndex()));
		}
		// When the default column info is custom and has a non-zero index, gaps before that index
		// (otherwise 255 or 16383) are filled with a column built at the default width. Example:
		// with end index 10 and a first record at column 4, a default column is written at index 1
		// with span 3, covering columns 0 to 3.
		int defaultRangeEnd = 16383;
		if (limitToLegacy)
		{
			defaultRangeEnd = 255;
		}
		ColumnInfo2 defaultColumn = null;
		if (columns.DefaultColumnInfo != null && columns.DefaultColumnInfo.GetIndex() != 0 && columns.DefaultColumnInfo.IsCustom())
		{
			defaultRangeEnd = columns.DefaultColumnInfo.GetIndex();
			defaultColumn = new ColumnInfo2(0, sheet, columns.GetDefaultWidth());
		}
		int nextColumn = 0;
		for (int i = 0; i < columns.Count; i++)
		{
			ColumnInfo2 column = columns.GetEntryAt(i);
			if (column.GetIndex() - nextColumn != 0 && defaultColumn != null && nextColumn < defaultRangeEnd)
			{
				int end = defaultRangeEnd > column.GetIndex() ? column.GetIndex() : defaultRangeEnd;
				defaultColumn.SetIndex(nextColumn);
				WriteColumn(writer, sheet, defaultColumn, end - nextColumn - 1);
				nextColumn = end;
			}
			// Consecutive records with the same format collapse into one element. Example: records
			// at 2, 3 and 4 with equal formats give span 2; i skips both and nextColumn becomes 5.
			int span = 0;
			for (int j = i + 1; j < columns.Count; j++)
			{
				ColumnInfo2 following = columns.GetEntryAt(j);
				if (following.GetIndex() != column.GetIndex() + 1 + span || !column.IsSameFormat(following))
				{
					break;
				}
				span++;
			}
			WriteColumn(writer, sheet, column, span);
			i += span;
			nextColumn = column.GetIndex() + 1 + span;
		}
	}

	/// <summary>
	/// Writes every used cell format plus each ancestor reached through ParentIndex, in ascending
	/// index order. The parent walk stops at 4095, at an index of 0 or below, or at an index
	/// already collected. Names are de-duplicated first: a used format identical to its parent
	/// takes the parent's name only the first time, and a format whose own name is already taken
	/// loses it. SetName changes the formats themselves.
	/// </summary>
	private void WriteStyles(MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188044664), null);
		Hashtable usedIndexes = new Hashtable();
		CellFormatTable2 formats = this.worksheets.GetCellFormats();
		int count = formats.GetCount();
		for (int i = 0; i < count; i++)
		{
			CellFormat7 format = formats.GetFormat(i);
			if (format.IsUsed())
			{
				// The values are unused; the table serves as a set of indexes.
				usedIndexes[i] = null;
				CellFormat7 parent = format;
				while (parent.ParentIndex != 4095 && parent.ParentIndex > 0)
				{
					if (usedIndexes.Contains(parent.ParentIndex))
					{
						break;
					}
					usedIndexes[parent.ParentIndex] = null;
					parent = formats.GetFormat(parent.ParentIndex);
				}
			}
		}
		// Hashtable keys come out in no set order, so they are copied into a list and sorted; the
		// boxed ints sort numerically.
		ArrayList indexes = new ArrayList(usedIndexes.Count);
		IDictionaryEnumerator enumerator = usedIndexes.GetEnumerator();
		while (enumerator.MoveNext())
		{
			indexes.Add(enumerator.Key);
		}
		indexes.Sort();
		Hashtable usedNames = new Hashtable();
		for (int i = 0; i < indexes.Count; i++)
		{
			int index = (int)indexes[i];
			CellFormat7 format = formats.GetFormat(index);
			if (format.IsUsed())
			{
				CellFormat7 parent = formats.GetFormat(format.ParentIndex);
				if (parent.IsSameAs(format))
				{
					if (!string.IsNullOrEmpty(parent.GetName()))
					{
						if (usedNames[parent.GetName()] == null)
						{
							format.SetName(parent.GetName());
							usedNames[parent.GetName()] = 0;
						}
						else
						{
							format.SetName(null);
						}
					}
				}
				else if (!string.IsNullOrEmpty(format.GetName()) && usedNames[format.GetName()] != null)
				{
					format.SetName(null);
				}
			}
			this.WriteStyle(format, index, writer);
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes one style element: its ID, then a parent reference or a name, then the alignment,
	/// border, font, interior, number format and protection parts. Most parts appear only when they
	/// differ from the defaults the code checks. Borders, interior and number format can instead
	/// appear as empty elements for some named or derived formats that have the part explicitly
	/// set.
	/// </summary>
	private void WriteStyle(CellFormat7 format, int index, MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-187746081), null);
		string styleId = index == DefaultStyleIndex ? StringPool.Lookup(-187695573) : StringPool.Lookup(-187799587) + index.ToString();
		writer.WriteAttributeString(StringPool.Lookup(-188044641), null, styleId);
		int parentIndex = format.ParentIndex;
		bool hasParent = false;
		// The default style gets its name only when its font equals that of format 0. Other
		// formats reference a parent that is not 4095, is positive and is not the default; failing
		// that, they carry their own name.
		if (index == DefaultStyleIndex)
		{
			CellFormat7 first = this.worksheets.GetCellFormats().GetFormat(0);
			if (format.GetFont().IsSameFont(first.GetFont()))
			{
				writer.WriteAttributeString(StringPool.Lookup(-188067023), null, StringPool.Lookup(-187826173));
			}
		}
		else if (parentIndex != 4095 && parentIndex > 0 && parentIndex != DefaultStyleIndex)
		{
			hasParent = true;
			writer.WriteAttributeString(StringPool.Lookup(-188043933), null, StringPool.Lookup(-187799587) + parentIndex.ToString());
		}
		else if (format.GetName() != null && format.GetName().Length != 0)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188067023), null, format.GetName());
		}
		// The alignment element appears when alignment is flagged or any setting departs from
		// General horizontal, Center vertical, no wrap, zero indent, no shrink, zero rotation and
		// Context direction.
		if (format.HasAlignment() || format.GetHorizontalAlignment() != Alignment8.General || format.GetVerticalAlignment() != Alignment8.Center || format.IsTextWrapped() || format.GetIndentLevel() != 0 || format.IsShrinkToFit() || format.GetRotation() != 0 || format.GetTextDirection() != TextDirection2.Context)
		{
			writer.WriteStartElement(StringPool.Lookup(-188043917), null);
			string text;
			if (format.GetHorizontalAlignment() != Alignment8.General)
			{
				switch (format.GetHorizontalAlignment())
				{
					case Alignment8.Left:
						text = StringPool.Lookup(-187872060);
						break;
					case Alignment8.Right:
						text = StringPool.Lookup(-187872036);
						break;
					case Alignment8.Distributed:
						text = StringPool.Lookup(-187998609);
						break;
					case Alignment8.CenterAcross:
						text = StringPool.Lookup(-188043956);
						break;
					case Alignment8.Fill:
						text = StringPool.Lookup(-187841833);
						break;
					case Alignment8.Justify:
						text = StringPool.Lookup(-188077010);
						break;
					case Alignment8.Center:
						text = StringPool.Lookup(-187872055);
						break;
					default:
						text = StringPool.Lookup(-188044000);
						break;
				}
				writer.WriteAttributeString(StringPool.Lookup(-188043984), null, text);
			}
			if (format.IsSet(BorderFlags3.VerticalAlignment) || format.GetVerticalAlignment() != Alignment8.Center)
			{
				switch (format.GetVerticalAlignment())
				{
					case Alignment8.Center:
						text = StringPool.Lookup(-187872055);
						break;
					case Alignment8.Top:
						text = StringPool.Lookup(-187873905);
						break;
					case Alignment8.Bottom:
						text = StringPool.Lookup(-188076996);
						break;
					case Alignment8.Justify:
						text = StringPool.Lookup(-188077010);
						break;
					case Alignment8.Distributed:
						text = StringPool.Lookup(-187998609);
						break;
					default:
						text = StringPool.Lookup(-188044000);
						break;
				}
				writer.WriteAttributeString(StringPool.Lookup(-188044020), null, text);
			}
			if (format.IsTextWrapped())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044002), null, StringPool.Lookup(-187720485));
			}
			if (format.GetIndentLevel() != 0)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188043800), null, ColorCodec.FormatInteger(format.GetIndentLevel()));
			}
			if (format.IsShrinkToFit())
			{
				writer.WriteAttributeString(StringPool.Lookup(-188043784), null, StringPool.Lookup(-187720485));
			}
			// Rotation 255 writes a flag instead of an angle; any other non-zero value is written
			// as a number.
			if (format.GetRotation() == 255)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188043817), null, StringPool.Lookup(-187720485));
			}
			else if (format.GetRotation() != 0)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188043859), null, ColorCodec.FormatInteger(format.GetRotation()));
			}
			switch (format.GetTextDirection())
			{
				case TextDirection2.LeftToRight:
					writer.WriteAttributeString(StringPool.Lookup(-188043843), null, StringPool.Lookup(-187843002));
					break;
				case TextDirection2.RightToLeft:
					writer.WriteAttributeString(StringPool.Lookup(-188043843), null, StringPool.Lookup(-188043893));
					break;
			}
			writer.WriteEndElement();
		}
		// Each side with a line style gets a border element. Diagonals are considered only when
		// GetDiagonalCount() is non-zero.
		if (HasVisibleBorder(format))
		{
			writer.WriteStartElement(StringPool.Lookup(-188044187), null);
			BorderSet4 borders = format.GetBorders();
			if (borders[BorderSide.LeftBorder].GetLineStyle() != BorderLineType.None)
			{
				WriteBorder(borders[BorderSide.LeftBorder], writer, StringPool.Lookup(-187872060));
			}
			if (borders[BorderSide.TopBorder].GetLineStyle() != BorderLineType.None)
			{
				WriteBorder(borders[BorderSide.TopBorder], writer, StringPool.Lookup(-187873905));
			}
			if (borders[BorderSide.RightBorder].GetLineStyle() != BorderLineType.None)
			{
				WriteBorder(borders[BorderSide.RightBorder], writer, StringPool.Lookup(-187872036));
			}
			if (borders[BorderSide.BottomBorder].GetLineStyle() != BorderLineType.None)
			{
				WriteBorder(borders[BorderSide.BottomBorder], writer, StringPool.Lookup(-188076996));
			}
			if (borders.GetDiagonalCount() != 0)
			{
				if (borders[BorderSide.DiagonalUp].GetLineStyle() != BorderLineType.None)
				{
					WriteBorder(borders[BorderSide.DiagonalUp], writer, StringPool.Lookup(-188044172));
				}
				if (borders[BorderSide.DiagonalDown].GetLineStyle() != BorderLineType.None)
				{
					WriteBorder(borders[BorderSide.DiagonalDown], writer, StringPool.Lookup(-188044224));
				}
			}
			writer.WriteEndElement();
		}
		else if ((!string.IsNullOrEmpty(format.GetName()) | hasParent) && format.IsBorderSet())
		{
			writer.WriteStartElement(StringPool.Lookup(-188044187), null);
			writer.WriteEndElement();
		}
		WriteFont(format.GetFont(), writer);
		// A set pattern writes the full interior element. Otherwise a named style with flag bit 64
		// writes an empty interior element.
		if (format.GetPattern() != BorderStyle4.None)
		{
			WriteInterior(format, writer);
		}
		else if (!string.IsNullOrEmpty(format.GetName()) && (format.GetFlags() & 64) != 0)
		{
			writer.WriteStartElement(StringPool.Lookup(-188044195), null);
			writer.WriteEndElement();
		}
		// A number format index other than 0, or a non-empty custom format, writes the full
		// element. A format that only has the number format flag set writes an empty one when it
		// is named or its ParentIndex is neither 4095 nor -1.
		if (format.GetNumberFormatIndex() != 0 || format.GetCustomFormat() != null && format.GetCustomFormat().Length != 0)
		{
			WriteNumberFormat(format, writer);
		}
		else if (format.IsNumberFormatSet())
		{
			if (!string.IsNullOrEmpty(format.GetName()))
			{
				writer.WriteStartElement(StringPool.Lookup(-188044241), null);
				writer.WriteEndElement();
			}
			else if (format.ParentIndex != 4095 && format.ParentIndex != -1)
			{
				writer.WriteStartElement(StringPool.Lookup(-188044241), null);
				writer.WriteEndElement();
			}
		}
		// Whenever protection is explicitly set, both the locked and the formula-hidden values are
		// written.
		if (format.IsProtectionSet())
		{
			writer.WriteStartElement(StringPool.Lookup(-188044283), null);
			writer.WriteAttributeString(StringPool.Lookup(-188044960), null, format.IsLocked() ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
			writer.WriteAttributeString(StringPool.Lookup(-188044271), null, format.IsFormulaHidden() ? StringPool.Lookup(-187720485) : StringPool.Lookup(-187721598));
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Chooses the format text. A non-empty custom format comes first, then the text the workbook
	/// settings hold for the index. A looked-up default is used when the index is 0 or has no text.
	/// </summary>
	private static void WriteNumberFormat(CellFormat7 format, MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188044241), null);
		string formatText = StringPool.Lookup(-187747833);
		if (format.GetCustomFormat() != null && format.GetCustomFormat().Length != 0)
		{
			formatText = format.GetCustomFormat();
		}
		else if (format.GetNumberFormatIndex() != 0)
		{
			formatText = format.GetOwner().GetWorkbook().GetSettings().GetNumberFormats().GetFormatText(format.GetNumberFormatIndex());
			if (formatText == null)
			{
				formatText = StringPool.Lookup(-187747833);
			}
		}
		writer.WriteAttributeString(StringPool.Lookup(-188044051), null, formatText);
		writer.WriteEndElement();
	}

	/// <summary>
	/// Non-solid patterns write the foreground and background colors under separate attributes.
	/// Solid writes the foreground color under the attribute key the non-solid branch uses for the
	/// background. Empty colors are skipped, and the pattern attribute is written only for patterns
	/// listed in the switch.
	/// </summary>
	private static void WriteInterior(CellFormat7 format, MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188044195), null);
		Color color;
		if (format.GetPattern() != BorderStyle4.Solid)
		{
			color = format.GetForegroundColor();
			if (!color.IsEmpty)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044035), null, FormulaConverter.ToHex(format.GetForegroundColor()));
			}
			color = format.GetBackgroundColor();
			if (!color.IsEmpty)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044085), null, FormulaConverter.ToHex(format.GetBackgroundColor()));
			}
		}
		else
		{
			color = format.GetForegroundColor();
			if (!color.IsEmpty)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044085), null, FormulaConverter.ToHex(format.GetForegroundColor()));
			}
		}
		string pattern = null;
		switch (format.GetPattern())
		{
			case BorderStyle4.Solid:
				pattern = StringPool.Lookup(-187813403);
				break;
			case BorderStyle4.Gray75:
				pattern = StringPool.Lookup(-187813380);
				break;
			case BorderStyle4.Gray50:
				pattern = StringPool.Lookup(-187813399);
				break;
			case BorderStyle4.Gray25:
				pattern = StringPool.Lookup(-187813437);
				break;
			case BorderStyle4.Gray6:
				pattern = StringPool.Lookup(-188044072);
				break;
			case BorderStyle4.Gray12:
				pattern = StringPool.Lookup(-188044119);
				break;
			case BorderStyle4.HorizontalStripe:
				pattern = StringPool.Lookup(-188044097);
				break;
			case BorderStyle4.VerticalStripe:
				pattern = StringPool.Lookup(-188044146);
				break;
			case BorderStyle4.ReverseDiagonalStripe:
				pattern = StringPool.Lookup(-188044135);
				break;
			case BorderStyle4.DiagonalStripe:
				pattern = StringPool.Lookup(-188043407);
				break;
			case BorderStyle4.DiagonalCrosshatch:
				pattern = StringPool.Lookup(-188043456);
				break;
			case BorderStyle4.ThickDiagonalCrosshatch:
				pattern = StringPool.Lookup(-188043440);
				break;
			case BorderStyle4.ThinHorizontalStripe:
				pattern = StringPool.Lookup(-188043473);
				break;
			case BorderStyle4.ThinVerticalStripe:
				pattern = StringPool.Lookup(-188043462);
				break;
			case BorderStyle4.ThinReverseDiagonalStripe:
				pattern = StringPool.Lookup(-188043503);
				break;
			case BorderStyle4.ThinDiagonalStripe:
				pattern = StringPool.Lookup(-188043275);
				break;
			case BorderStyle4.ThinHorizontalCrosshatch:
				pattern = StringPool.Lookup(-188043328);
				break;
			case BorderStyle4.ThinDiagonalCrosshatch:
				pattern = StringPool.Lookup(-188043300);
				break;
		}
		if (pattern != null)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043352), null, pattern);
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Writes the style's font: bold, the color unless empty or black, the name, and the size as an
	/// integer from GetSize (WriteRun uses GetExactSize). Then italic, strikeout, the underline
	/// kind, and superscript or subscript, with superscript winning if both are set.
	/// </summary>
	private static void WriteFont(FontSpec font, MarkupWriter writer)
	{
		writer.WriteStartElement(StringPool.Lookup(-188043333), null);
		if (font.IsBold())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043383), null, StringPool.Lookup(-187720485));
		}
		Color color = font.GetColor();
		if (!color.IsEmpty)
		{
			if (font.GetColor() != Color.Black)
			{
				writer.WriteAttributeString(StringPool.Lookup(-188044085), null, FormulaConverter.ToHex(font.GetColor()));
			}
		}
		writer.WriteAttributeString(StringPool.Lookup(-188043361), null, font.GetName());
		writer.WriteAttributeString(StringPool.Lookup(-188043671), null, ColorCodec.FormatInteger(font.GetSize()));
		if (font.IsItalic())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043649), null, StringPool.Lookup(-187720485));
		}
		if (font.IsStrikeout())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043697), null, StringPool.Lookup(-187720485));
		}
		string underline = null;
		switch (font.GetUnderline())
		{
			case TextAlignment.Accounting:
				underline = StringPool.Lookup(-188043740);
				break;
			case TextAlignment.Double:
				underline = StringPool.Lookup(-187702113);
				break;
			case TextAlignment.DoubleAccounting:
				underline = StringPool.Lookup(-188043715);
				break;
			case TextAlignment.Single:
				underline = StringPool.Lookup(-188076466);
				break;
		}
		if (underline != null)
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043766), null, underline);
		}
		if (font.IsSuperscript())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043545), null, StringPool.Lookup(-188043524));
		}
		else if (font.IsSubscript())
		{
			writer.WriteAttributeString(StringPool.Lookup(-188043545), null, StringPool.Lookup(-188043572));
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Returns true when any of the four sides or the two diagonals has a line style other than
	/// None, and false only when all six are None.
	/// </summary>
	private static bool HasVisibleBorder(CellFormat7 format)
	{
		BorderSet4 borders = format.GetBorders();
		if (borders[BorderSide.BottomBorder].GetLineStyle() == BorderLineType.None)
		{
			if (borders[BorderSide.DiagonalDown].GetLineStyle() == BorderLineType.None && borders[BorderSide.DiagonalUp].GetLineStyle() == BorderLineType.None && borders[BorderSide.LeftBorder].GetLineStyle() == BorderLineType.None && borders[BorderSide.RightBorder].GetLineStyle() == BorderLineType.None)
			{
				return borders[BorderSide.TopBorder].GetLineStyle() != BorderLineType.None;
			}
		}
		return true;
	}

	/// <summary>
	/// Writes one border element at the given position, with its color and the style name and
	/// weight that FormulaConverter.GetBorderStyle derives from the line style.
	/// </summary>
	private static void WriteBorder(BorderLine line, MarkupWriter writer, string position)
	{
		writer.WriteStartElement(StringPool.Lookup(-188043554), null);
		writer.WriteAttributeString(StringPool.Lookup(-188043602), null, position);
		writer.WriteAttributeString(StringPool.Lookup(-188044085), null, FormulaConverter.ToHex(line.GetColor()));
		string lineStyle;
		double weight;
		FormulaConverter.GetBorderStyle(line.GetLineStyle(), out lineStyle, out weight);
		writer.WriteAttributeString(StringPool.Lookup(-188043592), null, lineStyle);
		writer.WriteAttributeString(StringPool.Lookup(-188043627), null, ColorCodec.FormatNumber(weight));
		writer.WriteEndElement();
	}

	#endregion
}
