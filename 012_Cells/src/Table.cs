/*
 * Keeps a worksheet table's bounds (firstRow to lastRow, firstColumn to lastColumn), its columns,
 * an optional header row (calcMode 1) and totals row (TotalsRowCount above 0), a filter, a style
 * and flag bits, and keeps the sheet cells in step with them. Edits such as
 * ResizeRangeWithOptions, WriteCell, SetHeaderRow and SetTotalsRow shift sheet cells through
 * Worksheet2 first, then move the bounds and rebuild or extend the ColumnCollection.
 * FillColumnDefaults then carries column formulas and styles into new rows. Sheet shifts arrive
 * through ApplyShift, which returns true when the table is removed. Style formats per cell come
 * from a LayoutCache that is built lazily and dropped on every style change.
 */
using System;
using System.Collections;

internal sealed partial class Table
{
	/// <summary>
	/// GetListLink needs the PivotTable kind together with a ListLink Target. CopyFrom turns
	/// PivotTable into Normal when it registers the formats again.
	/// </summary>
	internal CellKind5 SourceKind;
	internal object Target;
	/// <summary>
	/// CopyFrom shares Lookup and rawValues with the source table, but copies Data byte for byte.
	/// </summary>
	internal Hashtable Lookup;
	internal byte[] Data;
	private int id;
	private int firstRow;
	private int lastRow;
	private int firstColumn;
	private int lastColumn;
	private string tableName;
	private ColumnCollection columns;
	[Tracked]
	private readonly ShapeCollection collection;
	/// <summary>
	/// Any value above zero means the totals row sits on lastRow. SetTotalsRow only ever stores 1
	/// or 0.
	/// </summary>
	internal int TotalsRowCount;
	private string caption;
	private string label;
	private int offset;
	private int depth;
	private int revision;
	private int sourceId;
	private byte[] rawValues;
	private AutoFilter filter;
	private string resolvedName;
	private string title;
	private object tableStyle;
	/// <summary>
	/// HeaderRef and TotalsRef are format keys resolved through the workbook's bcxe().afmd. Null
	/// means no format.
	/// </summary>
	internal string HeaderRef;
	internal string TotalsRef;
	/// <summary>
	/// GetCellIndex, GetCell and EnsureCache create this cache on first use, and ResetCache clears
	/// it when the style changes. FindCell reads it without creating it.
	/// </summary>
	private LayoutCache layoutCache;
	private string tag;
	private string note;
	/// <summary>
	/// Bit set read by IsSuppressed (16), IsLocked (64), IsHidden (512), IsReadOnly (16384),
	/// IsDirty (1048576) and IsPending (16777216). The start value has the 1048576 bit set and the
	/// other tested bits clear, so only IsDirty starts true. The other bits pass through
	/// GetStyleFlags, SetStyleFlags and CopyFrom unchanged.
	/// </summary>
	private int styleFlags = 14548992;
	private int bindingId = -1;
	/// <summary>
	/// Bit set behind IsExpanded (1), IsAutoFilter (2), IsCalculated (4), IsSorted (8), IsMarked
	/// (16), IsGrouped (32) and IsSealed (64). The start value 4 makes IsCalculated true, which
	/// makes LayoutCache read the stripe sizes from the style.
	/// </summary>
	private byte flags = 4;
	/// <summary>
	/// Indexes into the workbook's bcxd() format list, where -1 means unset. The pairing is
	/// HeaderRowIndex with HeaderRowRange, DataIndex with DataRange, TotalIndex with FooterRange,
	/// ColumnHeaderIndex with TotalRowRange, CornerIndex with InsertRowRange and CalculatedIndex
	/// with CalculatedRange.
	/// </summary>
	internal int HeaderRowIndex = -1;
	internal int DataIndex = -1;
	internal int TotalIndex = -1;
	internal int ColumnHeaderIndex = -1;
	internal int CornerIndex = -1;
	internal int CalculatedIndex = -1;
	/// <summary>
	/// A value of 1 means the table has a header row; HasHeaderRow tests for exactly 1. LayoutCache
	/// counts any positive value as a header, and TryInsertCells adds this value to the first row
	/// to find where the data starts.
	/// </summary>
	private int calcMode = 1;

	/// <summary>
	/// resolvedName is assigned directly instead of through SetResolvedName, so this table is not
	/// entered in the workbook's bctl name index here. The built-in default style is set only when
	/// bcyp() is null. Otherwise tableStyle stays null, GetTableStyleKind reports None, and
	/// GetTableStyle still falls back to Medium9.
	/// </summary>
	internal Table(ShapeCollection collection, string name, int id)
	{
		this.collection = collection;
		this.tableName = name;
		this.resolvedName = name;
		this.id = id;
		if (this.GetContext().GetDocument().workbook.bcyp() == null)
		{
			this.tableStyle = BuiltInTableStyle.TableStyleMedium9;
		}
		this.columns = new ColumnCollection(this);
	}

	/// <summary>
	/// Leaves the name, id and bounds at their defaults. The table is meant to be filled in later,
	/// for example by CopyFrom.
	/// </summary>
	internal Table(ShapeCollection collection)
	{
		this.collection = collection;
		this.columns = new ColumnCollection(this);
	}

	internal int GetPosition()
	{
		return this.id;
	}

	/// <summary>
	/// Copies another table into this one. When context.beul() is set, the id and both names are
	/// taken as they are, and the workbook's bcth is raised to at least that id. Otherwise each
	/// name is taken only if no sheet's pivotTables already holds it. A name that is taken leaves
	/// this table's own name in place. Format indices are copied as plain numbers when beuk or beul
	/// is set. Otherwise every format is resolved from the source and registered again through the
	/// setters.
	/// </summary>
	internal void CopyFrom(Table source, CopyContext context)
	{
		if (context.beul())
		{
			this.id = source.id;
			if (this.id > this.GetWorkbook().bcth)
			{
				this.GetWorkbook().bcth = this.id;
			}
			this.tableName = source.tableName;
			this.resolvedName = source.resolvedName;
			context.beuo(source.GetPosition(), this.GetPosition());
		}
		else
		{
			bool nameTaken = false;
			bool resolvedNameTaken = false;
			foreach (Worksheet3 sheet in this.GetWorkbook())
			{
				if (sheet.pivotTables != null)
				{
					// The loop stops as soon as both names are found taken. Sheets with no
					// pivotTables cannot block either name.
					if (!nameTaken && sheet.pivotTables.FindByTitle(source.GetName()) != null)
					{
						nameTaken = true;
					}
					if (!resolvedNameTaken && sheet.pivotTables.FindByName(source.resolvedName) != null)
					{
						resolvedNameTaken = true;
					}
				}
				if (nameTaken && resolvedNameTaken)
				{
					break;
				}
			}
			if (!nameTaken)
			{
				this.tableName = source.tableName;
			}
			if (!resolvedNameTaken)
			{
				this.resolvedName = source.resolvedName;
			}
		}
		if (source.Data != null)
		{
			this.Data = new byte[source.Data.Length];
			Array.Copy(source.Data, this.Data, this.Data.Length);
		}
		this.Lookup = source.Lookup;
		this.firstRow = source.firstRow;
		this.lastRow = source.lastRow;
		this.firstColumn = source.firstColumn;
		this.lastColumn = source.lastColumn;
		if (source.filter != null)
		{
			this.filter = new AutoFilter(this.GetContext().GetDocument(), this);
			this.filter.bnjm(source.filter, context);
		}
		this.depth = source.depth;
		this.revision = source.revision;
		this.title = source.title;
		this.bindingId = source.bindingId;
		this.caption = source.caption;
		this.SourceKind = source.SourceKind;
		this.label = source.label;
		this.rawValues = source.rawValues;
		this.calcMode = source.calcMode;
		this.sourceId = source.sourceId;
		this.styleFlags = source.styleFlags;
		this.offset = source.offset;
		this.flags = source.flags;
		this.tableStyle = source.tableStyle;
		// For a style stored by name, when beuk is not set, the target workbook gets a style of
		// that name if it lacks one. The new style copies its contents from the source workbook's
		// style of the same name, when that exists.
		if (!context.beuk())
		{
			if (source.tableStyle != null)
			{
				if (source.tableStyle is string)
				{
					string styleName = (string)source.tableStyle;
					StyleCollection tableStyles = this.GetContext().GetDocument().workbook.bcyq();
					CellStyle3 style = tableStyles.FindByName(styleName);
					if (style == null)
					{
						int index = tableStyles.AddItem(styleName);
						style = tableStyles[index];
						CellStyle3 sourceStyle = source.GetContext().GetDocument().workbook.bcyq().FindByName(styleName);
						if (sourceStyle != null)
						{
							style.bqzm(sourceStyle, context);
						}
					}
				}
			}
		}
		context.beuo(source.GetPosition(), this.GetPosition());
		this.TotalsRowCount = source.TotalsRowCount;
		this.columns = new ColumnCollection(this);
		this.columns.bijo(source.GetColumns(), context);
		// In these modes the six indices refer to the same bcxd list as the source, so they are
		// copied as numbers. A pivot-backed source is linked to the ListLink in this document that
		// has the same awgz() name, and that link points back to this table.
		if (context.beuk() || context.beul())
		{
			this.HeaderRowIndex = source.HeaderRowIndex;
			this.DataIndex = source.DataIndex;
			this.TotalIndex = source.TotalIndex;
			this.ColumnHeaderIndex = source.ColumnHeaderIndex;
			this.CornerIndex = source.CornerIndex;
			this.CalculatedIndex = source.CalculatedIndex;
			if (source.SourceKind == CellKind5.PivotTable && this.GetContext().GetDocument().hyperlinks != null)
			{
				ListLink sourceLink = (ListLink)source.Target;
				ListLink link = this.GetContext().GetDocument().hyperlinks.accz(sourceLink.awgz());
				if (link != null)
				{
					this.Target = link;
					link.awgd = this;
				}
			}
			this.HeaderRef = source.HeaderRef;
			this.TotalsRef = source.TotalsRef;
			return;
		}
		// Each getter resolves the format in the source's workbook, and each setter stores a
		// GetOrAddIndex in this workbook. A format missing from the source stays -1.
		this.SetHeaderRowRange(source.GetHeaderRowRange());
		this.SetDataRange(source.GetDataRange());
		this.SetFooterRange(source.GetFooterRange());
		this.SetTotalRowRange(source.GetTotalRowRange());
		this.SetInsertRowRange(source.GetInsertRowRange());
		this.SetCalculatedRange(source.GetCalculatedRange());
		if (source.SourceKind == CellKind5.PivotTable)
		{
			this.SourceKind = CellKind5.Normal;
		}
		if (source.HeaderRef != null)
		{
			this.SetHeaderRange(source.GetHeaderRange());
		}
		if (source.TotalsRef != null)
		{
			this.SetTotalsRange(source.GetTotalsRange());
		}
	}

