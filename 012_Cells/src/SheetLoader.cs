/*
 * Moves data between a worksheet and outside sources in both directions. ReadRows writes the rows
 * of an IArgumentSource into the sheet. It first calls FillColumnOrdinals to fix the column count
 * and order, then hands each value to WriteField to set the value and style. Rows are written
 * either by building new rows and merging them in with a downward shift, or by overwriting stored
 * rows in place. LoadDataTable reads a block of cells into a DataTable: it picks column types with
 * GetColumnType and fills each field through WriteDataCell. ExportToList maps header text to the
 * properties of T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

internal sealed class SheetLoader
{
	/// <summary>
	/// A null value returns at once, so neither value nor format is touched. With parse set, only
	/// strings go through SetTextWithParsing. A non-empty format is applied as a new style after
	/// the value is set.
	/// </summary>
	internal static void WriteValue(CellEditor cell, object value, bool applyFormat, string format, bool parse)
	{
		if (value == null)
		{
			return;
		}
		if (parse)
		{
			if (value is string)
			{
				cell.SetTextWithParsing((string)value, true);
			}
			else
			{
				cell.SetValue(value);
			}
		}
		else
		{
			cell.SetValue(value);
		}
		if (applyFormat && !string.IsNullOrEmpty(format))
		{
			CellFormat7 style = cell.CreateStyle();
			style.bmjn(format);
			cell.ApplyStyleInternal(style);
		}
	}

	/// <summary>
	/// Settles how many source columns are written and which ones. The count is stored back into
	/// state.Offset and the ordinals into state.Indexes. It returns false, and ReadRows writes
	/// nothing, when the source has no names or the count comes out as zero.
	/// </summary>
	public static bool FillColumnOrdinals(IArgumentSource source, int firstColumn, ParseState2 state)
	{
		string[] names = source.GetNames();
		if (names == null)
		{
			// A null name list is an error, while an empty one only means there is nothing to
			// write.
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856493));
		}
		if (names.Length == 0)
		{
			return false;
		}
		// Explicit Indexes decide the count. Without them, a negative Offset or one larger than
		// the name count falls back to all names.
		int count = state.Offset();
		if (state.Indexes() != null)
		{
			count = state.Indexes().Length;
		}
		else if (count < 0 || count > names.Length)
		{
			count = names.Length;
		}
		if (count == 0)
		{
			return false;
		}
		// Clamps the count so the last column written is at most 16383. For example, with 5 names
		// and firstColumn 16380, the sum 16385 exceeds 16383, so the count becomes 16383 - 16380 +
		// 1 = 4.
		if (firstColumn + count > 16383)
		{
			count = 16383 - firstColumn + 1;
		}
		state.Offset(count);
		if (state.Indexes() == null)
		{
			int[] ordinals = new int[count];
			for (int i = 0; i < count; i++)
			{
				ordinals[i] = i;
			}
			state.Indexes(ordinals);
		}
		else if (count < state.Indexes().Length)
		{
			int[] ordinals = new int[count];
			for (int j = 0; j < count; j++)
			{
				ordinals[j] = state.Indexes()[j];
			}
			state.Indexes(ordinals);
		}
		return true;
	}

	/// <summary>
	/// Keys, by bhly, each range in sheet.aiff whose bhlw and bhlx both equal row and whose bhly is
	/// at or right of firstColumn. Hashtable.Add throws if two such ranges share the same bhly.
	/// </summary>
	internal static Hashtable IndexRowsByKey(Worksheet2 sheet, int row, int rowCount, int firstColumn, int lastColumn)
	{
		Hashtable ranges = new Hashtable();
		CellRangeCollection merged = sheet.aiff;
		for (int i = 0; i < merged.Count; i++)
		{
			CellRange6 range = merged[i];
			if (range.bhlw == range.bhlx && range.bhlw == row && range.bhly >= firstColumn)
			{
				ranges.Add(range.bhly, range);
			}
		}
		return ranges;
	}

	internal static int ReadRows(IArgumentSource source, Worksheet2 sheet, int firstRow, int firstColumn, ParseState2 options)
	{
		sheet.aify().bigf.lza();
		sheet.aigj();
		sheet.aihd().bcwg().apnk();
		// Validates the starting cell before any rows are built.
		FormatUtilities.ValidateCell(firstRow, firstColumn);
		// FillColumnOrdinals writes Offset and Indexes into the state, so it works on a copy and
		// the caller's options stay as they were.
		ParseState2 state = new ParseState2();
		if (options != null)
		{
			state.CopyFrom(options);
		}
		if (!FillColumnOrdinals(source, firstColumn, state))
		{
			return 0;
		}
		int[] ordinals = state.Indexes();
		// A negative Depth means every source row. A source count above 1 caps a larger Depth. For
		// example, Depth 100 with 40 source rows gives 40, while a count of 1 or less leaves 100.
		int rowLimit = state.Depth();
		int sourceCount = source.GetCount();
		if (rowLimit < 0)
		{
			rowLimit = sourceCount;
		}
		else if (sourceCount > 1 && sourceCount < rowLimit)
		{
			rowLimit = sourceCount;
		}
		bool insertRows = state.Visible();
		RowCollection2 rows;
		// rowLimit can still be negative here only when Depth was negative and the source reported
		// a negative count.
		if (rowLimit > -1)
		{
			// The header row, written when Modified is set, takes one more sheet row. The total is
			// then clamped to end at row 1048575. For example, firstRow 1048570 with a limit of 10
			// becomes 1048575 - 1048570 + 1 = 6.
			if (state.Modified())
			{
				rowLimit++;
			}
			if (firstRow + rowLimit > 1048575)
			{
				rowLimit = 1048575 - firstRow + 1;
			}
			rows = new RowCollection2(sheet, sheet.aifk(rowLimit, 10, state.Offset(), 5));
		}
		else
		{
			rowLimit = 1048575 - firstRow + 1;
			rows = new RowCollection2(sheet, sheet.aifk(64, 32, 20, 5));
		}
		Row row = null;
		int rowsWritten = 0;
		object defaultValue = null;
		Hashtable dateStyleCache = new Hashtable();
		object value = null;
		bool isNull = false;
		// Offset now holds the column count set by FillColumnOrdinals.
		int columnCount = state.Offset();
		Hashtable htmlEntries = new Hashtable();
		CellEditor cell;
		// In this branch the new rows are built apart in a separate RowCollection2 and merged into
		// the sheet at the end. The existing row at firstRow serves as the template for every new
		// row.
		if (insertRows)
		{
			row = sheet.aify().GetCellWithOptions(firstRow, true, false, false);
			CellEditor[] leftCells = null;
			CellEditor[] rightCells = null;
			int keptCount = 0;
			Hashtable columnStyles = new Hashtable();
			int lastColumn = firstColumn + columnCount - 1;
			if (row != null)
			{
				ArrayList left = new ArrayList();
				ArrayList right = new ArrayList();
				IEnumerator enumerator = row.GetEnumerator();
				while (enumerator.MoveNext())
				{
					CellEditor existing = (CellEditor)enumerator.Current;
					if (existing.GetColumn() < firstColumn)
					{
						left.Add(existing);
					}
					else if (existing.GetColumn() > lastColumn)
					{
						right.Add(existing);
					}
					columnStyles[existing.GetColumn()] = existing.GetStoredFormat();
				}
				if (left.Count > 0)
				{
					leftCells = new CellEditor[left.Count];
					for (int i = 0; i < left.Count; i++)
					{
						leftCells[i] = (CellEditor)left[i];
					}
					keptCount += left.Count;
				}
				if (right.Count > 0)
				{
					rightCells = new CellEditor[right.Count];
					for (int j = 0; j < right.Count; j++)
					{
						rightCells[j] = (CellEditor)right[j];
					}
					keptCount += right.Count;
				}
			}
			List<CellRange6> newMerges = null;
			Hashtable headerMerges = null;
			// When anfl is set, single-row ranges on the header row are collected. Each data row
			// then gets a matching range in newMerges.
			if (state.anfl)
			{
				newMerges = new List<CellRange6>();
				headerMerges = IndexRowsByKey(sheet, firstRow, rowLimit + (state.Modified() ? 1 : 0), firstColumn, firstColumn + ordinals.Length);
			}
			Row templateRow = row;
			int currentRow = firstRow;
			rowsWritten = 0;
			// The header row is written into the first built row and counts toward rowsWritten and
			// rowLimit.
			if (state.Modified())
			{
				row = rows.GetCellAt(firstRow, columnCount + keptCount);
				if (templateRow != null)
				{
					row.CopyCellFrom(templateRow);
				}
				if (leftCells != null)
				{
					for (int k = 0; k < leftCells.Length; k++)
					{
						CellEditor original = leftCells[k];
						cell = row.InsertCell(original.GetColumn());
						cell.SetStyleIndex(original.GetStoredFormat());
					}
				}
				string[] names = source.GetNames();
				for (int l = 0; l < ordinals.Length; l++)
				{
					cell = row.LoadCell(firstColumn + l, false, false);
					object style = columnStyles[firstColumn + l];
					if (style != null)
					{
						cell.SetStyleIndex((int)style);
					}
					// With Compact and anfd set, header text comes from anfd, looked up by ordinal
					// instead of by source name.
					if (state.Compact() && state.anfd != null)
					{
						cell.SetText(state.anfd[ordinals[l]]);
					}
					else
					{
						cell.SetText(names[ordinals[l]]);
					}
				}
				if (rightCells != null)
				{
					for (int m = 0; m < rightCells.Length; m++)
					{
						cell = row.InsertCell(rightCells[m].GetColumn());
						cell.SetStyleIndex(rightCells[m].GetStoredFormat());
					}
				}
				rowsWritten++;
				currentRow++;
			}
			while (source.HasValue())
			{
				// Stops at the row limit. The end-of-sheet check applies only when the limit is
				// -1.
				if (rowLimit != -1)
				{
					if (rowsWritten >= rowLimit)
					{
						break;
					}
				}
				else if (currentRow > 1048575)
				{
					break;
				}
				rowsWritten++;
				row = rows.GetCellAt(currentRow, columnCount + keptCount);
				if (templateRow != null)
				{
					row.CopyCellFrom(templateRow);
				}
				if (leftCells != null)
				{
					for (int n = 0; n < leftCells.Length; n++)
					{
						CellEditor original = leftCells[n];
						cell = row.InsertCell(original.GetColumn());
						cell.SetStyleIndex(original.GetStoredFormat());
					}
				}
				// Each header range that is met pushes the following source columns right by its
				// width. For example, a range spanning columns 3 to 5 found at column 3 adds 2, so
				// the next value goes to column 6 instead of 4.
				int mergeOffset = 0;
				for (int i = 0; i < columnCount; i++)
				{
					value = source[ordinals[i]];
					isNull = IsNullish(value);
					int column = firstColumn + i + mergeOffset;
					object style = columnStyles[column];
					defaultValue = state.GetValue(i);
					// A cell is created only when there is a value, a column style or a default to
					// write. A null value with none of these leaves the column empty.
					if (!isNull || style != null || defaultValue != null)
					{
						cell = row.InsertCell(column);
						if (style != null)
						{
							cell.SetStyleIndex((int)style);
						}
						WriteField(cell, value, isNull, defaultValue, state, i, dateStyleCache, htmlEntries);
					}
					if (!state.anfl)
					{
						continue;
					}
					object found = headerMerges[column];
					if (found != null)
					{
						CellRange6 headerRange = (CellRange6)found;
						mergeOffset += headerRange.bhlz - headerRange.bhly;
						// If the current row and column are already inside an existing range in
						// aiff, no new range is queued.
						if (!sheet.aiff.ContainsPoint(currentRow, headerRange.bhly))
						{
							CellRange6 merged = default(CellRange6);
							merged.bhlw = currentRow;
							merged.bhlx = currentRow;
							merged.bhly = headerRange.bhly;
							merged.bhlz = headerRange.bhlz;
							newMerges.Add(merged);
							// Styled columns covered by the new range still get cells, so the
							// range keeps the template's look across its width.
							for (int spanned = column + 1; spanned <= headerRange.bhlz; spanned++)
							{
								object spannedStyle = columnStyles[spanned];
								if (spannedStyle != null)
								{
									cell = row.InsertCell(spanned);
									cell.SetStyleIndex((int)spannedStyle);
								}
							}
						}
					}
				}
				currentRow++;
			}
			if (rows.GetRowCount() > 0)
			{
				ChangeInfo change = new ChangeInfo();
				// Describes the change as a downward shift; anwp is set to false for it.
				change.anwt(CellFlag.ShiftDown);
				change.anwp = false;
				if (firstRow < 1048575)
				{
					row = rows.GetRow(0);
					// Without Enabled, the original left cells are copied into the first built
					// row. The count passed to aigr is then one less than the number of built
					// rows.
					if (!state.Enabled() && leftCells != null)
					{
						for (int i = 0; i < leftCells.Length; i++)
						{
							CellEditor original = leftCells[i];
							cell = row.LoadCell(original.GetColumn(), false, false);
							cell.CopyCellFrom(original, null);
						}
					}
					if (state.Enabled())
					{
						sheet.aigr(firstRow + 1, rows.GetRowCount(), change);
					}
					else
					{
						sheet.aigr(firstRow + 1, rows.GetRowCount() - 1, change);
					}
					if (state.anfl)
					{
						for (int i = 0; i < newMerges.Count; i++)
						{
							// The queued ranges are added only after aigr runs.
							sheet.aiff.Append(newMerges[i]);
						}
					}
					if (state.Enabled())
					{
						int insertedCount = rows.GetRowCount();
						if (firstRow + insertedCount <= 1048575)
						{
							sheet.aifr(sheet, firstRow, firstRow + insertedCount);
						}
						sheet.aige(firstRow, firstColumn, firstRow, firstColumn + columnCount - 1);
					}
				}
				// Rebuilds the right-hand cells in every new row. A cell with no current formula
				// gets only its style back. A formula from another row is copied whole. A formula
				// in the same row either reuses its tokens or, when kzm holds, gets a copy of the
				// area's tokens passed through a CellFilterImpl built from the original row and
				// column.
				for (int i = 0; i < rows.GetRowCount(); i++)
				{
					row = rows.GetRow(i);
					if (rightCells != null)
					{
						for (int j = 0; j < rightCells.Length; j++)
						{
							CellEditor original = rightCells[j];
							cell = row.LoadCell(original.GetColumn(), false, false);
							if (!original.IsFormulaCurrent())
							{
								cell.SetStyleIndex(original.GetStoredFormat());
								continue;
							}
							if (original.GetRow() != cell.GetRow())
							{
								cell.CopyFrom(original);
								continue;
							}
							FormulaCell2 formula = original.GetFormula();
							if (formula.kzm(!sheet.workbook.opi().apos()))
							{
								DefinedName area = formula.aurc(sheet);
								if (area != null && area.kzm())
								{
									// Copies the tokens so the reader works on a private array and
									// the area's own tokens stay as they are.
									byte[] tokens = new byte[((FormulaCell4)(object)area).GetTokens().Length];
									Array.Copy(((FormulaCell4)(object)area).GetTokens(), tokens, tokens.Length);
									BinaryReader2 reader = sheet.workbook.opi().apot();
									reader.rqh(tokens, 0, -1);
									reader.btxj(new CellFilterImpl(reader, original.GetRow(), original.GetColumn()));
									cell.tom(tokens, null, area.auqv());
								}
							}
							else
							{
								cell.tom(formula.auqj, null, formula.auqv());
							}
							cell.SetStyleIndex(original.GetStoredFormat());
						}
					}
				}
				// Template cells release their current values only after every new row has been
				// filled from them.
				if (leftCells != null)
				{
					for (int i = 0; i < leftCells.Length; i++)
					{
						leftCells[i].ReleaseCurrentValue();
					}
				}
				if (rightCells != null)
				{
					for (int i = 0; i < rightCells.Length; i++)
					{
						rightCells[i].ReleaseCurrentValue();
					}
				}
				if (sheet.workbook.oph().apmk.bslc.caib() && sheet.aier.bqrg != null)
				{
					// Takes the largest ordinal. For example, ordinals {2, 7, 4} give 7.
					int maxColumn = ordinals[0];
					for (int i = ordinals.Length - 1; i > 0; i--)
					{
						if (maxColumn < ordinals[i])
						{
							maxColumn = ordinals[i];
						}
					}
					sheet.aier.bqrg.wfw(firstRow, currentRow - firstRow, firstColumn, maxColumn);
				}
				sheet.aify().MoveRowsFrom(-1, -1, 0, rows);
			}
		}
		else
		{
			// In this branch the header is written straight into the sheet, and each data row
			// either reuses the stored row at the same index or is built new.
			int storedCount = 0;
			if (state.Modified())
			{
				string[] names = source.GetNames();
				row = sheet.aify().GetCellWithOptions(firstRow, false, false, false);
				for (int i = 0; i < ordinals.Length; i++)
				{
					cell = row.LoadCell(firstColumn + i, false, true);
					if (state.Compact() && state.anfd != null)
					{
						cell.SetText(state.anfd[ordinals[i]]);
					}
					else
					{
						cell.SetText(names[ordinals[i]]);
					}
				}
				firstRow++;
				rowsWritten = 1;
			}
			int currentRow = firstRow;
			// A negative LowerBound result is read as -(position) - 1. For example, -4 gives
			// position 3. A position past FindBound(-1, true) means there is no stored row to
			// reuse, shown as -1.
			int startIndex = sheet.aifw().LowerBound(currentRow);
			if (startIndex < 0)
			{
				startIndex = -startIndex - 1;
				if (startIndex > sheet.aifw().FindBound(-1, true))
				{
					startIndex = -1;
				}
			}
			int nextIndex = startIndex;
			ValueBuffer stored = ((startIndex > -1) ? sheet.aifw().mwp(startIndex) : null);
			while (source.HasValue())
			{
				if (rowLimit != -1)
				{
					if (rowsWritten >= rowLimit)
					{
						break;
					}
				}
				else if (currentRow > 1048575)
				{
					break;
				}
				rowsWritten++;
				bool newRow;
				// When the next stored row has the current index, it is wrapped for rewriting and
				// its mwt count is added to storedCount. The index then advances to the following
				// stored row.
				if (nextIndex > -1 && stored.Capacity() == currentRow)
				{
					storedCount += stored.mwt();
					row = new Row(sheet, rows, rows.bige.mwp(rows.bige.mwp(-1, stored, 2)), false);
					newRow = false;
					nextIndex = sheet.aifw().FindBound(nextIndex, false);
					if (nextIndex > -1)
					{
						stored = sheet.aifw().mwp(nextIndex);
					}
				}
				else
				{
					row = rows.GetCellAt(currentRow, columnCount);
					newRow = true;
				}
				if (newRow)
				{
					for (int i = 0; i < columnCount; i++)
					{
						value = source[ordinals[i]];
						isNull = IsNullish(value);
						defaultValue = state.GetValue(i);
						if (!isNull || defaultValue != null)
						{
							cell = row.InsertCell(firstColumn + i);
							WriteField(cell, value, isNull, defaultValue, state, i, dateStyleCache, htmlEntries);
						}
					}
				}
				else
				{
					// A reused row writes every column, so a null value replaces old content with
					// the default, which may itself be null.
					for (int i = 0; i < columnCount; i++)
					{
						value = source[ordinals[i]];
						isNull = IsNullish(value);
						defaultValue = state.GetValue(i);
						cell = row.LoadCell(firstColumn + i, isNull && defaultValue == null, false);
						WriteField(cell, value, isNull, defaultValue, state, i, dateStyleCache, htmlEntries);
					}
				}
				currentRow++;
			}
			if (sheet.workbook.oph().apmk.bslc.caib() && sheet.aier.bqrg != null)
			{
				int maxColumn = ordinals[0];
				for (int i = ordinals.Length - 1; i > 0; i--)
				{
					if (maxColumn < ordinals[i])
					{
						maxColumn = ordinals[i];
					}
				}
				sheet.aier.bqrg.wfv(CellRange6.bhma(firstRow, firstColumn, currentRow, maxColumn));
			}
			if (rows.GetRowCount() > 0)
			{
				// Replaces the stored rows from startIndex onward, storedCount of them, with the
				// rows that were built.
				sheet.aify().MoveRowsFrom(startIndex, sheet.aifw().FindBound(nextIndex, true), storedCount, rows);
			}
		}
		// The HTML entries gathered by HtmlConverter during the writes are passed to the workbook
		// only after every row is written.
		if (htmlEntries != null)
		{
			foreach (string key in htmlEntries.Keys)
			{
				string text = (string)htmlEntries[key];
				sheet.workbook.oqj().aryv(key, 1, 1, text);
			}
		}
		// The count includes the header row when one was written.
		return rowsWritten;
	}

	/// <summary>
	/// Treats both null and DBNull as missing, so either one falls back to the column default.
	/// </summary>
	internal static bool IsNullish(object value)
	{
		if (value == null)
		{
			return true;
		}
		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		if (typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// For a value that is present, the first rule that matches decides how it is written. A
	/// formula flag for the index writes a formula, Recursive parses strings, and Strict without
	/// Recursive writes strings as HTML. Anything else is set as is. A missing value is written as
	/// defaultValue. Styling runs afterwards in both cases.
	/// </summary>
	internal static void WriteField(CellEditor cell, object value, bool isNull, object defaultValue, ParseState2 state, int index, Hashtable dateStyleCache, Hashtable htmlEntries)
	{
		if (cell == null)
		{
			return;
		}
		if (isNull)
		{
			cell.SetValue(defaultValue);
		}
		else
		{
			bool isString = value is string;
			if (isString && state.Flags() != null && index < state.Flags().Length && state.Flags()[index])
			{
				cell.SetFormulaText((string)value);
			}
			else if (state.Recursive())
			{
				if (isString)
				{
					cell.SetTextWithParsing((string)value, true);
					if (cell.GetValueType() == CellKind3.String && state.Strict())
					{
						HtmlConverter.SetDocumentHtml(cell, (string)value, htmlEntries);
					}
				}
				else
				{
					cell.SetValue(value);
				}
			}
			else if (isString && state.Strict())
			{
				HtmlConverter.SetDocumentHtml(cell, (string)value, htmlEntries);
			}
			else
			{
				cell.SetValue(value);
			}
		}
		// A per-column tag format takes precedence over the date handling below.
		if (state.Tags() != null && index < state.Tags().Length && !string.IsNullOrEmpty(state.Tags()[index]))
		{
			CellFormat7 style = cell.CreateStyle();
			style.bmjn(state.Tags()[index]);
			cell.ApplyStyleInternal(style);
		}
		else if (TextHelper.IsDateLike(value))
		{
			if (!string.IsNullOrEmpty(state.Label()))
			{
				CellFormat7 labelStyle = cell.CreateStyle();
				labelStyle.bmjn(state.Label());
				cell.ApplyStyleInternal(labelStyle);
				return;
			}
			// Whether a style index already carries a number format is cached per XF index, so
			// each style is looked up only once per ReadRows call.
			int styleIndex = cell.GetXfIndex();
			bool hasDateFormat = false;
			if (dateStyleCache[styleIndex] != null)
			{
				hasDateFormat = (bool)dateStyleCache[styleIndex];
			}
			else
			{
				CellFormat7 existing = cell.Context.aihd().bcxe().afmd(styleIndex);
				hasDateFormat = existing.bmkv() != 0 || !string.IsNullOrEmpty(existing.bmkz());
				dateStyleCache[styleIndex] = hasDateFormat;
			}
			// Number format 14 is applied only when the cell's existing style has neither a
			// nonzero bmkv nor a non-empty bmkz.
			if (!hasDateFormat)
			{
				CellFormat7 dateStyle = cell.CreateStyle();
				dateStyle.bmkb(14);
				cell.ApplyStyleInternal(dateStyle);
			}
		}
	}

	/// <summary>
	/// ShowBorders maps each sheet row to a DataRow. The other branch transposes the block, so each
	/// sheet row becomes a DataColumn and each sheet column a DataRow. A zero rowCount or
	/// columnCount throws.
	/// </summary>
	internal static DataTable LoadDataTable(Worksheet2 sheet, int firstRow, int firstColumn, int rowCount, int columnCount, RenderOptions options)
	{
		if (rowCount == 0 || columnCount == 0)
		{
			throw new ArgumentException(StringPool.Lookup(-187745101));
		}
		DataTable table = options.Table();
		if (table == null)
		{
			table = new DataTable();
		}
		if (options.ShowBorders())
		{
			Row row = null;
			// ColumnWidths, when given, lists the sheet columns to read and caps columnCount at
			// its length. Otherwise the block is validated and the columns run from firstColumn
			// onward.
			int[] columns = options.ColumnWidths();
			if (columns == null)
			{
				FormatUtilities.ValidateRange(firstRow, firstColumn, firstRow + rowCount - 1, firstColumn + columnCount - 1);
				columns = new int[columnCount];
				for (int i = 0; i < columnCount; i++)
				{
					columns[i] = firstColumn + i;
				}
			}
			else if (columnCount > columns.Length)
			{
				columnCount = columns.Length;
			}
			// Drops the columns where aigl is true and closes the gaps. For example, {2, 3, 4, 5}
			// with column 3 dropped becomes {2, 4, 5} and columnCount 3.
			if (options.SelectionActive())
			{
				int requested = columnCount;
				for (int i = 0; i < requested; i++)
				{
					if (sheet.aigl(columns[i]))
					{
						columns[i] = -1;
						columnCount--;
					}
				}
				if (columnCount != requested)
				{
					int[] visibleColumns = new int[columnCount];
					int k = 0;
					for (int i = 0; i < requested; i++)
					{
						if (columns[i] != -1)
						{
							visibleColumns[k] = columns[i];
							k++;
						}
					}
					columns = visibleColumns;
				}
			}
			// Columns are added only to a newly created table. A supplied table has to hold at
			// least columnCount columns already.
			if (options.Table() == null)
			{
				for (int i = 0; i < columnCount; i++)
				{
					table.Columns.Add();
				}
			}
			// With AllowSorting, the first row supplies the column names and is then left out of
			// the data.
			if (options.AllowSorting())
			{
				row = sheet.aify().GetCellWithOptions(firstRow, true, false, false);
				if (row != null)
				{
					Hashtable usedNames = null;
					// The first pass reserves every header name, so the suffixes added in the
					// second pass cannot take a name that a later column uses.
					if (options.Renderer() != Format2.Null)
					{
						usedNames = new Hashtable();
						for (int i = 0; i < columnCount; i++)
						{
							DataColumn dataColumn = table.Columns[i];
							CellEditor header = row.RequireCell(columns[i]);
							string name = ((header != null && !(header.GetDisplayText() == string.Empty)) ? header.GetDisplayText() : dataColumn.ColumnName);
							if (usedNames[name] == null)
							{
								usedNames[name] = i;
							}
						}
					}
					for (int i = 0; i < columnCount; i++)
					{
						DataColumn dataColumn = table.Columns[i];
						CellEditor header = row.RequireCell(columns[i]);
						string name = null;
						if (header != null && !(header.GetDisplayText() == string.Empty))
						{
							name = header.GetDisplayText();
						}
						else
						{
							// When Renderer is Format2.Null, a blank header leaves the column's
							// existing name.
							if (options.Renderer() == Format2.Null)
							{
								continue;
							}
							name = dataColumn.ColumnName;
						}
						dataColumn.ColumnName = MakeUniqueColumnName(usedNames, i, name, options.Renderer());
					}
				}
				firstRow++;
				rowCount--;
			}
			if (rowCount <= 0)
			{
				return table;
			}
			row = sheet.aify().GetCellWithOptions(firstRow, true, false, false);
			if (options.Table() == null)
			{
				// ShowHeaders and ShowTotals write text, and a missing first data row gives no
				// sample, so in these cases every column is typed as string.
				if (row == null || options.ShowHeaders() || options.ShowTotals())
				{
					for (int i = 0; i < columnCount; i++)
					{
						table.Columns[i].DataType = typeof(string);
					}
				}
				else
				{
					int stringColumns = 0;
					Type stringType = typeof(string);
					bool[] typed = new bool[columnCount];
					for (int i = 0; i < columnCount; i++)
					{
						CellEditor cell = row.RequireCell(columns[i]);
						// Types come from the first data row. A blank cell gives string unless
						// ShowGridLines is set, in which case the column stays untyped for the
						// scan below.
						if (cell != null && !cell.tor())
						{
							table.Columns[i].DataType = GetColumnType(cell);
							if (table.Columns[i].DataType == stringType)
							{
								stringColumns++;
							}
							typed[i] = true;
						}
						else if (!options.ShowGridLines())
						{
							stringColumns++;
							table.Columns[i].DataType = typeof(string);
							typed[i] = true;
						}
					}
					// With ReadOnly, later rows refine the types. DateTime meeting double becomes
					// double, double meeting DateTime stays double, and any other mismatch becomes
					// string. The scan stops once every column is string.
					if (options.ReadOnly() && stringColumns != columnCount)
					{
						for (int rowIndex = firstRow + 1; rowIndex < firstRow + rowCount; rowIndex++)
						{
							stringColumns = 0;
							row = sheet.aify().GetCellWithOptions(rowIndex, true, false, false);
							// Locked rows are skipped when AllowSelection is set, both here and
							// when the rows are read.
							if (row == null || (row.IsLocked() && options.AllowSelection()))
							{
								continue;
							}
							for (int i = 0; i < columnCount; i++)
							{
								if (typed[i] && table.Columns[i].DataType == stringType)
								{
									continue;
								}
								CellEditor cell = row.RequireCell(columns[i]);
								if (cell == null || cell.tor())
								{
									continue;
								}
								Type cellType = GetColumnType(cell);
								if (cellType == stringType || !typed[i])
								{
									table.Columns[i].DataType = cellType;
									if (cellType == stringType)
									{
										stringColumns++;
									}
									typed[i] = true;
									continue;
								}
								bool toString = false;
								if (cellType != table.Columns[i].DataType)
								{
									if (table.Columns[i].DataType == typeof(DateTime))
									{
										if (cellType == typeof(double))
										{
											table.Columns[i].DataType = cellType;
										}
										else
										{
											toString = true;
										}
									}
									else if (table.Columns[i].DataType == typeof(double))
									{
										if (cellType != typeof(DateTime))
										{
											toString = true;
										}
									}
									else
									{
										toString = true;
									}
								}
								if (toString)
								{
									table.Columns[i].DataType = stringType;
									stringColumns++;
								}
							}
							if (stringColumns == columnCount)
							{
								break;
							}
						}
					}
				}
			}
			ConversionState state = new ConversionState();
			for (int rowIndex = firstRow; rowIndex < firstRow + rowCount; rowIndex++)
			{
				row = sheet.aify().GetCellWithOptions(rowIndex, true, false, false);
				if (row == null || !row.IsLocked() || !options.AllowSelection())
				{
					// A missing sheet row still adds a DataRow, with all its fields left empty.
					DataRow dataRow = table.NewRow();
					table.Rows.Add(dataRow);
					if (row != null)
					{
						for (int i = 0; i < columnCount; i++)
						{
							WriteDataCell(row.RequireCell(columns[i]), rowIndex, columns[i], table, dataRow, i, options, state, sheet);
						}
					}
				}
			}
		}
		else
		{
			// In the transposed branch ColumnWidths gives the sheet rows to read, one DataColumn
			// each.
			int[] rowIndexes = options.ColumnWidths();
			if (rowIndexes == null)
			{
				FormatUtilities.ValidateRange(firstRow, firstColumn, firstRow + rowCount - 1, firstColumn + columnCount - 1);
				rowIndexes = new int[rowCount];
				for (int i = 0; i < rowCount; i++)
				{
					rowIndexes[i] = firstRow + i;
				}
			}
			if (options.Table() == null)
			{
				for (int i = 0; i < rowCount; i++)
				{
					table.Columns.Add();
				}
			}
			if (options.AllowSorting())
			{
				for (int i = 0; i < rowCount; i++)
				{
					DataColumn dataColumn = table.Columns[i];
					// The header is the cell at firstColumn in each listed row, which is then left
					// out of the data.
					CellEditor header = sheet.aifr(rowIndexes[i], firstColumn, true);
					if (header != null)
					{
						dataColumn.ColumnName = header.GetDisplayText();
					}
				}
				firstColumn++;
				columnCount--;
			}
			if (columnCount <= 0)
			{
				return table;
			}
			if (options.Table() == null)
			{
				if (options.ShowHeaders())
				{
					for (int i = 0; i < rowCount; i++)
					{
						table.Columns[i].DataType = typeof(string);
					}
				}
				else
				{
					for (int i = 0; i < rowCount; i++)
					{
						CellEditor cell = sheet.aifr(rowIndexes[i], firstColumn, true);
						if (cell != null)
						{
							table.Columns[i].DataType = GetColumnType(cell);
						}
						else
						{
							table.Columns[i].DataType = typeof(string);
						}
					}
				}
			}
			ConversionState state = new ConversionState();
			for (int column = firstColumn; column < firstColumn + columnCount; column++)
			{
				// Sheet columns where aigl is true produce no DataRow.
				if (options.SelectionActive() && sheet.aigl(column))
				{
					continue;
				}
				DataRow dataRow = table.NewRow();
				table.Rows.Add(dataRow);
				for (int i = 0; i < rowCount; i++)
				{
					WriteDataCell(sheet.aifr(rowIndexes[i], column, true), rowIndexes[i], column, table, dataRow, i, options, state, sheet);
				}
			}
		}
		return table;
	}

	/// <summary>
	/// Returns name unchanged for Format2.Null or for the column that first claimed it. Otherwise
	/// suffixes are tried until an unused one is found. With Increment, a second column named "A"
	/// becomes "A1", or "A2" if "A1" is taken. The name is always a key here because
	/// LoadDataTable's first pass added it.
	/// </summary>
	private static string MakeUniqueColumnName(Hashtable usedNames, int index, string name, Format2 mode)
	{
		if (mode == Format2.Null)
		{
			return name;
		}
		if ((int)usedNames[name] == index)
		{
			return name;
		}
		int suffix = 1;
		while (true)
		{
			string candidate = name;
			if (mode == Format2.Increment)
			{
				candidate += suffix.ToString();
			}
			else
			{
				candidate += DateConverter3.bbyz(suffix - 1);
			}
			if (usedNames[candidate] == null)
			{
				usedNames[candidate] = index;
				return candidate;
			}
			suffix++;
		}
	}

	/// <summary>
	/// An empty cell counts as DateTime when its style's bmlr is true, and as string otherwise.
	/// </summary>
	private static Type GetColumnType(CellEditor cell)
	{
		CellFormat7 style = cell.GetCellStyle();
		switch (cell.GetValueType())
		{
		case CellKind3.DateTime:
			return typeof(DateTime);
		case CellKind3.Empty:
			return style.bmlr() ? typeof(DateTime) : typeof(string);
		case CellKind3.Number:
			return typeof(double);
		case CellKind3.Boolean:
			return typeof(bool);
		default:
			return typeof(string);
		}
	}

	/// <summary>
	/// Writes one cell into the DataRow field at index. The state object is reused across calls and
	/// refilled each time by FillSnapshot or cbom. CanEdit decides whether the converted value in
	/// state, or the cell's formatted text, is used. A value that does not fit the column type
	/// throws unless AllowFiltering is set, in which case the field is left unset.
	/// </summary>
	private static void WriteDataCell(CellEditor cell, int row, int column, DataTable table, DataRow dataRow, int index, RenderOptions options, ConversionState state, Worksheet2 sheet)
	{
		bool converted;
		if (cell == null)
		{
			// A missing cell is reported as Empty. It is written only if CanEdit returns true, and
			// then the kind CanEdit leaves in state decides the branch below.
			state.cbom(CellKind3.Empty);
			if (!options.CanEdit(row, column, state))
			{
				return;
			}
			converted = true;
		}
		else
		{
			// ShowTotals and ShowHeaders skip conversion and write the cell's text directly.
			if (options.ShowTotals())
			{
				dataRow[index] = cell.GetPlainText();
				return;
			}
			if (options.ShowHeaders())
			{
				dataRow[index] = cell.tom(options.Mode());
				return;
			}
			cell.FillSnapshot(state);
			converted = options.CanEdit(row, column, state);
		}
		switch (state.cbom())
		{
		case CellKind3.String:
		{
			string text = ((!converted) ? cell.tom(options.Mode()) : ((string)state.cbon()));
			// An empty or null string writes nothing, even into a typed column.
			if (!string.IsNullOrEmpty(text))
			{
				if (table.Columns[index].DataType == typeof(string))
				{
					dataRow[index] = text;
				}
				else if (!options.AllowFiltering())
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856819) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187856650));
				}
			}
			break;
		}
		case CellKind3.Boolean:
		{
			Type booleanColumnType = table.Columns[index].DataType;
			if (booleanColumnType == typeof(bool))
			{
				dataRow[index] = (bool)state.cbon();
			}
			else if (booleanColumnType == typeof(string))
			{
				dataRow[index] = (converted ? (((bool)state.cbon()) ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061)) : cell.tom(options.Mode()));
			}
			else if (!options.AllowFiltering())
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856819) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187856675));
			}
			break;
		}
		case CellKind3.Error:
			if (table.Columns[index].DataType == typeof(string))
			{
				dataRow[index] = (string)state.cbon();
			}
			else if (!options.AllowFiltering())
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856819) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187856709));
			}
			break;
		case CellKind3.DateTime:
		{
			Type dateColumnType = table.Columns[index].DataType;
			if (dateColumnType == typeof(DateTime))
			{
				dataRow[index] = (DateTime)state.cbon();
			}
			else if (dateColumnType == typeof(string))
			{
				dataRow[index] = (converted ? state.cbon().ToString() : cell.tom(options.Mode()));
			}
			else if (dateColumnType == typeof(double))
			{
				// A date in a double column is converted to a number with the workbook's bsne
				// setting.
				dataRow[index] = DateConverter.ahun((DateTime)state.cbon(), sheet.workbook.oph().apmk.bsne());
			}
			else if (!options.AllowFiltering())
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856819) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187856864));
			}
			break;
		}
		case CellKind3.Number:
		{
			Type numberColumnType = table.Columns[index].DataType;
			if (numberColumnType == typeof(double))
			{
				dataRow[index] = (double)state.cbon();
			}
			else if (numberColumnType == typeof(decimal))
			{
				dataRow[index] = (double)state.cbon();
			}
			else if (numberColumnType == typeof(int))
			{
				// The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
				dataRow[index] = (int)(double)state.cbon();
			}
			else if (numberColumnType == typeof(string))
			{
				dataRow[index] = StringConverter.DoubleToTextAlt((double)state.cbon());
			}
			else if (numberColumnType == typeof(DateTime))
			{
				dataRow[index] = DateConverter.ahun((double)state.cbon(), sheet.workbook.oph().apmk.bsne());
			}
			else if (!options.AllowFiltering())
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856819) + DateConverter3.bbyy(row, column) + StringPool.Lookup(-187856887));
			}
			break;
		}
		}
	}

	/// <summary>
	/// Matches header text to public properties of T, ignoring case, and builds one T per row with
	/// each matched cell's value. T needs a public parameterless constructor. A cell value whose
	/// type does not fit its property makes SetValue throw.
	/// </summary>
	[InternalUse]
	public static List<T> ExportToList<T>(Worksheet2 sheet, int headerRow, int firstColumn, int lastRow, int lastColumn, RenderOptions options)
	{
		Type itemType = typeof(T);
		PropertyInfo[] properties = itemType.GetProperties();
		PropertyInfo[] columnProperties = new PropertyInfo[lastColumn - firstColumn + 1];
		Row header = sheet.aify()[headerRow];
		for (int column = firstColumn; column <= lastColumn; column++)
		{
			string name = header[column].GetDisplayText();
			foreach (PropertyInfo property in properties)
			{
				if (property.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					columnProperties[column - firstColumn] = property;
					break;
				}
			}
		}
		List<T> list = new List<T>();
		// Rows whose GetCount is at most headerRow are skipped, and the first row whose GetCount
		// exceeds lastRow ends the loop.
		foreach (Row row in sheet.aify())
		{
			if (row.GetCount() <= headerRow)
			{
				continue;
			}
			if (row.GetCount() > lastRow)
			{
				break;
			}
			object item = Activator.CreateInstance(itemType);
			foreach (CellEditor cell in row)
			{
				if (cell.GetColumn() >= firstColumn)
				{
					// Stopping at the first cell past lastColumn relies on cells being enumerated
					// in ascending column order.
					if (cell.GetColumn() > lastColumn)
					{
						break;
					}
					PropertyInfo target = columnProperties[cell.GetColumn() - firstColumn];
					if (target != null)
					{
						target.SetValue(item, cell.GetValueObject(), null);
					}
				}
			}
			list.Add((T)item);
		}
		return list;
	}
}