	internal CellFormat7 GetHeaderRange()
	{
		if (this.HeaderRef == null)
		{
			return null;
		}
		return this.GetWorkbook().bcxe().afmd(this.HeaderRef);
	}

	internal void SetHeaderRange(CellFormat7 value)
	{
		this.HeaderRef = this.RegisterFormat(value);
	}

	internal CellFormat7 GetTotalsRange()
	{
		if (this.TotalsRef == null)
		{
			return null;
		}
		return this.GetWorkbook().bcxe().afmd(this.TotalsRef);
	}

	internal void SetTotalsRange(CellFormat7 value)
	{
		this.TotalsRef = this.RegisterFormat(value);
	}

	/// <summary>
	/// Returns the format's key text either way. When the format belongs to another workbook and
	/// this workbook's bcxe() has no entry for the key (afme gives -1), a CellFormat7 copying the
	/// value is built in this workbook under the same key.
	/// </summary>
	private string RegisterFormat(CellFormat7 value)
	{
		string text = value.bmjq();
		if (value.bmjx() != this.GetWorkbook())
		{
			if (this.GetWorkbook().bcxe().afme(text) == -1)
			{
				CellFormat7 format = new CellFormat7(this.GetWorkbook());
				format.bmjl(value, null);
				format.bmjm(value.bmjq());
			}
		}
		return text;
	}

	internal Workbook3 GetWorkbook()
	{
		return this.GetContext().GetDocument().workbook;
	}

	public int GetFirstRow()
	{
		return this.firstRow;
	}

	internal void SetFirstRow(int value)
	{
		this.firstRow = value;
	}

	public int GetFirstColumn()
	{
		return this.firstColumn;
	}

	internal void SetFirstColumn(int value)
	{
		this.firstColumn = value;
	}

	public int GetLastRow()
	{
		return this.lastRow;
	}

	internal void SetLastRow(int value)
	{
		this.lastRow = value;
	}

	public int GetLastColumn()
	{
		return this.lastColumn;
	}

	internal void SetLastColumn(int value)
	{
		this.lastColumn = value;
	}

	public ColumnCollection GetColumns()
	{
		return this.columns;
	}

	/// <summary>
	/// Extends column formulas and styles into rows starting at index, the first new row. Example:
	/// a table with a totals row grows from lastRow 10 to 12, giving index 11. The old totals cells
	/// on row 10 move to row 12, and rows 10 and 11 are filled. Afterwards, range-group spans and
	/// validation ranges that ended on row index-1 within the table's columns are stretched to the
	/// new lastRow.
	/// </summary>
	private void FillColumnDefaults(int index, bool columnOps, bool rowOps)
	{
		Worksheet3 sheet = this.collection.GetDocument();
		Worksheet2 cells = this.collection.GetDocument().opj();
		if (columnOps)
		{
			int lastDataRow = this.lastRow;
			int previousRow = index - 1;
			// The totals row must stay on lastRow. Its cells are moved from row index-1 to lastRow
			// and cleared at the old place, and both the fill end and the style source row step
			// back one row.
			if (this.TotalsRowCount > 0)
			{
				Row sourceRow = cells.aify()[previousRow];
				Row targetRow = cells.aify()[lastDataRow];
				for (int i = this.firstColumn; i <= this.lastColumn; i++)
				{
					CellEditor cell = sourceRow.LoadCell(i, true, false);
					if (cell != null)
					{
						targetRow[i].CopyFrom(cell);
						cell.SetEmpty();
						cell.SetStyleIndex(-1);
					}
				}
				lastDataRow--;
				previousRow--;
			}
			FlagSet4 flagSet = new FlagSet4();
			flagSet.Flag27(true);
			flagSet.Flag28(true);
			flagSet.Flag29(true);
			bool hasDefaults = false;
			if (index != 0)
			{
				// The style source is the first data row when rowOps is set, and otherwise the
				// last row before the new rows. It sits one below firstRow when a header exists.
				int firstDataRow = this.GetFirstRow() + (this.HasHeaderRow() ? 1 : 0);
				Row newRow = cells.aify()[rowOps ? firstDataRow : previousRow];
				int[] styles = new int[this.GetColumns().Count];
				for (int i = 0; i < this.GetColumns().Count; i++)
				{
					Cell column = this.GetColumns()[i];
					string formula = column.RenderFormulaDefault();
					if (formula != null)
					{
						// A column that has a default formula but no FormulaData gets FormulaData
						// from that formula here, so the fill loop below can write it.
						if (column.FormulaData == null)
						{
							column.SetFormulaSimple(formula);
						}
						hasDefaults = true;
					}
					styles[i] = -1;
					// A column with a target (TargetIndex not -1 or a TargetName) marks the fill
					// as needed. It also samples the source cell's stored format, except when that
					// format is 15 or not positive. For those columns styles[i] stays -1.
					if (column.TargetIndex != -1 || !string.IsNullOrEmpty(column.TargetName))
					{
						CellEditor cell = newRow.LoadCell(i + this.firstColumn, true, false);
						if (cell != null && cell.GetStoredFormat() != 15 && cell.GetStoredFormat() > 0)
						{
							styles[i] = cell.GetStoredFormat();
							hasDefaults = true;
						}
						hasDefaults = true;
					}
				}
				if (hasDefaults)
				{
					// The fill starts at the first data row when rowOps is set. Otherwise it
					// starts at the freed old totals row (index-1) when a totals row exists, and
					// at index when none exists. It ends at the last data row.
					for (int j = (rowOps ? firstDataRow : ((this.TotalsRowCount > 0) ? (index - 1) : index)); j <= lastDataRow; j++)
					{
						Row row = cells.aify()[j];
						for (int k = 0; k < styles.Length; k++)
						{
							Cell column = this.GetColumns()[k];
							if (column.FormulaData != null || styles[k] >= 0)
							{
								CellEditor cell = row[k + this.firstColumn];
								// Only cells whose akts is 0 receive the column formula. The
								// formula bytes are copied first, so that WriteBlock, which gets
								// the row offset from firstDataRow, works on a copy and not on
								// column.FormulaData.
								if (cell.Cell.akts == 0 && column.FormulaData != null)
								{
									FormulaCell2 formulaCell = null;
									byte[] data = new byte[column.FormulaData.Length];
									Array.Copy(column.FormulaData, data, data.Length);
									PayloadRouter.WriteBlock(sheet.workbook, cell.GetRow(), cell.GetRow() - firstDataRow, firstDataRow, cell.GetColumn(), 0, cell.GetColumn(), data, -1, -1, null);
									// Depending on GetFormulaFlag, the cell gets a FormulaCell4
									// spanning just this cell, with auqj taken from the workbook's
									// bcww() table. Otherwise it gets a plain FormulaCell2 that
									// holds the copied bytes.
									if (column.GetFormulaFlag())
									{
										FormulaCell4 sharedFormula = new FormulaCell4(cell.GetRow(), cell.GetColumn(), CellRange6.bhma(cell.GetRow(), cell.GetColumn(), cell.GetRow(), cell.GetColumn()), data);
										sharedFormula.auqj = sheet.workbook.bcww().annt.amxf(1, cell.GetRow(), cell.GetColumn());
										formulaCell = sharedFormula;
										sharedFormula.auqu(true);
									}
									else
									{
										formulaCell = new FormulaCell2(cell.GetRow(), cell.GetColumn());
										formulaCell.auqj = data;
									}
									cell.WriteFormula(formulaCell);
								}
								int styleIndex = styles[k];
								// A cell whose stored format is 15 or negative takes the sampled
								// index as it is, which may be -1. Any other cell keeps its own
								// style, and the sampled format is merged into a copy of it with
								// flags 27 to 29 set.
								if (cell.GetStoredFormat() == 15 || cell.GetStoredFormat() < 0)
								{
									cell.SetStyleIndex(styleIndex);
								}
								else if (styleIndex != -1)
								{
									CellFormat7 format = this.GetWorkbook().bcxe().afmd(styleIndex);
									CellFormat7 copy = cell.GetStyleCopy();
									ChartFactory.vah(format, copy, flagSet);
									cell.toq(copy, false);
								}
							}
						}
					}
				}
			}
		}
		// Only the first matching span in each group or validation is moved. A span matches when
		// its last row (bhlx) is index-1 and its columns lie within the table. The same rule runs
		// for both lists.
		for (int l = 0; l < sheet.osm().Count; l++)
		{
			RangeGroup group = sheet.osm()[l];
			for (int m = 0; m < group.spans.Size(); m++)
			{
				CellRange6 range = group.spans[m];
				if (range.bhlx == index - 1 && range.bhly >= this.firstColumn && range.bhlz <= this.lastColumn)
				{
					range.bhlx = this.lastRow;
					group.spans[m] = range;
					break;
				}
			}
		}
		for (int n = 0; n < sheet.orr().Count; n++)
		{
			DataValidation validation = sheet.orr()[n];
			for (int m = 0; m < validation.xcy.Size(); m++)
			{
				CellRange6 range = validation.xcy[m];
				if (range.bhlx == index - 1 && range.bhly >= this.firstColumn && range.bhlz <= this.lastColumn)
				{
					range.bhlx = this.lastRow;
					validation.xcy[m] = range;
					break;
				}
			}
		}
	}

	/// <summary>
	/// noUndo is passed on as IsLocked, which ResizeRangeWithOptions reads as keeping the current
	/// header texts. IsProtected stays at its default.
	/// </summary>
	public void ResizeRange(int startRow, int startColumn, int endRow, int endColumn, bool noUndo)
	{
		RangeFormat options = new RangeFormat();
		options.IsLocked = noUndo;
		this.ResizeRangeWithOptions(startRow, startColumn, endRow, endColumn, options);
	}

	/// <summary>
	/// Nothing is done only when the bounds are unchanged and the headers are kept. Any other call
	/// rebuilds the column list, and may shift cells and fill new rows.
	/// </summary>
	internal void ResizeRangeWithOptions(int startRow, int startColumn, int endRow, int endColumn, RangeFormat alertInfo)
	{
		bool keepHeaders = alertInfo.IsLocked;
		if (this.firstRow == startRow && this.firstColumn == startColumn && this.lastRow == endRow && this.lastColumn == endColumn && keepHeaders)
		{
			return;
		}
		CellRange6 oldRange = default(CellRange6);
		oldRange.bhlw = this.firstRow;
		oldRange.bhly = this.firstColumn;
		oldRange.bhlx = this.lastRow;
		oldRange.bhlz = this.lastColumn;
		Worksheet3 sheet = this.collection.GetDocument();
		Worksheet2 cells = sheet.opj();
		Workbook3 workbook = sheet.workbook;
		// Charts are told about a resize only when the top row stays put. The row delta is the
		// change in height. Example: old rows 2 to 10 with a header and no totals row, new end 14:
		// the delta is 14 - 2 - 8 = 4, and the data area passed is rows 3 to 10.
		if (this.firstRow == startRow)
		{
			int sheetIndex = workbook.bcwl().bzou(sheet.workbook.bcwr(), sheet.orp());
			int dataStart = this.HasHeaderRow() ? (this.firstRow + 1) : this.firstRow;
			int dataEnd = this.HasTotalsRow() ? (this.lastRow - 1) : this.lastRow;
			int rowDelta = endRow - startRow - (this.lastRow - this.firstRow);
			foreach (Worksheet3 current in workbook)
			{
				foreach (ChartItem chart in current.orc())
				{
					chart.bwou(sheet, sheetIndex, dataStart, this.firstColumn, dataEnd, this.lastColumn, rowDelta);
				}
			}
		}
		this.firstRow = startRow;
		this.firstColumn = startColumn;
		// When headers are not kept but the table has a header row, a fresh header row is pushed
		// in at startRow by the shift further down. That is why lastRow ends one past endRow: an
		// endRow of 10 gives a lastRow of 11.
		this.lastRow = endRow + ((!keepHeaders && this.HasHeaderRow()) ? 1 : 0);
		this.lastColumn = endColumn;
		if (this.HasFilter())
		{
			this.EnsureFilter().bnjm(startRow, startColumn, endRow, endColumn, false);
		}
		// When the old and new column spans are disjoint, no old column is reused and every column
		// is created new. Otherwise old columns are kept by their offset from the old first
		// column. nextPosition starts at the largest old Position, and at least at 1.
		bool noOverlap = oldRange.bhlz < startColumn || oldRange.bhly > endColumn;
		Cell[] oldColumns = null;
		int nextPosition = 1;
		if (!noOverlap)
		{
			oldColumns = new Cell[this.columns.Count];
			for (int i = 0; i < this.columns.Count; i++)
			{
				oldColumns[i] = this.columns[i];
				if (nextPosition < oldColumns[i].Position)
				{
					nextPosition = oldColumns[i].Position;
				}
			}
		}
		this.columns.Clear();
		if (!keepHeaders && this.HasHeaderRow())
		{
			CellRange6 headerRange = default(CellRange6);
			headerRange.bhlw = startRow;
			headerRange.bhly = startColumn;
			headerRange.bhlx = endRow;
			headerRange.bhlz = endColumn;
			cells.aifk(headerRange, 1, ShiftKind.Down, false);
		}
		// One header cell is handled per column, numbered j from 1. Kept headers reuse the current
		// text, and an empty cell gets the pooled prefix plus j, made unique. Without kept headers
		// every column gets the generated name. It is written only when a header row exists;
		// otherwise the header styling is skipped too.
		for (int j = 1; j <= this.lastColumn - this.firstColumn + 1; j++)
		{
			string name = null;
			int columnIndex = j + this.firstColumn - 1;
			CellEditor cell = cells.aifr(this.firstRow, columnIndex, false);
			bool skipStyle = false;
			if (keepHeaders)
			{
				if (cell.GetRawText() == string.Empty)
				{
					name = StringPool.Lookup(-187744597) + j.ToString();
					name = this.MakeUniqueName(name);
					cell.SetText(name);
				}
				else
				{
					name = cell.GetRawText();
					cell.SetText(name);
				}
			}
			else
			{
				name = StringPool.Lookup(-187744597) + j.ToString();
				name = this.MakeUniqueName(name);
				if (this.HasHeaderRow())
				{
					cell.SetText(name);
				}
				else
				{
					skipStyle = true;
				}
			}
			if (!skipStyle)
			{
				CellFormat7 format = cell.CreateStyle();
				format.bmkp().tip(true);
				cell.ApplyStyleInternal(format);
			}
			// A column inside the old span keeps its Cell object and its properties. A column
			// outside it gets a new Cell, with positions counting up from nextPosition.
			Cell column = null;
			if (columnIndex >= oldRange.bhly && columnIndex <= oldRange.bhlz)
			{
				column = oldColumns[columnIndex - oldRange.bhly];
			}
			else
			{
				column = new Cell(this.columns, name, nextPosition++);
			}
			this.columns.bijo(column);
		}
		oldRange.bhly = startColumn;
		oldRange.bhlz = endColumn;
		// oldRange keeps the old last row but takes the new columns. New rows start right after
		// the old last row. Column work runs only when the table grew downward, and row work
		// follows alertInfo.IsProtected.
		this.FillColumnDefaults(oldRange.bhlx + 1, endRow > oldRange.bhlx, alertInfo.IsProtected);
		// A linked list's workbook name is looked up in this sheet's scope, by awgz() first and
		// then by awhc(). When found, its reference is rewritten to the new bounds.
		ListLink link = this.GetListLink();
		if (link != null)
		{
			if (!string.IsNullOrEmpty(link.awgz()))
			{
				int sheetPosition = sheet.orp();
				int i = workbook.bcvx().btys(link.awgz(), sheetPosition, true);
				if (i == -1)
				{
					i = workbook.bcvx().btys(link.awhc(), sheetPosition, true);
				}
				if (i != -1)
				{
					NameEntry entry = workbook.bcvx()[i];
					CellRange4 area = new CellRange4(this.GetBounds(), cells);
					entry.bjdy(area.Address());
				}
			}
		}
	}

	/// <summary>
	/// The third argument is the end row of the area the table starts from. With headers to add, a
	/// header row is inserted at firstRow by shifting the area down, so lastRow is one greater. The
	/// filter is set to the area as it was given.
	/// </summary>
	internal void InitializeRange(int firstRow, int firstColumn, int startRow, int endColumn, bool noHeaders)
	{
		this.firstRow = firstRow;
		this.firstColumn = firstColumn;
		this.lastRow = startRow + (noHeaders ? 0 : 1);
		this.lastColumn = endColumn;
		this.EnsureFilter().bnjm(firstRow, firstColumn, startRow, endColumn, false);
		this.columns = new ColumnCollection(this);
		Worksheet2 cells = this.collection.GetDocument().opj();
		if (!noHeaders)
		{
			CellRange6 headerRange = default(CellRange6);
			headerRange.bhlw = firstRow;
			headerRange.bhly = firstColumn;
			headerRange.bhlx = startRow;
			headerRange.bhlz = endColumn;
			cells.aifk(headerRange, 1, ShiftKind.Down, false);
		}
		// When the first row already supplies names, blank cells become the pooled prefix plus i,
		// and repeated texts get a growing suffix. The suffix is shared across all columns and
		// never reset, so "A","A","A" becomes "A","A2","A3". Column positions here start at 0.
		Hashtable usedNames = new Hashtable();
		int suffix = 1;
		for (int i = 1; i <= this.lastColumn - this.firstColumn + 1; i++)
		{
			string text = null;
			CellEditor cell = cells.aifr(this.firstRow, i + this.firstColumn - 1, false);
			if (noHeaders)
			{
				if (cell.GetRawText() == string.Empty)
				{
					text = StringPool.Lookup(-187744597) + i.ToString();
				}
				else
				{
					text = cell.GetRawText();
				}
				while (usedNames[text] != null)
				{
					suffix++;
					text += suffix.ToString();
				}
				usedNames[text] = text;
				cell.SetText(text);
			}
			else
			{
				text = StringPool.Lookup(-187744597) + i.ToString();
				cell.SetText(text);
			}
			CellFormat7 format = cell.CreateStyle();
			format.bmkp().tip(true);
			cell.ApplyStyleInternal(format);
			Cell column = new Cell(this.columns, text, i - 1);
			this.columns.bijo(column);
		}
	}

	/// <summary>
	/// The four public writers differ only in whether value is a formula or text string
	/// (SetFormulaText) or a typed value (SetValue), and in the calculated flag, which defaults to
	/// true.
	/// </summary>
	public void SetCellValue(int row, int column, object value)
	{
		this.WriteCell(row, column, value, false, true);
	}

	public void SetCellValueOrText(int row, int column, object value, bool calculated)
	{
		this.WriteCell(row, column, value, false, calculated);
	}

	public void SetCellText(int row, int column, string value)
	{
		this.WriteCell(row, column, value, true, true);
	}

	public void SetCellTextOrFormula(int row, int column, string value, bool calculated)
	{
		this.WriteCell(row, column, value, true, calculated);
	}

	/// <summary>
	/// row and column are relative to the table's top-left cell, with the header row as row 0 when
	/// there is one. The target cell decides the action. On the totals row with calculated false,
	/// the totals row is pushed down first. Right below the table, the table grows by a row. Just
	/// past lastColumn, it grows by a column. Inside, header and totals cells update the column
	/// metadata, and a blank data row gets the default formulas.
	/// </summary>
	internal void WriteCell(int row, int column, object value, bool text, bool calculated)
	{
		int sheetRow = this.firstRow + row;
		int sheetColumn = this.firstColumn + column;
		CellEditor cell = null;
		Worksheet3 sheet = this.GetContext().GetDocument();
		Worksheet2 cells = sheet.opj();
		// The totals row moves down only when collection.AllOthersMatch allows the shift;
		// otherwise the write is dropped. Every sheet's chart list is then told through apvg, and
		// the write goes on to the general path below.
		if (this.HasTotalsRow() && sheetRow == this.GetLastRow() && !calculated)
		{
			CellRange6 range = CellRange6.bhma(sheetRow, this.firstColumn, sheetRow, this.lastColumn);
			if (this.collection.AllOthersMatch(this, sheetRow, this.firstColumn, sheetRow, this.lastColumn, ShiftKind.Down))
			{
				cells.aifk(range, ShiftKind.Down);
			}
			else
			{
				return;
			}
			foreach (Worksheet3 current in sheet.workbook)
			{
				current.orc().apvg(this);
			}
		}
		else if (sheetRow == this.lastRow + 1)
		{
			// The table grows only when it has no totals row and the column lies within its span.
			// Other cells just below the table are written without changing the bounds.
			if (!this.HasTotalsRow() && column >= 0 && sheetColumn <= this.lastColumn)
			{
				Row nextRow = cells.aigi(sheetRow);
				if (nextRow != null)
				{
					bool isEmpty = true;
					IEnumerator enumerator = nextRow.GetEnumerator();
					while (enumerator.MoveNext())
					{
						cell = (CellEditor)enumerator.Current;
						if (cell.GetColumn() >= this.firstColumn)
						{
							if (cell.GetColumn() > this.lastColumn)
							{
								break;
							}
							if (!cell.tor())
							{
								isEmpty = false;
							}
						}
					}
					// A row that has any non-empty cell within the table's columns is pushed down
					// first, if the other tables allow it. If they do not, the write is dropped.
					if (!isEmpty)
					{
						CellRange6 range = CellRange6.bhma(sheetRow, this.firstColumn, sheetRow, this.lastColumn);
						if (this.collection.AllOthersMatch(this, sheetRow, this.firstColumn, sheetRow, this.lastColumn, ShiftKind.Down))
						{
							cells.aifk(range, ShiftKind.Down);
						}
						else
						{
							return;
						}
					}
				}
				this.lastRow = sheetRow;
				foreach (Worksheet3 current in sheet.workbook)
				{
					current.orc().apvg(this);
				}
				// lastRow is raised before FillColumnDefaults, so the fill covers just the new row
				// and carries down formulas and styles from the row above.
				this.FillColumnDefaults(sheetRow, true, false);
			}
			cell = sheet.opj()[sheetRow, sheetColumn];
			if (text)
			{
				cell.SetFormulaText((string)value);
				return;
			}
			cell.SetValue(value);
			return;
		}
		cell = sheet.opj()[sheetRow, sheetColumn];
		if (sheetColumn == this.lastColumn + 1)
		{
			if (text)
			{
				cell.SetFormulaText((string)value);
			}
			else
			{
				cell.SetValue(value);
			}
			// A write in the column just right of the table widens the table only when the row
			// lies within the table. The new column's name is the header cell's display text when
			// the write is to the header. Otherwise it is the pooled prefix plus column, which is
			// also written into the header cell.
			if (sheetRow >= this.firstRow && sheetRow <= this.lastRow)
			{
				this.lastColumn++;
				string columnName = StringPool.Lookup(-187744597) + StringConverter.IntToText(column);
				if (this.HasHeaderRow())
				{
					if (sheetRow == this.firstRow)
					{
						columnName = cell.GetDisplayText();
					}
					else
					{
						cells[this.firstRow, this.lastColumn].SetText(columnName);
					}
				}
				Cell item = new Cell(this.columns, columnName, column);
				this.columns.bijo(item);
				return;
			}
		}
		else if (sheetColumn <= this.lastColumn && sheetColumn >= this.firstColumn)
		{
			// Writing into the header row renames the column to the cell's display text, via
			// SetValueSilently.
			if (this.HasHeaderRow() && sheetRow == this.firstRow)
			{
				cell.SetValue(value);
				this.GetColumns()[column].SetValueSilently(cell.GetDisplayText());
				return;
			}
			// A text write to the totals row becomes a Custom total that keeps the raw string in
			// PlainText. A value write turns the cell into text and stores its display text as the
			// Caption, with no value kind.
			if (this.HasTotalsRow() && sheetRow == this.lastRow)
			{
				Cell tableColumn = this.GetColumns()[column];
				if (text)
				{
					cell.SetFormulaText((string)value);
					tableColumn.Caption = null;
					tableColumn.PlainText = (string)value;
					tableColumn.ValueKind = ValueKind2.Custom;
					return;
				}
				cell.SetValue(value);
				string displayText = cell.GetDisplayText();
				if (cell.GetValueType() != CellKind3.Text)
				{
					cell.SetText(displayText);
				}
				tableColumn.Caption = displayText;
				tableColumn.ValueKind = ValueKind2.None;
				tableColumn.PlainText = null;
				tableColumn.PlainTextFlag = false;
				return;
			}
			else if (sheetRow >= this.firstRow && sheetRow <= this.lastRow)
			{
				// Only when the whole row is blank within the table's columns do the other columns
				// get their default formulas. Each formula is then passed to
				// PayloadRouter.WriteRecord along with the first data row and the row bounds.
				if (cells.aifr(sheetRow, this.firstColumn, 1, this.lastColumn - this.firstColumn + 1).IsBlank())
				{
					if (text)
					{
						cell.SetFormulaText((string)value);
					}
					else
					{
						cell.SetValue(value);
					}
					for (int i = this.firstColumn; i <= this.lastColumn; i++)
					{
						if (i != sheetColumn)
						{
							string formula = this.GetColumns()[i - this.firstColumn].RenderFormulaDefault();
							if (formula != null)
							{
								CellEditor formulaCell = cells[sheetRow, i];
								formulaCell.SetFormulaText(formula);
								// firstRow and endRow start one row in, to skip the header.
								// Without a header row both move back by one.
								int firstRow = this.firstRow + 1;
								int endRow = row - 1;
								if (!this.HasHeaderRow())
								{
									firstRow--;
									endRow++;
								}
								PayloadRouter.WriteRecord(sheet, true, firstRow, endRow, firstRow, sheetRow, -1, -1, formulaCell.GetFormula().auqj);
							}
						}
					}
					return;
				}
				if (text)
				{
					cell.SetFormulaText((string)value);
					return;
				}
				cell.SetValue(value);
				return;
			}
		}
		else
		{
			if (text)
			{
				cell.SetFormulaText((string)value);
				return;
			}
			cell.SetValue(value);
		}
	}

	/// <summary>
	/// Only calcMode 1 counts as a header row here, while LayoutCache counts any positive calcMode.
	/// </summary>
	public bool HasHeaderRow()
	{
		return this.GetCalcMode() == 1;
	}

	/// <summary>
	/// Does nothing when the state already matches. Adding a header moves firstRow up by one, and
	/// calcMode is set to 1 only when it was 0. Removing deletes the header row only when calcMode
	/// is 1, then sets calcMode to 0.
	/// </summary>
	public void SetHeaderRow(bool value)
	{
		if ((this.GetCalcMode() == 1) == value)
		{
			return;
		}
		if (value)
		{
			this.InsertHeaderRow();
			if (this.GetCalcMode() == 0)
			{
				this.SetCalcModeValue(1);
				return;
			}
		}
		else
		{
			if (this.GetCalcMode() == 1)
			{
				this.RemoveHeaderRow();
			}
			this.SetCalcModeValue(0);
		}
	}

	private void InsertHeaderRow()
	{
		Worksheet2 cells = this.GetContext().GetDocument().opj();
		// firstRow is decremented before the row is fetched, so the header takes the row above the
		// old top. Each column's name is written into it.
		Row headerRow = cells.aify().bigi(this.firstRow -= 1, false, true, false);
		for (int i = 0; i < this.GetColumns().Count; i++)
		{
			headerRow[this.firstColumn + i].SetText(this.GetColumns()[i].GetValue());
		}
		int lastDataRow = this.GetLastRow();
		if (this.GetColumns().bijp())
		{
			lastDataRow--;
		}
		// The filter range runs from the new header row down to lastRow, or to one row less when
		// columns.bijp() is true.
		this.EnsureFilter().bnjm(RangeOps.FormatRange(this.GetFirstRow(), this.GetFirstColumn(), lastDataRow, this.GetLastColumn()), false);
	}

	/// <summary>
	/// The row object at firstRow is removed when present, and firstRow moves down in every case.
	/// The filter range is cleared with bnjm(null, false).
	/// </summary>
	private void RemoveHeaderRow()
	{
		Worksheet2 cells = this.GetContext().GetDocument().opj();
		int index = cells.aify().bigk(this.firstRow);
		if (index != -1)
		{
			cells.aify().bign(index);
		}
		this.firstRow++;
		this.EnsureFilter().bnjm(null, false);
	}

	public bool HasTotalsRow()
	{
		return this.TotalsRowCount > 0;
	}

	/// <summary>
	/// Turning the totals row on marks the table locked and inserts a row below it. The pooled
	/// label goes into the first cell. Then each column's cell is reset to no style, styled from
	/// the column's RefIndex format if it has one, and filled with its Caption or the formula for
	/// its value kind. The label stays only when the first column has neither a Caption nor a value
	/// kind.
	/// </summary>
	public void SetTotalsRow(bool value)
	{
		if ((this.TotalsRowCount > 0) == value)
		{
			return;
		}
		if (value)
		{
			this.SetLocked(true);
			this.InsertTotalsRow();
			Worksheet2 cells = this.GetContext().GetDocument().opj();
			CellEditor cell = cells.aifr(this.GetLastRow(), this.GetFirstColumn(), false);
			cell.SetText(StringPool.Lookup(-187720007));
			for (int i = 0; i < this.GetColumns().Count; i++)
			{
				Cell column = this.GetColumns()[i];
				cell = cells.aifr(this.GetLastRow(), this.GetFirstColumn() + i, false);
				cell.SetStyleIndex(-1);
				if (column.RefIndex != -1)
				{
					CellFormat7 format = new CellFormat7(this.GetWorkbook());
					CellFormat7 referenced = column.GetRefItem();
					CellFormatMerger.MergeAll(format, referenced, this.GetWorkbook().bcxz());
					cell.ApplyStyleInternal(format);
				}
				if (column.Caption != null)
				{
					cell.SetText(this.GetColumns()[i].Caption);
				}
				else if (column.GetValueKind() != ValueKind2.None)
				{
					cell.SetFormulaText(column.BuildMarkup(column.GetValueKind()));
				}
			}
			// The count is set only after the cells are written. When the last column has neither
			// a caption nor a value kind, its kind becomes Sum; that column's cell is not written
			// in this call.
			this.TotalsRowCount = 1;
			Cell lastColumn = this.GetColumns()[this.GetColumns().Count - 1];
			if (lastColumn.Caption == null && lastColumn.GetValueKind() == ValueKind2.None)
			{
				this.GetColumns()[this.GetColumns().Count - 1].SetValueKind(ValueKind2.Sum);
				return;
			}
		}
		else
		{
			// Turning it off shifts the totals cells up only when columns.bijp() is true. The
			// count becomes 0 either way.
			if (this.GetColumns().bijp())
			{
				this.RemoveTotalsRow();
			}
			this.TotalsRowCount = 0;
		}
	}

	/// <summary>
	/// The row just below the table is opened by shifting cells within the table's columns down.
	/// lastRow then moves onto the freed row, which becomes the totals row.
	/// </summary>
	private void InsertTotalsRow()
	{
		Worksheet2 cells = this.GetContext().GetDocument().opj();
		CellRange6 range = default(CellRange6);
		range.bhly = this.GetFirstColumn();
		range.bhlz = this.GetLastColumn();
		range.bhlw = this.GetLastRow() + 1;
		range.bhlx = this.GetLastRow() + 1;
		cells.aifk(range, ShiftKind.Down);
		this.lastRow++;
	}

	/// <summary>
	/// Shifts cells up over lastRow, within the table's columns only.
	/// </summary>
	private void RemoveTotalsRow()
	{
		Worksheet2 cells = this.GetContext().GetDocument().opj();
		cells.aifk(this.GetLastRow(), this.GetFirstColumn(), this.GetLastRow(), this.GetLastColumn(), ShiftKind.Up);
	}

	/// <summary>
	/// Returns the data body without the header and totals rows. Example: rows 2 to 10 with both
	/// give a start of 3 and 10 - 2 - 1 = 7 rows, that is rows 3 to 9. Without a header the start
	/// is 2 and the count is 8.
	/// </summary>
	public CellRange4 GetRangeInfo()
	{
		int rowCount = this.GetLastRow() - this.GetFirstRow();
		int startRow = this.GetFirstRow() + 1;
		if (!this.HasHeaderRow())
		{
			rowCount++;
			startRow = this.GetFirstRow();
		}
		if (this.HasTotalsRow())
		{
			rowCount--;
		}
		return new CellRange4(startRow, this.GetFirstColumn(), rowCount, this.GetColumns().Count, this.GetContext().GetDocument().opj());
	}

	public void RefreshHeaders()
	{
		this.SyncHeaders(false);
	}

	/// <summary>
	/// Makes the header cells and the column names agree. An empty or missing value takes the name
	/// from the column; text takes the cell's text as the new name; other value types are turned
	/// into their raw text and used as the name. A cell that was never set gets the name back only
	/// when forDelete is set.
	/// </summary>
	internal void SyncHeaders(bool forDelete)
	{
		if (!this.HasHeaderRow())
		{
			return;
		}
		Worksheet2 cells = this.GetContext().GetDocument().opj();
		Row headerRow = cells.aigi(this.firstRow);
		if (headerRow == null)
		{
			return;
		}
		for (int i = 0; i < this.columns.Count; i++)
		{
			Cell column = this.columns[i];
			CellEditor cell = headerRow.PeekCell(this.firstColumn + i);
			switch (cell.GetValueType())
			{
			case CellKind3.NotSet:
				if (forDelete && !string.IsNullOrEmpty(column.GetValue()))
				{
					cell.SetText(column.GetValue());
				}
				break;
			case CellKind3.Text:
			{
				string text = cell.GetRawText();
				if (string.IsNullOrEmpty(text))
				{
					cell.SetText(column.GetValue());
				}
				else
				{
					column.SetValueSilently(text);
				}
				break;
			}
			default:
				cell.SetText(cell.GetRawText());
				column.SetValueSilently(cell.GetRawText());
				break;
			}
			// A text caption on the totals row, for a column with no ValueData, follows the cell.
			// When the cell's formula is not current and its display text differs, the caption
			// takes that text, and a non-text cell is turned into text.
			if (this.HasTotalsRow() && !string.IsNullOrEmpty(column.Caption))
			{
				if (column.ValueData == null)
				{
					cell = cells.aigh(this.lastRow, this.firstColumn + i);
					string totalsText = (cell == null) ? null : cell.GetDisplayText();
					if (cell != null && !cell.IsFormulaCurrent() && totalsText != column.Caption)
					{
						column.Caption = totalsText;
						if (cell.GetValueType() != CellKind3.Text)
						{
							cell.SetText(totalsText);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when the item's columns meet the table and the item covers firstRow but
	/// ends before lastRow. Example: for a table on rows 5 to 10, item rows 3 to 7 give false,
	/// while rows 3 to 12 give true.
	/// </summary>
	internal bool OverlapsRange(CellRange6 item)
	{
		if (item.bhly > this.lastColumn || item.bhlz < this.firstColumn)
		{
			return true;
		}
		if (item.bhlx >= this.firstRow && item.bhlw <= this.firstRow)
		{
			return item.bhlx >= this.lastRow;
		}
		return true;
	}

	internal bool TryDeleteCells(int row, int rows, int col, int cols)
	{
		// For Left and Right shifts, ApplyShift passes the first column as row and a signed count
		// as rows. So row and rows are measured against the column bounds here, and a shift
		// starting right of lastColumn leaves the table alone.
		if (row > this.lastColumn)
		{
			return false;
		}
		if (col > -1)
		{
			if (col > this.firstRow)
			{
				return false;
			}
			if (cols < this.lastRow)
			{
				return false;
			}
		}
		CellRange6 range = default(CellRange6);
		range.bhly = this.firstColumn;
		range.bhlz = this.lastColumn;
		range.bhlw = this.firstRow;
		range.bhlx = this.lastRow;
		bool removed = false;
		// When RangeOps.ShiftVertical sets removed, the method returns true at once and leaves the
		// columns, bounds and filter untouched.
		range = RangeOps.ShiftVertical(range, row, rows, ref removed);
		if (removed)
		{
			return true;
		}
		ListLink link = this.GetListLink();
		// A negative rows removes -rows columns starting at row, and lastRemoved is the last of
		// them. Example: for columns 3 to 8, row 5 and rows -2 give lastRemoved 6, so index 2 is
		// removed twice. A span that starts left of firstColumn drops the leading columns up to
		// lastRemoved. A span that reaches past lastColumn drops the columns from row to the end.
		if (rows < 0)
		{
			int lastRemoved = row - rows - 1;
			if (lastRemoved >= this.firstColumn)
			{
				if (row < this.firstColumn)
				{
					int count = lastRemoved - this.firstColumn + 1;
					for (int i = 0; i < count; i++)
					{
						this.columns.RemoveAt(0);
					}
				}
				else if (row <= this.lastColumn)
				{
					int index = row - this.firstColumn;
					if (lastRemoved < this.lastColumn)
					{
						for (int j = 0; j < -rows; j++)
						{
							this.columns.RemoveAt(index);
						}
					}
					else
					{
						int count = this.lastColumn - row + 1;
						for (int k = 0; k < count; k++)
						{
							this.columns.RemoveAt(index);
						}
					}
				}
			}
		}
		else if (row > this.firstColumn && row <= this.lastColumn)
		{
			// Columns are added only when row lies after firstColumn and at or before lastColumn.
			// Each new column gets a unique generated name numbered from the old count: with 4
			// columns the first is numbered 5. Positions count up from columns.bijo().
			int insertAt = row - this.firstColumn;
			int columnCount = this.GetColumns().Count;
			int position = this.GetColumns().bijo();
			int marker = -1;
			if (link != null)
			{
				marker = link.awgo;
			}
			for (int l = 0; l < rows; l++)
			{
				string text = this.MakeUniqueName(StringPool.Lookup(-187744597) + (l + columnCount + 1).ToString());
				Cell column = new Cell(this.GetColumns(), text, position);
				this.columns.bijo(insertAt + l, column);
				column.SetValue(text);
				position++;
				// With a linked list whose awgo is not -1, each new column also takes the marker
				// and a group name from its position. A ChartEntry with the same marker, name and
				// position is added to the link, and awgo advances.
				if (marker != -1)
				{
					column.SetMarker(marker);
					column.SetGroupName(position.ToString() ?? "");
					ChartEntry entry = new ChartEntry();
					entry.bpdv = marker;
					entry.bpdw = text;
					entry.bpdx = position;
					entry.bpdz(false);
					link.awhn().bzqf(insertAt, entry);
					link.awgo++;
					marker++;
				}
			}
		}
		// The bounds take the shifted range only now, because the removal and insertion steps
		// above read the old firstColumn and lastColumn.
		this.firstRow = range.bhlw;
		this.firstColumn = range.bhly;
		this.lastRow = range.bhlx;
		this.lastColumn = range.bhlz;
		if (this.filter != null)
		{
			bool filterRemoved = false;
			// A filter whose range is reported removed is dropped. Otherwise it receives row and
			// rows through bnjn.
			RangeOps.ShiftVertical(this.filter.bnjf, row, rows, ref filterRemoved);
			if (filterRemoved)
			{
				this.filter = null;
			}
			else
			{
				this.filter.bnjn(row, rows);
			}
		}
		return false;
	}

	/// <summary>
	/// Each pass appends the same pooled suffix, so the name keeps growing until columns.bijo finds
	/// no column by it.
	/// </summary>
	internal string MakeUniqueName(string name)
	{
		while (this.columns.bijo(name) != null)
		{
			name += StringPool.Lookup(-187711090);
		}
		return name;
	}

	/// <summary>
	/// Returns false only when the shift starts at or above lastRow and its columns cut partly into
	/// the table's span. Shifts below the table, beside it, or across its whole width are allowed.
	/// </summary>
	internal bool CanShift(int startRow, int startColumn, int endRow, int endColumn, ShiftKind shiftKind)
	{
		if (startRow > this.lastRow)
		{
			return true;
		}
		if (endColumn < this.firstColumn || this.lastColumn < startColumn)
		{
			return true;
		}
		if (startColumn <= this.firstColumn && endColumn >= this.lastColumn)
		{
			return true;
		}
		return false;
	}

	internal bool ContainsRange(CellRange6 range)
	{
		return range.bhme(CellRange6.bhma(this.GetFirstRow(), this.GetFirstColumn(), this.GetLastRow(), this.GetLastColumn()));
	}

	/// <summary>
	/// Row-wise counterpart of TryDeleteCells. ApplyShift calls it for Up with a negative count and
	/// for Down with a positive one. It returns false with nothing changed for a start below
	/// lastRow, or for a given column span that does not cover the table's width.
	/// </summary>
	internal bool TryInsertCells(int row, int rows, int col, int cols)
	{
		if (row > this.lastRow || (col > -1 && (col > this.firstColumn || cols < this.lastColumn)))
		{
			return false;
		}
		CellRange6 range = default(CellRange6);
		range.bhly = this.firstColumn;
		range.bhlz = this.lastColumn;
		range.bhlw = this.firstRow;
		range.bhlx = this.lastRow;
		if (row > range.bhlx)
		{
			return false;
		}
		bool removed = false;
		range = RangeOps.ShiftHorizontal(range, row, rows, ref removed);
		// Returns true, with nothing else changed, when the shift removes the table's range.
		if (removed)
		{
			return true;
		}
		// If a deletion leaves a single row while a header exists, that range is widened by one: a
		// result of rows 5 to 5 is stored as rows 5 to 6.
		if (rows < 0 && range.bhlw == range.bhlx && this.HasHeaderRow())
		{
			range.bhlx++;
		}
		// Computed from the table behind columns.bijq() before the bounds change: the first row
		// plus its calcMode. With a header at row 5 it is 6.
		int headerEnd = this.columns.bijq().GetFirstRow() + this.columns.bijq().GetCalcMode();
		int oldLastRow = this.lastRow;
		this.firstRow = range.bhlw;
		this.firstColumn = range.bhly;
		this.lastRow = range.bhlx;
		this.lastColumn = range.bhlz;
		// outsideData is true for deletions, for shifts above headerEnd and for shifts below the
		// old last row. Each column's FillRange receives it together with row and rows.
		bool outsideData = rows <= 0 || headerEnd > row || oldLastRow < row;
		for (int i = 0; i < this.columns.Count; i++)
		{
			this.columns[i].FillRange(row, rows, outsideData);
		}
		if (this.filter != null)
		{
			this.filter.bnjm(row, rows);
		}
		return false;
	}

	/// <summary>
	/// Up and Down apply only when the range spans all of the table's columns, and become row
	/// shifts at the range's first row. Left and Right apply only when it spans all rows, and
	/// become column shifts at its first column. Returns true only when the shift removes the
	/// table.
	/// </summary>
	internal bool ApplyShift(CellRange6 range, int count, ShiftKind shiftKind)
	{
		switch (shiftKind)
		{
		case ShiftKind.Up:
			if (range.bhly > this.firstColumn || range.bhlz < this.lastColumn)
			{
				return false;
			}
			return this.TryInsertCells(range.bhlw, -count, -1, -1);
		case ShiftKind.Left:
			if (range.bhlw > this.GetFirstRow() || range.bhlx < this.GetLastRow())
			{
				return false;
			}
			return this.TryDeleteCells(range.bhly, -count, -1, -1);
		case ShiftKind.Down:
			if (range.bhly > this.firstColumn || range.bhlz < this.lastColumn)
			{
				return false;
			}
			return this.TryInsertCells(range.bhlw, count, -1, -1);
		case ShiftKind.Right:
			if (range.bhlw > this.GetFirstRow() || range.bhlx < this.GetLastRow())
			{
				return false;
			}
			return this.TryDeleteCells(range.bhly, count, -1, -1);
		default:
			return false;
		}
	}

	internal string GetName()
	{
		return this.tableName;
	}

	internal ShapeCollection GetContext()
	{
		return this.collection;
	}

	public ListLink GetListLink()
	{
		if (this.SourceKind == CellKind5.PivotTable && this.Target != null && this.Target is ListLink)
		{
			return (ListLink)this.Target;
		}
		return null;
	}

	public CellKind5 GetKind()
	{
		return this.SourceKind;
	}

	/// <summary>
	/// Only PivotCell tables refresh. The workbook item found by bindingId gets aikr called on it;
	/// when no item exists, nothing happens.
	/// </summary>
	internal void RefreshFilter()
	{
		if (this.GetKind() == CellKind5.PivotCell)
		{
			BaseItem item = this.GetContext().GetDocument().workbook.bcwg().appc().also(this.bindingId);
			if (item != null)
			{
				item.aikr();
			}
		}
	}

	internal void AttachWorkbook(string value)
	{
		Workbook3 workbook = this.GetContext().GetDocument().workbook;
	}

	internal int GetStyleFlags()
	{
		return this.styleFlags;
	}

	internal void SetStyleFlags(int value)
	{
		this.styleFlags = value;
	}

	internal bool IsSuppressed()
	{
		return (this.styleFlags & 16) != 0;
	}

	internal void SetSuppressed(bool value)
	{
		if (value)
		{
			this.styleFlags |= 16;
			return;
		}
		// Each setter clears its bit with the complement mask: -17 is ~16, and the same pattern
		// holds for the other style bits. The byte setters below use the 8-bit complement, such as
		// 254 for bit 1.
		this.styleFlags &= -17;
	}

	internal bool IsLocked()
	{
		return (this.styleFlags & 64) != 0;
	}

	internal void SetLocked(bool value)
	{
		if (value)
		{
			this.styleFlags |= 64;
			return;
		}
		this.styleFlags &= -65;
	}

	internal bool IsHidden()
	{
		return (this.styleFlags & 512) != 0;
	}

	internal void SetHidden(bool value)
	{
		if (value)
		{
			this.styleFlags |= 512;
			return;
		}
		this.styleFlags &= -513;
	}

	internal bool IsReadOnly()
	{
		return (this.styleFlags & 16384) != 0;
	}

	internal void SetReadOnly(bool value)
	{
		if (value)
		{
			this.styleFlags |= 16384;
			return;
		}
		this.styleFlags &= -16385;
	}

	internal bool IsDirty()
	{
		return (this.styleFlags & 1048576) != 0;
	}

	internal void SetDirty(bool value)
	{
		if (value)
		{
			this.styleFlags |= 1048576;
			return;
		}
		this.styleFlags &= -1048577;
	}

	internal bool IsPending()
	{
		return (this.styleFlags & 16777216) != 0;
	}

	internal void SetPending(bool value)
	{
		if (value)
		{
			this.styleFlags |= 16777216;
			return;
		}
		this.styleFlags &= -16777217;
	}

	internal string GetCaption()
	{
		return this.caption;
	}

	internal void SetCaption(string value)
	{
		this.caption = value;
	}

	internal string GetLabel()
	{
		return this.label;
	}

	internal void SetLabel(string value)
	{
		this.label = value;
	}

	internal int GetOffset()
	{
		return this.offset;
	}

	internal void SetOffset(int value)
	{
		this.offset = value;
	}

	internal int GetDepth()
	{
		return this.depth;
	}

	internal void SetDepth(int value)
	{
		this.depth = value;
	}

	internal int GetRevision()
	{
		return this.revision;
	}

	internal void SetRevision(int value)
	{
		this.revision = value;
	}

	internal int GetSourceId()
	{
		return this.sourceId;
	}

	internal void SetSourceId(int value)
	{
		this.sourceId = value;
	}

	internal int GetBindingId()
	{
		return this.bindingId;
	}

	internal void SetBindingId(int value)
	{
		this.bindingId = value;
	}

	internal byte[] GetRawValues()
	{
		return this.rawValues;
	}

	internal void SetRawValues(byte[] value)
	{
		this.rawValues = value;
	}

	/// <summary>
	/// A filter object can exist without counting as active: HasFilter also needs a non-zero
	/// bnkc(). EnsureFilter and EnsureFilterState create the object without setting a range.
	/// </summary>
	internal bool HasFilter()
	{
		return this.filter != null && this.filter.bnkc() != 0;
	}

	internal AutoFilter GetFilter()
	{
		return this.filter;
	}

	internal AutoFilter EnsureFilter()
	{
		if (this.filter == null)
		{
			this.filter = new AutoFilter(this.collection.GetDocument(), this);
		}
		return this.filter;
	}

	/// <summary>
	/// When no active filter exists, one is set to the whole table bounds, header and totals rows
	/// included.
	/// </summary>
	public AutoFilter GetOrCreateFilter()
	{
		if (!this.HasFilter())
		{
			this.EnsureFilter().bnjm(this.GetFirstRow(), this.GetFirstColumn(), this.GetLastRow(), this.GetLastColumn(), false);
		}
		return this.filter;
	}

	public AutoFilter EnsureFilterState()
	{
		if (this.filter == null)
		{
			this.filter = new AutoFilter(this.collection.GetDocument(), this);
		}
		return this.filter;
	}

	public string GetDisplayName()
	{
		return this.GetResolvedName();
	}

	/// <summary>
	/// NameEntry.bjdq returns an error message, or null for a valid name. A message is thrown as
	/// InvalidData before anything changes. The workbook index is updated before tableName.
	/// </summary>
	public void SetName(string value)
	{
		string error = NameEntry.bjdq(value, this.collection.GetDocument().workbook);
		if (error != null)
		{
			throw new FormulaException(ErrorKind.InvalidData, error);
		}
		this.SetResolvedName(value);
		this.tableName = value;
	}

	/// <summary>
	/// Falls back to tableName while resolvedName is null, which SetResolvedName also stores for an
	/// empty string.
	/// </summary>
	internal string GetResolvedName()
	{
		if (this.resolvedName != null)
		{
			return this.resolvedName;
		}
		return this.tableName;
	}

	/// <summary>
	/// Empty becomes null. The workbook index holds the upper-cased name, and the old entry is
	/// removed by its upper-cased form.
	/// </summary>
	internal void SetResolvedName(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			value = null;
		}
		// The comparison is case-sensitive. Renaming "Sales" to "SALES" removes the key "SALES"
		// and adds it again, so the index still points here.
		if (this.resolvedName != value)
		{
			if (this.resolvedName != null)
			{
				this.GetWorkbook().bctl.Remove(this.resolvedName.ToUpper());
			}
			if (value != null)
			{
				this.GetWorkbook().bctl[value.ToUpper()] = this;
			}
		}
		this.resolvedName = value;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		this.title = value;
	}

	internal byte GetFlags()
	{
		return this.flags;
	}

	internal void SetFlags(byte value)
	{
		this.flags = value;
	}

	public bool IsExpanded()
	{
		return (this.flags & 1) != 0;
	}

	public void SetExpanded(bool value)
	{
		if (value)
		{
			this.flags |= 1;
			return;
		}
		this.flags &= 254;
	}

	public bool IsAutoFilter()
	{
		return (this.flags & 2) != 0;
	}

	public void SetAutoFilter(bool value)
	{
		if (value)
		{
			this.flags |= 2;
			return;
		}
		this.flags &= 253;
	}

	public bool IsCalculated()
	{
		return (this.flags & 4) != 0;
	}

	public void SetCalculated(bool value)
	{
		if (value)
		{
			this.flags |= 4;
			return;
		}
		this.flags &= 251;
	}

	public bool IsSorted()
	{
		return (this.flags & 8) != 0;
	}

	public void SetSorted(bool value)
	{
		if (value)
		{
			this.flags |= 8;
			return;
		}
		this.flags &= 247;
	}

	public void ReapplyStyles()
	{
		this.RebuildColumnStyles(-1, false);
	}

	/// <summary>
	/// The first argument is the last row to restyle; -1 picks a limit from the sheet's used range.
	/// That row is rounded down to a multiple of 32 and then raised by 32, so 100 gives 128, and no
	/// used range gives 32. The table's lastRow is used instead when it is lower.
	/// </summary>
	internal void RebuildColumnStyles(int columnWidth, bool isLongColumnWidth)
	{
		int lastStyledRow = this.GetLastRow();
		if (columnWidth == -1)
		{
			CellRange4 usedRange = this.GetContext().GetDocument().opj().aihs();
			int limit;
			if (usedRange != null)
			{
				limit = usedRange.Area().bhlx;
			}
			else
			{
				limit = 1;
			}
			// When the used range ends at row 1048575, the limit comes from aihi() plus 256 or
			// 1024, depending on isLongColumnWidth.
			if (limit == 1048575)
			{
				limit = this.GetContext().GetDocument().opj().aihi() + (isLongColumnWidth ? 256 : 1024);
			}
			limit = limit / 32 * 32 + 32;
			if (lastStyledRow > limit)
			{
				lastStyledRow = limit;
			}
		}
		else
		{
			lastStyledRow = columnWidth;
		}
		Worksheet3 sheet = this.GetContext().GetDocument();
		for (int i = this.GetFirstRow(); i <= lastStyledRow; i++)
		{
			Row row = sheet.opj().aify()[i];
			for (int j = this.GetFirstColumn(); j <= this.GetLastColumn(); j++)
			{
				// The table's format for each cell is merged into the cell's current format and
				// looked up in the workbook. The resulting index is stored only when it is
				// positive and not 15, so such cells keep the style they had.
				CellFormat7 tableFormat = this.GetCell(i, j);
				CellFormat7 cellFormat = sheet.opj().aifm(i, j);
				CellFormatMerger.MergeAll(cellFormat, tableFormat, sheet.workbook.bcxz());
				int styleIndex = sheet.workbook.bcvn(cellFormat);
				if (styleIndex > 0 && styleIndex != 15)
				{
					row.LoadCell(j, false, true).SetStyleIndex(styleIndex);
				}
			}
		}
	}

	public void ClearOwner()
	{
		this.Attach(null);
	}

	private void RemoveHeaderSources()
	{
		ItemCollection13 sources = this.GetContext().GetDocument().workbook.bcxr();
		for (int i = 0; i < sources.Count; i++)
		{
			HeaderSource2 source = sources[i];
			if (source.bxxo)
			{
				if (source.bxxp == this.GetPosition())
				{
					sources.RemoveItem(source);
					// The index steps back after a removal, so the item that moved into slot i is
					// checked too.
					i--;
				}
			}
		}
	}

	/// <summary>
	/// The table's look is written into the cells by RebuildColumnStyles before the workbook (bcvp)
	/// and the shape collection drop the table, so the styling stays after removal. A null range
	/// restyles up to the limit taken from the used range.
	/// </summary>
	public void Attach(IntCell wpRange)
	{
		this.RemoveHeaderSources();
		this.RebuildColumnStyles((wpRange == null) ? -1 : wpRange.GetValue(), false);
		this.GetWorkbook().bcvp(this.GetContext().GetDocument().orp(), this.GetPosition());
		this.GetContext().RemoveEntry(this);
	}

	internal bool IsMarked()
	{
		return (this.flags & 16) != 0;
	}

	internal void SetMarked(bool value)
	{
		if (value)
		{
			this.flags |= 16;
			return;
		}
		this.flags &= 239;
	}

	internal bool IsGrouped()
	{
		return (this.flags & 32) != 0;
	}

	internal void SetGrouped(bool value)
	{
		if (value)
		{
			this.flags |= 32;
			return;
		}
		this.flags &= 223;
	}

	internal bool IsSealed()
	{
		return (this.flags & 64) != 0;
	}

	internal void SetSealed(bool value)
	{
		if (value)
		{
			this.flags |= 64;
			return;
		}
		this.flags &= 191;
	}

	/// <summary>
	/// A name that bcyq() does not find gives null, which LayoutCache handles with its no-style
	/// branch. Both a null style and a stored object of another type fall back to Medium9.
	/// </summary>
	internal CellStyle3 GetTableStyle()
	{
		if (this.tableStyle != null)
		{
			if (this.tableStyle is string)
			{
				return this.collection.GetDocument().workbook.bcyq().FindByName((string)this.tableStyle);
			}
			if (this.tableStyle is BuiltInTableStyle)
			{
				return this.collection.GetDocument().workbook.bcyq().GetTableStyle((BuiltInTableStyle)this.tableStyle);
			}
			return this.collection.GetDocument().workbook.bcyq().GetTableStyle(BuiltInTableStyle.TableStyleMedium9);
		}
		else
		{
			return this.collection.GetDocument().workbook.bcyq().GetTableStyle(BuiltInTableStyle.TableStyleMedium9);
		}
	}

	/// <summary>
	/// A stored name reports Custom, and no style reports None. The return value is not checked
	/// against the style lookup, so a name missing from the workbook still reports Custom.
	/// </summary>
	public BuiltInTableStyle GetTableStyleKind()
	{
		if (this.tableStyle != null)
		{
			if (this.tableStyle is string)
			{
				return BuiltInTableStyle.Custom;
			}
			return (BuiltInTableStyle)this.tableStyle;
		}
		else
		{
			return BuiltInTableStyle.None;
		}
	}

	public void SetTableStyleKind(BuiltInTableStyle value)
	{
		this.tableStyle = value;
		this.ResetCache();
	}

	public string GetTableStyleName()
	{
		if (this.tableStyle != null)
		{
			if (this.tableStyle is string)
			{
				return (string)this.tableStyle;
			}
			return StyleConverter.apdi((BuiltInTableStyle)this.tableStyle);
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// A name that StyleConverter maps to a built-in style is stored as the enum. Anything it maps
	/// to Custom is kept as the raw string. The cache is reset in both cases.
	/// </summary>
	public void SetTableStyleName(string value)
	{
		BuiltInTableStyle style = StyleConverter.apdi(value);
		if (style != BuiltInTableStyle.Custom)
		{
			this.tableStyle = style;
		}
		else
		{
			this.tableStyle = value;
		}
		this.ResetCache();
	}

	/// <summary>
	/// Returns null both for a null format and for one with no collected changes. A non-null result
	/// therefore always holds at least one change.
	/// </summary>
	internal FormatChangeList BuildColumnsFromRange(CellFormat7 xfs, bool throwOnError)
	{
		if (xfs != null)
		{
			FormatChangeList changes = new FormatChangeList();
			changes.CollectChanges(xfs, throwOnError);
			if (changes.Count < 1)
			{
				changes = null;
			}
			return changes;
		}
		return null;
	}

	internal CellFormat7 GetHeaderRowRange()
	{
		if (this.HeaderRowIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.HeaderRowIndex];
		}
		return null;
	}

	/// <summary>
	/// GetOrAddIndex reuses a matching entry in the workbook's bcxd list or appends one. Null
	/// stores -1. The five setters below follow the same rule.
	/// </summary>
	internal void SetHeaderRowRange(CellFormat7 value)
	{
		this.HeaderRowIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	internal CellFormat7 GetDataRange()
	{
		if (this.DataIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.DataIndex];
		}
		return null;
	}

	internal void SetDataRange(CellFormat7 value)
	{
		this.DataIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	internal CellFormat7 GetTotalRowRange()
	{
		if (this.ColumnHeaderIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.ColumnHeaderIndex];
		}
		return null;
	}

	internal void SetTotalRowRange(CellFormat7 value)
	{
		this.ColumnHeaderIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	internal CellFormat7 GetInsertRowRange()
	{
		if (this.CornerIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.CornerIndex];
		}
		return null;
	}

	internal void SetInsertRowRange(CellFormat7 value)
	{
		this.CornerIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	internal CellFormat7 GetFooterRange()
	{
		if (this.TotalIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.TotalIndex];
		}
		return null;
	}

	internal void SetFooterRange(CellFormat7 value)
	{
		this.TotalIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	internal CellFormat7 GetCalculatedRange()
	{
		if (this.CalculatedIndex != -1)
		{
			return this.GetWorkbook().bcxd()[this.CalculatedIndex];
		}
		return null;
	}

	internal void SetCalculatedRange(CellFormat7 value)
	{
		this.CalculatedIndex = ((value == null) ? -1 : this.GetWorkbook().bcxd().GetOrAddIndex(value));
	}

	/// <summary>
	/// Reads the format behind ColumnHeaderIndex, which GetTotalRowRange returns, and tests it
	/// against TotalsMask. With no format the answer is false.
	/// </summary>
	internal bool HasSpecialTotals()
	{
		CellFormat7 format = this.GetTotalRowRange();
		return format != null && format.bmjm(BorderFlags3.TotalsMask);
	}

	/// <summary>
	/// Slots are indexed by each element's Context3 value, so those values must be below 32.
	/// Elements are visited from last to first, so when two share a context the earlier element's
	/// format wins. Slots with no selected item stay null.
	/// </summary>
	internal CellFormat7[] GetStyleRanges(CellStyle3 style)
	{
		CellFormat7[] formats = new CellFormat7[32];
		Document5 elements = style.bqzo();
		for (int i = elements.Count - 1; i > -1; i--)
		{
			SelectionState element = elements[i];
			if (element.FindSelectedItem() != null)
			{
				formats[(int)element.GetContext()] = element.FindSelectedItem();
			}
		}
		return formats;
	}

	/// <summary>
	/// left and right are bcxd indices, with -1 meaning none. left alone on an empty slot stores
	/// that shared format as it is. Otherwise a new copy is built from the slot's format, or from
	/// left's, and gets left's formatting and right's borders. right alone likewise stores its
	/// shared format or merges its borders into a copy. With both at -1 the slot is left alone.
	/// </summary>
	private void MergeStyleInto(int left, int right, CellFormat7[] formatArray, int bmkIndex)
	{
		if (left > -1)
		{
			CellFormat7 leftFormat = this.GetWorkbook().bcxd()[left];
			CellFormat7 current = formatArray[bmkIndex];
			if (current == null)
			{
				if (right > -1)
				{
					CellFormat7 merged = new CellFormat7(this.GetWorkbook());
					merged.bmjm(leftFormat, null);
					CellFormatMerger.MergeBorders(merged, this.GetWorkbook().bcxd()[right]);
					formatArray[bmkIndex] = merged;
					return;
				}
				formatArray[bmkIndex] = leftFormat;
				return;
			}
			else
			{
				CellFormat7 merged = new CellFormat7(this.GetWorkbook());
				merged.bmjm(current, null);
				CellFormatMerger.ApplyFormatting(merged, leftFormat);
				if (right > -1)
				{
					CellFormatMerger.MergeBorders(merged, this.GetWorkbook().bcxd()[right]);
				}
				formatArray[bmkIndex] = merged;
				return;
			}
		}
		else if (right > -1)
		{
			CellFormat7 current = formatArray[bmkIndex];
			if (current == null)
			{
				formatArray[bmkIndex] = this.GetWorkbook().bcxd()[right];
				return;
			}
			CellFormat7 merged = new CellFormat7(this.GetWorkbook());
			merged.bmjm(current, null);
			CellFormatMerger.MergeBorders(merged, this.GetWorkbook().bcxd()[right]);
			formatArray[bmkIndex] = merged;
			return;
		}
	}

	/// <summary>
	/// Keeps the workbook's bcth at least as large as any id given.
	/// </summary>
	internal void SetId(int value)
	{
		this.id = value;
		if (value > this.GetContext().GetDocument().workbook.bcth)
		{
			this.GetContext().GetDocument().workbook.bcth = value;
		}
	}

	internal void SetRawName(string value)
	{
		this.tableName = value;
	}

	internal int GetCalcMode()
	{
		return this.calcMode;
	}

	internal void SetCalcModeValue(int value)
	{
		this.calcMode = value;
	}

	/// <summary>
	/// The address gains one row for a single-row table: firstRow = lastRow = 4 gives an address
	/// over rows 4 to 5.
	/// </summary>
	internal string GetRangeAddress()
	{
		CellRange6 range = default(CellRange6);
		range.bhlw = this.GetFirstRow();
		range.bhly = this.GetFirstColumn();
		range.bhlx = this.GetLastRow();
		if (this.GetLastRow() - this.GetFirstRow() == 0)
		{
			range.bhlx++;
		}
		range.bhlz = this.GetLastColumn();
		return range.bhmd();
	}

	internal bool HasFilterCriteria()
	{
		return this.filter != null && this.filter.bnjt() != null;
	}

	/// <summary>
	/// Caption-only totals columns (with no value kind) write their caption into totals cells that
	/// tor() reports empty. Each column is then attached to the writer, and an exception from one
	/// column is discarded so that the rest are still attached.
	/// </summary>
	internal void UpdateColumns(ParserContext2 styles)
	{
		if (this.HasTotalsRow())
		{
			Worksheet2 cells = this.GetContext().GetDocument().opj();
			for (int i = 0; i < this.GetColumns().Count; i++)
			{
				Cell column = this.GetColumns()[i];
				if (column.Caption != null && column.GetValueKind() == ValueKind2.None)
				{
					CellEditor cell = cells.aifr(this.lastRow, this.firstColumn + i, false);
					if (cell.tor())
					{
						cell.SetText(column.Caption);
					}
				}
			}
		}
		for (int j = 0; j < this.GetColumns().Count; j++)
		{
			Cell column = this.GetColumns()[j];
			try
			{
				column.AttachToWriter(styles);
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// GetCellIndex and GetCell build the cache on first use. FindCell does not, so it needs one of
	/// them, or EnsureCache, to run first.
	/// </summary>
	internal int GetCellIndex(int row, int column)
	{
		if (this.layoutCache == null)
		{
			this.layoutCache = new LayoutCache(this);
		}
		return this.layoutCache.GetFormatIndex(row, column);
	}

	internal CellFormat7 FindCell(int index)
	{
		return this.layoutCache.GetFormatAt(index);
	}

	internal CellFormat7 GetCell(int row, int column)
	{
		if (this.layoutCache == null)
		{
			this.layoutCache = new LayoutCache(this);
		}
		return this.layoutCache.GetCellFormat(row, column);
	}

	internal void EnsureCache()
	{
		if (this.layoutCache == null)
		{
			this.layoutCache = new LayoutCache(this);
		}
	}

	private void ResetCache()
	{
		this.layoutCache = null;
	}

	/// <summary>
	/// Picks which BorderOptions flags apply to a cell in one table area. In the default case, kxq
	/// or kxu depends on row == firstRow, kxr or kxv on row == lastRow, kxs or kxw on column ==
	/// firstColumn, and kxt or kxx on column == lastColumn. Stripes apply the same choice on their
	/// other axis using id within count: with count 3, id 1 gives kxw and kxx, and id 2 gives kxw
	/// and kxt.
	/// </summary>
	internal BorderOptions GetSelectionFlags(Context3 border, int row, int column, int id, int count)
	{
		BorderOptions result = new BorderOptions();
		switch (border)
		{
		case Context3.FirstRowStripe:
		case Context3.SecondRowStripe:
			if (id == 0)
			{
				result.kxs = true;
				if (id == count - 1)
				{
					result.kxt = true;
				}
				else
				{
					result.kxx = true;
				}
			}
			else if (id > 0)
			{
				result.kxw = true;
				if (id == count - 1)
				{
					result.kxt = true;
				}
				else
				{
					result.kxx = true;
				}
			}
			if (row == this.firstRow)
			{
				result.kxq = true;
			}
			else
			{
				result.kxu = true;
			}
			if (row == this.lastRow)
			{
				result.kxr = true;
			}
			else
			{
				result.kxv = true;
			}
			break;
		case Context3.FirstColumnStripe:
		case Context3.SecondColumnStripe:
			if (id == 0)
			{
				result.kxq = true;
				if (id == count - 1)
				{
					result.kxr = true;
				}
				else
				{
					result.kxv = true;
				}
			}
			else if (id > 0)
			{
				result.kxu = true;
				if (id == count - 1)
				{
					result.kxr = true;
				}
				else
				{
					result.kxv = true;
				}
			}
			if (column == this.firstColumn)
			{
				result.kxs = true;
			}
			else
			{
				result.kxw = true;
			}
			if (column == this.lastColumn)
			{
				result.kxt = true;
			}
			else
			{
				result.kxx = true;
			}
			break;
		case Context3.HeaderRow:
		case Context3.TotalRow:
			// Header and totals rows always get kxs and kxt, and take only their row edges from
			// the position. The four corner cell areas get kxq, kxr, kxs and kxt all set.
			result.kxs = (result.kxt = true);
			if (row == this.firstRow)
			{
				result.kxq = true;
			}
			else
			{
				result.kxu = true;
			}
			if (row == this.lastRow)
			{
				result.kxr = true;
			}
			else
			{
				result.kxv = true;
			}
			break;
		case Context3.FirstColumn:
		case Context3.LastColumn:
			result.kxq = (result.kxr = true);
			if (column == this.firstColumn)
			{
				result.kxs = true;
			}
			else
			{
				result.kxw = true;
			}
			if (column == this.lastColumn)
			{
				result.kxt = true;
			}
			else
			{
				result.kxx = true;
			}
			break;
		case Context3.FirstHeaderCell:
		case Context3.LastHeaderCell:
		case Context3.FirstTotalCell:
		case Context3.LastTotalCell:
			result.kxq = (result.kxr = (result.kxs = (result.kxt = true)));
			break;
		default:
			if (row == this.firstRow)
			{
				result.kxq = true;
			}
			else
			{
				result.kxu = true;
			}
			if (row == this.lastRow)
			{
				result.kxr = true;
			}
			else
			{
				result.kxv = true;
			}
			if (column == this.firstColumn)
			{
				result.kxs = true;
			}
			else
			{
				result.kxw = true;
			}
			if (column == this.lastColumn)
			{
				result.kxt = true;
			}
			else
			{
				result.kxx = true;
			}
			break;
		}
		return result;
	}

	internal CellRange6 GetBounds()
	{
		return new CellRange6
		{
			bhlw = this.firstRow,
			bhly = this.firstColumn,
			bhlx = this.lastRow,
			bhlz = this.lastColumn
		};
	}

	/// <summary>
	/// Returns the GetIndex of the first column that has a comment, in column order, or -1 when
	/// none has one. GetStyleInfo gives null for -1.
	/// </summary>
	internal int GetFirstKey()
	{
		RowInfo info = null;
		foreach (Cell column in this.GetColumns())
		{
			info = column.GetComment();
			if (info != null)
			{
				return info.GetIndex();
			}
		}
		return -1;
	}

	public ContentRun GetStyleInfo()
	{
		int key = this.GetFirstKey();
		if (key < 0)
		{
			return null;
		}
		return this.GetWorkbook().bcya().nvf(key);
	}

	internal void NotifyColumns(Visitor styles)
	{
		foreach (Cell column in this.GetColumns())
		{
			column.UpdateReferences(styles);
		}
	}

	public string GetTag()
	{
		return this.tag;
	}

	public void SetTag(string value)
	{
		this.tag = value;
	}

	public string GetNote()
	{
		return this.note;
	}

	public void SetNote(string value)
	{
		this.note = value;
	}
}
