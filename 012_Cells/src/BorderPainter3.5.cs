/*
 * Merges border and cell styles into blocks of a laid-out grid, and describes each grid position
 * as a registered IHeaderSource whose DrawState lists the row, column or page field values that
 * position stands for. The Apply*Styles methods choose a block from rowCount, columnCount,
 * spanOffset and the leading and trailing field counts, flag each cell's edges, and write back
 * both borderIndexes and layout.StyleIndexes. EmitRow and EmitCell build columnHeaders and
 * colBands from offsetTable on first use. They then sort a position into the page, corner, header,
 * band or data area. BindSelections turns each link's targets into merged ranges for its matcher,
 * and CommitAll runs ApplyRange over every source before overlap removal and merging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;

internal sealed partial class BorderPainter3
{
	/// <summary>
	/// Styles the rightmost block of the grid, from row 1 (row 0 when trailingCount is 0) down to
	/// the last row. With axis Columns and more than one trailing field, the block widens to
	/// spanOffset columns: columnCount 10 and spanOffset 3 give columns 7 to 9, otherwise only
	/// column 9 is styled. Nothing is done without column fields, or when the single trailing field
	/// is a data field.
	/// </summary>
	private void ApplyRowStyles(CellFormat7 format)
	{
		if (this.layout.HasColumnFields())
		{
			if (this.trailingCount == 1 && this.layout.ColumnFields()[0].IsDataField())
			{
				return;
			}
			int firstRow = 1;
			if (this.trailingCount == 0)
			{
				firstRow = 0;
			}
			int lastColumn = this.columnCount - 1;
			int firstColumn = lastColumn;
			if (this.axis == LayoutMode.Columns)
			{
				if (this.trailingCount > 1)
				{
					firstColumn = firstColumn - this.spanOffset + 1;
				}
			}
			int lastRow = this.rowCount - 1;
			for (int row = firstRow; row <= lastRow; row++)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					// Each cell gets a fresh BorderOptions, and the two flag setters record which
					// block edges the cell lies on, so MergeWithFlags can tell outer borders from
					// inner ones.
					BorderOptions options = new BorderOptions();
					this.SetHorizontalFlags(options, row, firstRow, lastRow);
					this.SetVerticalFlags(options, column, firstColumn, lastColumn);
					// The selection is built from the cell's current style index, which must
					// happen before that index is replaced below. cellFormat then goes through
					// MergeWithFlags, which also receives the previous border index, and is
					// registered with Outline.AddFormat, whose returned index becomes the new
					// style index.
					CellFormat7 cellFormat = this.CreateSelection(this.layout.StyleIndexes[row, column]);
					this.borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 28, this.borderIndexes[row, column]);
					this.layout.StyleIndexes[row, column] = this.layout.Outline.AddFormat(cellFormat);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same column block as ApplyRowStyles but only the single header row (row 1, or row 0
	/// without trailing fields). Because that row is the whole block, top and bottom are both outer
	/// edges and are forced on after the vertical flags are set.
	/// </summary>
	private void ApplyHeaderRowStyles(CellFormat7 format)
	{
		if (this.layout.HasColumnFields())
		{
			if (this.trailingCount == 1 && this.layout.ColumnFields()[0].IsDataField())
			{
				return;
			}
			int headerRow = 1;
			if (this.trailingCount == 0)
			{
				headerRow = 0;
			}
			int lastColumn = this.columnCount - 1;
			int firstColumn = lastColumn;
			if (this.axis == LayoutMode.Columns)
			{
				if (this.trailingCount > 1)
				{
					firstColumn = firstColumn - this.spanOffset + 1;
				}
			}
			for (int column = firstColumn; column <= lastColumn; column++)
			{
				BorderOptions options = new BorderOptions();
				this.SetVerticalFlags(options, column, firstColumn, lastColumn);
				options.IsTop = true;
				options.IsBottom = true;
				CellFormat7 cellFormat = this.CreateSelection(this.layout.StyleIndexes[headerRow, column]);
				this.borderIndexes[headerRow, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 28, this.borderIndexes[headerRow, column]);
				this.layout.StyleIndexes[headerRow, column] = this.layout.Outline.AddFormat(cellFormat);
			}
		}
	}

	/// <summary>
	/// Styles only column 0, for the bottom rows of the grid: the last row alone, or the last
	/// spanOffset rows when axis is Rows and trailingCount exceeds 1. It skips when there are no
	/// row fields, when the only leading field is a data field, or when there are no leading fields
	/// but spanOffset is above 1. Slot 29 is used here, where the column-field methods use 28.
	/// </summary>
	private void ApplyColumnStyles(CellFormat7 format)
	{
		if (this.layout.HasRowFields())
		{
			if (this.leadingCount == 1 && this.layout.RowFields()[0].IsDataField())
			{
				return;
			}
			if (this.leadingCount == 0 && this.spanOffset > 1)
			{
				return;
			}
			int lastRow = this.rowCount - 1;
			int firstRow = lastRow;
			if (this.axis == LayoutMode.Rows)
			{
				if (this.trailingCount > 1)
				{
					firstRow = firstRow - this.spanOffset + 1;
				}
			}
			for (int row = firstRow; row <= lastRow; row++)
			{
				BorderOptions options = new BorderOptions();
				this.SetHorizontalFlags(options, row, firstRow, lastRow);
				// A single column is both the left and the right outer edge.
				options.IsLeft = true;
				options.IsRight = true;
				CellFormat7 cellFormat = this.CreateSelection(this.layout.StyleIndexes[row, 0]);
				this.borderIndexes[row, 0] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 29, this.borderIndexes[row, 0]);
				this.layout.StyleIndexes[row, 0] = this.layout.Outline.AddFormat(cellFormat);
			}
		}
	}

	/// <summary>
	/// Uses the same bottom-row band and early exits as ApplyColumnStyles, but across every column
	/// from 0 to columnCount - 1, iterating column by column. Each cell gets both sets of edge
	/// flags, so only the block's perimeter is marked as outer.
	/// </summary>
	private void ApplyColumnBlockStyles(CellFormat7 format)
	{
		if (this.layout.HasRowFields())
		{
			if (this.leadingCount == 1 && this.layout.RowFields()[0].IsDataField())
			{
				return;
			}
			if (this.leadingCount == 0 && this.spanOffset > 1)
			{
				return;
			}
			int firstColumn = 0;
			int lastColumn = this.columnCount - 1;
			int lastRow = this.rowCount - 1;
			int firstRow = lastRow;
			if (this.axis == LayoutMode.Rows)
			{
				if (this.trailingCount > 1)
				{
					firstRow = firstRow - this.spanOffset + 1;
				}
			}
			for (int column = firstColumn; column <= lastColumn; column++)
			{
				for (int row = firstRow; row <= lastRow; row++)
				{
					BorderOptions options = new BorderOptions();
					this.SetVerticalFlags(options, column, firstColumn, lastColumn);
					this.SetHorizontalFlags(options, row, firstRow, lastRow);
					CellFormat7 cellFormat = this.CreateSelection(this.layout.StyleIndexes[row, column]);
					this.borderIndexes[row, column] = CellFormatMerger.MergeWithFlags(cellFormat, format, options, 29, this.borderIndexes[row, column]);
					this.layout.StyleIndexes[row, column] = this.layout.Outline.AddFormat(cellFormat);
				}
			}
		}
	}

	/// <summary>
	/// Returns false as soon as a row field from start up to leadingCount - 2 is compact. The last
	/// leading field is never checked, and an empty range (start at or beyond leadingCount - 1)
	/// yields true.
	/// </summary>
	private bool IsTailExpanded(int start)
	{
		for (int i = start; i < this.leadingCount - 1; i++)
		{
			if (this.layout.RowFields()[i].IsCompact())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Counts, among the first index row fields (index clamped to leadingCount - 1), those that
	/// take a column of their own. A non-data field counts unless it is both compact and outline; a
	/// data field counts unless RowsVisible and ColumnsVisible are both set. EmitCell calls this
	/// with a header's level to find the column where that header's own values start.
	/// </summary>
	private int CountVisibleBefore(int index)
	{
		int count = 0;
		if (index >= this.leadingCount)
		{
			index = this.leadingCount - 1;
		}
		for (int i = 0; i < index; i++)
		{
			ColumnInfo5 field = this.layout.RowFields()[i];
			if (!field.IsCompact() || !field.IsOutline() || field.IsDataField())
			{
				if (!field.IsDataField() || !this.layout.RowsVisible || !this.layout.ColumnsVisible)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Walks the same clamped range as CountVisibleBefore, only backwards, and counts exactly the
	/// fields that method skips. For a non-negative index the two results therefore add up to the
	/// clamped index.
	/// </summary>
	private int CountVisibleAfter(int index)
	{
		int count = 0;
		if (index >= this.leadingCount)
		{
			index = this.leadingCount - 1;
		}
		for (int i = index - 1; i >= 0; i--)
		{
			ColumnInfo5 field = this.layout.RowFields()[i];
			if ((!field.IsDataField() && field.IsCompact() && field.IsOutline()) || (field.IsDataField() && this.layout.RowsVisible && this.layout.ColumnsVisible))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Maps a position to a format and slot pair: 0, 1 and 2 take formats[0], formats[1] and
	/// formats[2] with slots 25, 26 and 27. Beyond that, odd positions repeat position 1's pair and
	/// even ones repeat position 2's, so 5 gives slot 26 and 6 gives 27. A negative position has a
	/// C# remainder of -1 or 0, never 1, so it takes the even branch. The result is boxed in an
	/// object array, format first and slot second.
	/// </summary>
	private object[] PickStyleSlot(int index, CellFormat7[] formats)
	{
		CellFormat7 format = null;
		int slot = 0;
		if (index == 0)
		{
			format = formats[0];
			slot = 25;
		}
		else if (index == 1)
		{
			format = formats[1];
			slot = 26;
		}
		else if (index == 2)
		{
			format = formats[2];
			slot = 27;
		}
		else if (index % 2 == 1)
		{
			format = formats[1];
			slot = 26;
		}
		else
		{
			format = formats[2];
			slot = 27;
		}
		return new object[]
		{
			format,
			slot
		};
	}

	/// <summary>
	/// Null or empty input returns null rather than an empty array. int.Parse throws on any element
	/// that is null, non-numeric or outside the int range, so one bad entry aborts the whole
	/// conversion.
	/// </summary>
	private int[] ParseIndices(string[] values)
	{
		if (values == null || values.Length == 0)
		{
			return null;
		}
		int length = values.Length;
		int[] array = new int[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = int.Parse(values[i]);
		}
		return array;
	}

	/// <summary>
	/// Marks where index sits in the inclusive range first..last: IsTop at first, IsBottom at last,
	/// HasAbove when a row precedes it in the range and HasBelow when one follows. With first 2 and
	/// last 4, row 3 gets only HasAbove and HasBelow; when first equals last, the row gets IsTop
	/// and IsBottom and no neighbours. All four flags are cleared first, so a reused options object
	/// keeps nothing stale.
	/// </summary>
	private void SetHorizontalFlags(BorderOptions options, int index, int first, int last)
	{
		options.IsTop = false;
		options.IsBottom = false;
		options.HasAbove = false;
		options.HasBelow = false;
		if (index == first)
		{
			options.IsTop = true;
			if (index == last)
			{
				options.IsBottom = true;
				return;
			}
			options.HasBelow = true;
			return;
		}
		else
		{
			if (index == last)
			{
				options.IsBottom = true;
				options.HasAbove = true;
				return;
			}
			options.HasBelow = true;
			options.HasAbove = true;
			return;
		}
	}

	/// <summary>
	/// Column counterpart of SetHorizontalFlags: IsLeft and IsRight mark the ends of first..last,
	/// and HasLeft and HasRight mark where a neighbouring column exists inside the range.
	/// </summary>
	private void SetVerticalFlags(BorderOptions options, int index, int first, int last)
	{
		options.IsLeft = false;
		options.IsRight = false;
		options.HasLeft = false;
		options.HasRight = false;
		if (index == first)
		{
			options.IsLeft = true;
			if (index == last)
			{
				options.IsRight = true;
				return;
			}
			options.HasRight = true;
			return;
		}
		else
		{
			if (index == last)
			{
				options.IsRight = true;
				options.HasLeft = true;
				return;
			}
			options.HasLeft = true;
			options.HasRight = true;
			return;
		}
	}

	/// <summary>
	/// Registers a new source with the layout's source collection before ApplyRange runs on it, and
	/// styles it with format through the context's style table. The source gets Full alignment and
	/// no field values.
	/// </summary>
	internal void AppendItem(CellFormat7 format)
	{
		IHeaderSource source = new IHeaderSource(this.layout.Sources);
		this.layout.Sources.Register(source);
		source.StyleIndex = this.context.GetStyles().AddStyle(format);
		DrawState state = source.GetDrawState();
		state.SetShadowed(false);
		state.SetItalic(false);
		state.SetAlignment(Alignment.Full);
		this.ApplyRange(source);
	}

	/// <summary>
	/// Describes one row of row headers, where row minus DataLeft indexes columnHeaders; rows past
	/// the end of the list produce nothing. A grand-total header is only underlined, plus a label
	/// when it has a single level. Any other header adds one value per level, pairing row field i
	/// with the header's item at i.
	/// </summary>
	internal void EmitRow(int row, CellFormat7 format)
	{
		if (this.layout.RowFields() == null || this.layout.RowFields().GetCount() == 0)
		{
			return;
		}
		// columnHeaders and colBands are built on demand: offsetTable is evaluated in a layout
		// context, its bounds are updated, the header lists are built from it, and its series are
		// released. EmitCell repeats this step, so whichever method runs first does the work.
		if (this.columnHeaders == null || this.colBands == null)
		{
			EvalContext evalContext = new EvalContext(this.offsetTable.Source, ContextKind.Layout, new CalculationOptions());
			this.offsetTable.BuildAll(evalContext);
			this.offsetTable.UpdateBounds();
			evalContext.Dispose();
			this.BuildHeaderLists();
			this.offsetTable.ReleaseSeries();
		}
		int index = row - this.layout.DataLeft;
		if (index < this.columnHeaders.Count)
		{
			IHeaderSource source = new IHeaderSource(this.layout.Sources);
			this.layout.Sources.Register(source);
			source.StyleIndex = this.context.GetStyles().AddStyle(format);
			DrawState state = source.GetDrawState();
			state.SetShadowed(false);
			state.SetItalic(false);
			DataRow2 header = this.columnHeaders[index];
			if (header.GetKind() == ActionKind.GrandTotal)
			{
				state.SetUnderlined(true);
				if (header.GetLength() == 1 && header.HasLabel())
				{
					this.AddRowLabel(state, header);
				}
			}
			else
			{
				for (int i = 0; i < header.GetLength(); i++)
				{
					CellValue4 value = new CellValue4();
					state.Commands.Add(value);
					value.SetFieldIndex((ushort)this.layout.RowFields()[i].GetFieldIndex());
					value.Values.Add(header[i]);
				}
			}
			this.ApplyRange(source);
		}
	}

	/// <summary>
	/// Sorts a (row, column) position into an area and registers a source describing it. The checks
	/// run in a fixed order and each match returns, so earlier areas win where ranges overlap. Row
	/// is tested against layout.Left and Right, column against Top and Bottom, and the header and
	/// data areas start at DataLeft and DataTop.
	/// </summary>
	internal void EmitCell(int row, int column, CellFormat7 format)
	{
		bool inRange = false;
		bool inPageArea = false;
		if (row >= this.layout.Left)
		{
			if (row <= this.layout.Right && column >= this.layout.Top && column <= this.layout.Bottom)
			{
				inRange = true;
			}
		}
		// With page fields, the page area lies above the main range: rows Left - bandCount - 1
		// through Left - 2, in columns Top and Top + 1. For Left 10 and bandCount 3 that is rows 6
		// to 8, which are accepted even though they fall outside the main range.
		if (this.bandCount > 0)
		{
			int firstPageRow = this.layout.Left - this.bandCount - 1;
			int lastPageRow = this.layout.Left - 2;
			int firstPageColumn = this.layout.Top;
			int lastPageColumn = this.layout.Top + 1;
			if (row >= firstPageRow)
			{
				if (row <= lastPageRow && column >= firstPageColumn && column <= lastPageColumn)
				{
					inPageArea = true;
					inRange = true;
				}
			}
		}
		if (!inRange)
		{
			return;
		}
		if (this.columnHeaders == null || this.colBands == null)
		{
			EvalContext evalContext = new EvalContext(this.offsetTable.Source, ContextKind.Layout, new CalculationOptions());
			this.offsetTable.BuildAll(evalContext);
			this.offsetTable.UpdateBounds();
			evalContext.Dispose();
			this.BuildHeaderLists();
			this.offsetTable.ReleaseSeries();
		}
		if (inPageArea)
		{
			// The first page column carries the page field's header. Kind is the page field's
			// position, so rows 6, 7 and 8 in the example above give 0, 1 and 2, and Opacity takes
			// that field's index.
			if (column == this.layout.Top)
			{
				IHeaderSource pageSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(pageSource);
				pageSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState pageState = pageSource.GetDrawState();
				pageState.Kind = (byte)(row - (this.layout.Left - 1 - this.bandCount));
				pageState.SetKind(LayoutMode.Page);
				pageState.SetShadowed(false);
				pageState.SetItalic(true);
				pageState.Opacity = (byte)this.layout.PageFields()[(int)pageState.Kind].GetFieldIndex();
				pageState.SetAlignment(Alignment.Header);
				this.ApplyRange(pageSource);
				return;
			}
			// The second page column holds the value cell for the same page field, found with the
			// same row offset, flagged 1 and given no item values.
			IHeaderSource pageValueSource = new IHeaderSource(this.layout.Sources);
			this.layout.Sources.Register(pageValueSource);
			pageValueSource.StyleIndex = this.context.GetStyles().AddStyle(format);
			DrawState pageValueState = pageValueSource.GetDrawState();
			pageValueState.SetShadowed(false);
			pageValueState.SetItalic(true);
			CellValue4 pageValue = new CellValue4();
			pageValueState.Commands.Add(pageValue);
			pageValue.SetFlags((ushort)1);
			pageValue.SetFieldIndex((ushort)this.layout.PageFields()[row - (this.layout.Left - 1 - this.bandCount)].GetFieldIndex());
			this.ApplyRange(pageValueSource);
			return;
		}
		if (this.trailingCount > 0)
		{
			// The corner spans the rows from Left to two rows above DataLeft (one row above when
			// there are no leading fields) and the columns left of DataTop.
			int lastHeaderRow = this.layout.DataLeft - 2;
			if (this.leadingCount == 0)
			{
				lastHeaderRow = this.layout.DataLeft - 1;
			}
			if (row >= this.layout.Left && row <= lastHeaderRow)
			{
				if (column >= this.layout.Top && column <= this.layout.DataTop - 1)
				{
					IHeaderSource cornerSource = new IHeaderSource(this.layout.Sources);
					this.layout.Sources.Register(cornerSource);
					cornerSource.StyleIndex = this.context.GetStyles().AddStyle(format);
					DrawState cornerState = cornerSource.GetDrawState();
					cornerState.SetShadowed(false);
					cornerState.SetItalic(true);
					cornerState.SetAlignment(Alignment.Corner);
					cornerState.SetFrozen(true);
					// Corner cells store their offset inside the corner: with Left 10 and Top 0,
					// position (11, 2) gives Weight and Spacing 1 and Offset and Thickness 2.
					cornerState.Weight = cornerState.Spacing = (byte)(row - this.layout.Left);
					cornerState.Offset = cornerState.Thickness = (byte)(column - this.layout.Top);
					this.ApplyRange(cornerSource);
					return;
				}
			}
			// On the first row, the first trailingCount data columns show the column field
			// headers, with Kind counted from DataTop into ColumnFields.
			if (row == this.layout.Left && column >= this.layout.DataTop && column <= this.layout.DataTop + this.trailingCount - 1)
			{
				IHeaderSource fieldSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(fieldSource);
				fieldSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState fieldState = fieldSource.GetDrawState();
				fieldState.SetShadowed(false);
				fieldState.SetItalic(true);
				fieldState.SetAlignment(Alignment.Header);
				fieldState.Kind = (byte)(column - this.layout.DataTop);
				fieldState.SetKind(LayoutMode.Columns);
				fieldState.Opacity = (byte)this.layout.ColumnFields()[(int)fieldState.Kind].GetFieldIndex();
				this.ApplyRange(fieldSource);
				return;
			}
			// The remaining first-row columns up to Bottom are blank corner-style cells, with
			// Offset counted from the column after the last field header.
			if (row == this.layout.Left && column >= this.layout.DataTop + this.trailingCount && column <= this.layout.Bottom)
			{
				IHeaderSource blankSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(blankSource);
				blankSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState blankState = blankSource.GetDrawState();
				blankState.SetShadowed(false);
				blankState.SetItalic(true);
				blankState.SetAlignment(Alignment.Corner);
				blankState.SetFrozen(true);
				blankState.Weight = blankState.Spacing = 0;
				blankState.Offset = blankState.Thickness = (byte)(column - this.layout.DataTop - this.trailingCount);
				this.ApplyRange(blankSource);
				return;
			}
			else if (row > this.layout.Left && row < this.layout.DataLeft && column >= this.layout.DataTop)
			{
				int bandIndex = column - this.layout.DataTop;
				// A column beyond colBands falls through the later checks, none of which matches a
				// row above DataLeft, so no source is created.
				if (bandIndex < this.colBands.Count)
				{
					IHeaderSource bandSource = new IHeaderSource(this.layout.Sources);
					this.layout.Sources.Register(bandSource);
					bandSource.StyleIndex = this.context.GetStyles().AddStyle(format);
					DrawState bandState = bandSource.GetDrawState();
					bandState.SetShadowed(false);
					bandState.SetItalic(true);
					bandState.SetHidden(false);
					DataRow2 band = this.colBands[bandIndex];
					if (band.GetKind() == ActionKind.GrandTotal)
					{
						bandState.SetStrikethrough(true);
						bandState.SetFrozen(true);
						bandState.Offset = bandState.Thickness = byte.MaxValue;
						// A grand-total band is frozen with Offset 255 and a Weight equal to the
						// row depth minus the band's level.
						bandState.Weight = bandState.Spacing = (byte)(row - this.layout.Left - 1 - band.GetLevel());
						this.ApplyRange(bandSource);
						return;
					}
					else if (row - this.layout.Left - 1 >= band.GetLevel())
					{
						bool hasSubtotal = false;
						int lastLevel = Math.Min(row - this.layout.Left - 1, band.GetLength() - 1);
						for (int level = 0; level <= lastLevel; level++)
						{
							CellValue4 value = new CellValue4();
							bandState.Commands.Add(value);
							value.SetFieldIndex((ushort)this.layout.ColumnFields()[level].GetFieldIndex());
							value.SetPosition((byte)level);
							value.SetAxis(LayoutMode.Columns);
							value.SetExpanded(true);
							if (level == band.GetLength() - 1)
							{
								if (band.GetKind() != ActionKind.None && band.GetKind() != ActionKind.Automatic && band.GetKind() != ActionKind.GrandTotal)
								{
									hasSubtotal = true;
									value.SetFlags(this.GetFlagBits(band.GetKind()));
								}
								else
								{
									value.SetFlags((ushort)1);
								}
							}
							else
							{
								value.SetFlags((ushort)1);
							}
							value.Values.Add(band[level]);
						}
						if (hasSubtotal)
						{
							bandState.SetFrozen(true);
							bandState.Offset = bandState.Thickness = byte.MaxValue;
							bandState.Weight = bandState.Spacing = (byte)(row - this.layout.Left - 1 - band.GetLevel());
						}
					}
					else
					{
						// Here the row is shallower than the band's own level, so the values come
						// from the nearest earlier band whose level is at most this depth. Offset
						// records how many bands back that band lies, for example 2 when bandIndex
						// 5 resolves to band 3.
						int level = row - this.layout.Left - 1;
						int spanIndex = this.FindPreviousSpan(bandIndex, level, LayoutMode.Columns);
						band = this.colBands[spanIndex];
						for (int position = 0; position <= level; position++)
						{
							CellValue4 value = new CellValue4();
							bandState.Commands.Add(value);
							value.SetFieldIndex((ushort)this.layout.ColumnFields()[position].GetFieldIndex());
							value.SetPosition((byte)position);
							value.SetAxis(LayoutMode.Columns);
							value.SetExpanded(true);
							value.SetFlags((ushort)1);
							value.Values.Add(band[position]);
						}
						bandState.SetFrozen(true);
						bandState.Offset = bandState.Thickness = (byte)(bandIndex - spanIndex);
						bandState.Weight = bandState.Spacing = byte.MaxValue;
					}
					this.ApplyRange(bandSource);
					return;
				}
			}
		}
		// With only leading fields and axis not Rows, the row just above DataLeft labels the data
		// columns, with Kind counted from DataTop.
		if (this.trailingCount == 0 && this.leadingCount > 0 && this.axis != LayoutMode.Rows)
		{
			if (row == this.layout.DataLeft - 1 && column >= this.layout.DataTop)
			{
				IHeaderSource dataSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(dataSource);
				dataSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState dataState = dataSource.GetDrawState();
				dataState.SetShadowed(false);
				dataState.SetKind(LayoutMode.Data);
				dataState.Kind = (byte)(column - this.layout.DataTop);
				this.ApplyRange(dataSource);
				return;
			}
		}
		if (this.leadingCount > 0)
		{
			// The row above DataLeft, left of DataTop, holds the row field headers; Kind is the
			// column offset from Top and selects the row field.
			if (row == this.layout.DataLeft - 1 && column < this.layout.DataTop)
			{
				IHeaderSource rowFieldSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(rowFieldSource);
				rowFieldSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState rowFieldState = rowFieldSource.GetDrawState();
				rowFieldState.SetShadowed(false);
				rowFieldState.SetItalic(true);
				rowFieldState.SetAlignment(Alignment.Header);
				rowFieldState.Kind = (byte)(column - this.layout.Top);
				rowFieldState.SetKind(LayoutMode.Rows);
				rowFieldState.Opacity = (byte)this.layout.RowFields()[(int)rowFieldState.Kind].GetFieldIndex();
				this.ApplyRange(rowFieldSource);
				return;
			}
			// Handles row headers left of the data area; rows past the end of columnHeaders return
			// without a source. visibleBefore is the number of columns taken by the fields above
			// this header's level. A column offset from Top smaller than visibleBefore belongs to
			// an outer item.
			if (row >= this.layout.DataLeft && column < this.layout.DataTop)
			{
				int headerIndex = row - this.layout.DataLeft;
				if (headerIndex < this.columnHeaders.Count)
				{
					IHeaderSource headerSource = new IHeaderSource(this.layout.Sources);
					this.layout.Sources.Register(headerSource);
					headerSource.StyleIndex = this.context.GetStyles().AddStyle(format);
					DrawState headerState = headerSource.GetDrawState();
					headerState.SetShadowed(false);
					headerState.SetItalic(true);
					DataRow2 header = this.columnHeaders[headerIndex];
					int visibleBefore = this.CountVisibleBefore(header.GetLevel());
					// A grand-total row header is underlined and frozen, with Offset set to the
					// column's distance past visibleBefore and Weight set to 255.
					if (header.GetKind() == ActionKind.GrandTotal)
					{
						headerState.SetUnderlined(true);
						headerState.SetFrozen(true);
						headerState.Offset = headerState.Thickness = (byte)(column - this.layout.Top - visibleBefore);
						headerState.Weight = headerState.Spacing = byte.MaxValue;
						if (header.GetLength() == 1 && header.HasLabel())
						{
							this.AddRowLabel(headerState, header);
						}
						this.ApplyRange(headerSource);
						return;
					}
					else if (column - this.layout.Top >= visibleBefore)
					{
						int lastLevel = Math.Min(header.GetLength() - 1, column - this.layout.Top);
						bool hasSubtotal = false;
						if (lastLevel < header.GetLength() - 1 && header.HasLabel() && this.layout.RowFields()[lastLevel].IsCompact() && this.layout.RowFields()[lastLevel].IsOutline())
						{
							this.AddRowLabel(headerState, header);
						}
						for (int level = 0; level <= lastLevel; level++)
						{
							CellValue4 value = new CellValue4();
							headerState.Commands.Add(value);
							value.SetFieldIndex((ushort)this.layout.RowFields()[level].GetFieldIndex());
							value.SetPosition((byte)level);
							value.SetAxis(LayoutMode.Rows);
							value.SetExpanded(true);
							if (level == header.GetLength() - 1)
							{
								if (header.GetKind() != ActionKind.None && header.GetKind() != ActionKind.Automatic && header.GetKind() != ActionKind.GrandTotal)
								{
									hasSubtotal = true;
									value.SetFlags(this.GetFlagBits(header.GetKind()));
								}
								else
								{
									value.SetFlags((ushort)1);
								}
							}
							else
							{
								value.SetFlags((ushort)1);
							}
							value.Values.Add(header[level]);
						}
						// The frozen settings depend on the field layout. A subtotal, or a compact
						// non-outline field below the last leading one, stores the column distance
						// in Offset with Weight 255. A non-compact non-outline field swaps the
						// two, and all other cases stay unfrozen.
						if (hasSubtotal)
						{
							headerState.SetFrozen(true);
							headerState.Offset = headerState.Thickness = (byte)(column - this.layout.Top - visibleBefore);
							headerState.Weight = headerState.Spacing = byte.MaxValue;
						}
						else if (lastLevel < this.leadingCount - 1)
						{
							if (this.layout.RowFields()[lastLevel].IsCompact())
							{
								if (!this.layout.RowFields()[lastLevel].IsOutline())
								{
									headerState.SetFrozen(true);
									headerState.Offset = headerState.Thickness = (byte)(column - this.layout.Top - visibleBefore);
									headerState.Weight = headerState.Spacing = byte.MaxValue;
								}
							}
							else if (!this.layout.RowFields()[lastLevel].IsOutline())
							{
								headerState.SetFrozen(true);
								headerState.Offset = headerState.Thickness = byte.MaxValue;
								headerState.Weight = headerState.Spacing = (byte)(column - this.layout.Top - visibleBefore);
							}
						}
					}
					else
					{
						// The column belongs to an outer field. FindStopIndex turns the column
						// offset into a field level, and FindPreviousSpan finds the nearest
						// earlier header at or above that level. That header's values fill the
						// cell, and Weight stores how many headers back it lies.
						int level = column - this.layout.Top;
						int stopIndex = this.FindStopIndex(level);
						int spanIndex = this.FindPreviousSpan(headerIndex, stopIndex, LayoutMode.Rows);
						header = this.columnHeaders[spanIndex];
						for (int position = 0; position < header.GetLength() && position <= stopIndex; position++)
						{
							CellValue4 value = new CellValue4();
							headerState.Commands.Add(value);
							value.SetFieldIndex((ushort)this.layout.RowFields()[position].GetFieldIndex());
							value.SetPosition((byte)position);
							value.SetAxis(LayoutMode.Rows);
							value.SetExpanded(true);
							value.SetFlags((ushort)1);
							value.Values.Add(header[position]);
						}
						headerState.SetFrozen(true);
						headerState.Offset = headerState.Thickness = byte.MaxValue;
						headerState.Weight = headerState.Spacing = (byte)(headerIndex - spanIndex);
					}
					this.ApplyRange(headerSource);
				}
				return;
			}
		}
		// With only trailing fields and axis not Columns, the cell just left of the data area's
		// first row is the values header.
		if (this.leadingCount == 0 && this.trailingCount > 0 && this.axis != LayoutMode.Columns)
		{
			if (row == this.layout.DataLeft && column == this.layout.DataTop - 1)
			{
				IHeaderSource valuesSource = new IHeaderSource(this.layout.Sources);
				this.layout.Sources.Register(valuesSource);
				valuesSource.StyleIndex = this.context.GetStyles().AddStyle(format);
				DrawState valuesState = valuesSource.GetDrawState();
				valuesState.SetShadowed(false);
				valuesState.SetItalic(true);
				valuesState.SetKind(LayoutMode.Data);
				valuesState.Kind = 0;
				this.ApplyRange(valuesSource);
				return;
			}
		}
		// A data cell combines the row header for its row with the column band for its column,
		// each item translated through MapIndex. The row part is skipped without leading fields,
		// and the column part without trailing fields.
		if ((this.leadingCount > 0 || this.trailingCount > 0) && row >= this.layout.DataLeft && column >= this.layout.DataTop)
		{
			int headerPosition = row - this.layout.DataLeft;
			int bandPosition = column - this.layout.DataTop;
			IHeaderSource cellSource = new IHeaderSource(this.layout.Sources);
			this.layout.Sources.Register(cellSource);
			cellSource.StyleIndex = this.context.GetStyles().AddStyle(format);
			DrawState cellState = cellSource.GetDrawState();
			cellState.SetShadowed(true);
			cellState.SetItalic(false);
			if (headerPosition < this.columnHeaders.Count && this.leadingCount > 0)
			{
				DataRow2 rowHeader = this.columnHeaders[headerPosition];
				if (rowHeader.GetKind() == ActionKind.GrandTotal)
				{
					cellState.SetUnderlined(true);
					if (rowHeader.GetLength() == 1 && rowHeader.HasLabel())
					{
						this.AddRowLabel(cellState, rowHeader);
					}
				}
				else
				{
					for (int i = 0; i < rowHeader.GetLength(); i++)
					{
						CellValue4 value = new CellValue4();
						cellState.Commands.Add(value);
						value.SetFieldIndex((ushort)this.layout.RowFields()[i].GetFieldIndex());
						value.SetPosition((byte)i);
						value.SetAxis(LayoutMode.Rows);
						if (i == rowHeader.GetLength() - 1)
						{
							if (rowHeader.GetKind() != ActionKind.None && rowHeader.GetKind() != ActionKind.Automatic && rowHeader.GetKind() != ActionKind.GrandTotal)
							{
								value.SetFlags(this.GetFlagBits(rowHeader.GetKind()));
							}
							else
							{
								// When the row header's last level is not a subtotal kind, the
								// state is marked dirty as well as flagged 1.
								cellState.IsDirty = true;
								value.SetFlags((ushort)1);
							}
						}
						else
						{
							value.SetFlags((ushort)1);
						}
						value.Values.Add(this.MapIndex(rowHeader[i], LayoutMode.Rows, this.layout.RowFields()[i].GetMapIndex()));
					}
				}
			}
			if (bandPosition < this.colBands.Count && this.trailingCount > 0)
			{
				DataRow2 columnBand = this.colBands[bandPosition];
				if (columnBand.GetKind() == ActionKind.GrandTotal)
				{
					cellState.SetStrikethrough(true);
				}
				else
				{
					for (int i = 0; i < columnBand.GetLength(); i++)
					{
						CellValue4 value = new CellValue4();
						cellState.Commands.Add(value);
						value.SetFieldIndex((ushort)this.layout.ColumnFields()[i].GetFieldIndex());
						value.SetPosition((byte)i);
						value.SetAxis(LayoutMode.Columns);
						if (i == columnBand.GetLength() - 1)
						{
							if (columnBand.GetKind() != ActionKind.None && columnBand.GetKind() != ActionKind.Automatic && columnBand.GetKind() != ActionKind.GrandTotal)
							{
								value.SetFlags(this.GetFlagBits(columnBand.GetKind()));
							}
							else
							{
								value.SetFlags((ushort)1);
							}
						}
						else
						{
							value.SetFlags((ushort)1);
						}
						value.Values.Add(this.MapIndex(columnBand[i], LayoutMode.Columns, this.layout.ColumnFields()[i].GetMapIndex()));
					}
				}
			}
			this.ApplyRange(cellSource);
		}
	}

	/// <summary>
	/// Adds the header's label as a Rows-axis, expanded value under the field of
	/// layout.ActiveFieldItem().
	/// </summary>
	private void AddRowLabel(DrawState state, DataRow2 header)
	{
		CellValue4 value = new CellValue4();
		state.Commands.Add(value);
		value.SetFieldIndex((ushort)this.layout.ActiveFieldItem().GetFieldIndex());
		value.SetAxis(LayoutMode.Rows);
		value.SetExpanded(true);
		value.Values.Add(header.GetLabel());
	}

	/// <summary>
	/// Translates an item index through the offsetTable map chosen by mode and mapIndex:
	/// BackwardMap for Rows, ForwardMap for Columns. Without a map the index is returned unchanged.
	/// Otherwise the result is the position that holds index, so map {2, 0, 1} turns 0 into 1 and 2
	/// into 0. An index not less than the map length, or absent from the map, gives -1.
	/// </summary>
	private int MapIndex(int index, LayoutMode mode, int mapIndex)
	{
		int[] map = null;
		if (mode == LayoutMode.Rows)
		{
			if (this.offsetTable.BackwardMap != null)
			{
				map = this.offsetTable.BackwardMap[mapIndex];
			}
		}
		else
		{
			if (mode == LayoutMode.Columns && this.offsetTable.ForwardMap != null)
			{
				map = this.offsetTable.ForwardMap[mapIndex];
			}
		}
		if (map == null)
		{
			return index;
		}
		if (index < map.Length)
		{
			for (int i = 0; i < map.Length; i++)
			{
				if (map[i] == index)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Scans columnHeaders (for Rows) or colBands (otherwise) backwards from index - 1 and returns
	/// the first entry whose level is at most level. It returns 0 when none is found or when index
	/// is 0.
	/// </summary>
	private int FindPreviousSpan(int index, int level, LayoutMode mode)
	{
		List<DataRow2> list;
		if (mode == LayoutMode.Rows)
		{
			list = this.columnHeaders;
		}
		else
		{
			list = this.colBands;
		}
		for (int i = index - 1; i >= 0; i--)
		{
			if (list[i].GetLevel() <= level)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the first row field, below the last leading one, at which the count of fields that
	/// are not both compact and outline exceeds count. For a compact-outline field followed by two
	/// that are not, with count 1: index 0 is skipped, index 1 makes the count 1 and index 2 makes
	/// it 2, so 2 is returned. If the count is never exceeded, the last leading field is returned.
	/// </summary>
	private int FindStopIndex(int count)
	{
		int visible = 0;
		for (int i = 0; i < this.leadingCount - 1; i++)
		{
			if (!this.layout.RowFields()[i].IsCompact() || !this.layout.RowFields()[i].IsOutline())
			{
				visible++;
				if (visible > count)
				{
					return i;
				}
			}
		}
		return this.leadingCount - 1;
	}

	/// <summary>
	/// Gives each of the twelve listed kinds its own power of two from 2 to 4096. Any other kind,
	/// including None, Automatic and GrandTotal, returns 1, the same flag EmitCell uses for plain
	/// items.
	/// </summary>
	private ushort GetFlagBits(ActionKind kind)
	{
		ushort result = 1;
		switch (kind)
		{
			case ActionKind.Max:
				result = 16;
				break;
			case ActionKind.Average:
				result = 8;
				break;
			case ActionKind.StdDev:
				result = 256;
				break;
			case ActionKind.Sum:
				result = 2;
				break;
			case ActionKind.Min:
				result = 32;
				break;
			case ActionKind.Product:
				result = 64;
				break;
			case ActionKind.CountNumbers:
				result = 128;
				break;
			case ActionKind.Var:
				result = 1024;
				break;
			case ActionKind.StdDevP:
				result = 512;
				break;
			case ActionKind.Count:
				result = 4;
				break;
			case ActionKind.Custom:
				result = 4096;
				break;
			case ActionKind.VarP:
				result = 2048;
				break;
		}
		return result;
	}

	/// <summary>
	/// The settings cache is cleared before the early returns, so it is emptied even when there are
	/// no range groups or links. For each link, every target DrawState is resolved to positions and
	/// merged into rectangles. The CellRange6 entries go into a new matcher, which is stored on the
	/// link even when empty.
	/// </summary>
	internal void BindSelections()
	{
		this.context.GetSettings().Cache.Clear();
		CellRowCollection groups = this.parseContext.GetRangeGroups();
		int groupCount = groups.Count;
		int linkCount = this.layout.GetLinks().Count;
		if (groupCount == 0)
		{
			return;
		}
		if (linkCount == 0)
		{
			return;
		}
		for (int i = 0; i < linkCount; i++)
		{
			Hierarchy link = this.layout.GetLinks()[i];
			ArrayList targets = link.Targets;
			SequenceMatcher matcher = new SequenceMatcher(4);
			for (int t = 0; t < targets.Count; t++)
			{
				DrawState state = (DrawState)targets[t];
				ArrayList list = this.ResolveTargets(state);
				list = this.MergeAdjacentRanges(list);
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j] is CellRange6)
					{
						matcher.Add((CellRange6)list[j]);
					}
				}
			}
			link.Matcher = matcher;
			// A non-empty matcher is handed to the first inverted group whose first entry carries
			// the link's Id; later matching groups are not updated.
			if (matcher.GetCount() > 0)
			{
				for (int g = 0; g < groupCount; g++)
				{
					RangeGroup group = groups[g];
					if (group.isInverted)
					{
						if (group.EntryCount() > 0)
						{
							if (group[0].Id == link.Id)
							{
								group.spans = matcher;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Merges int[] {row, column} positions, in order, into CellRange6 rectangles, ignoring
	/// anything outside the data area. Each position is looked up through cells.GetCell and
	/// compared by the cell's own row and column. A block grows while cells continue directly
	/// downward, or rightward along its start row, and is flushed when a cell breaks the pattern.
	/// For (5,3), (6,3), (7,3), the first adds a one-cell range, the next two grow rowSpan to 3,
	/// and the final flush replaces it with rows 5 to 7 in column 3.
	/// </summary>
	internal ArrayList MergeAdjacentRanges(ArrayList positions)
	{
		ArrayList ranges = new ArrayList();
		int startRow = -1;
		int startColumn = -1;
		int rowSpan = 1;
		int columnSpan = 1;
		int row = -1;
		int column = -1;
		for (int i = 0; i < positions.Count; i++)
		{
			row = ((int[])positions[i])[0];
			column = ((int[])positions[i])[1];
			if (row >= this.layout.DataLeft)
			{
				if (column >= this.layout.DataTop)
				{
					CellEditor cell = this.cells.GetCell(row, column, false);
					// The block start is taken from the first position that falls inside the data
					// area.
					if (-1 == startRow)
					{
						startRow = cell.GetRow();
					}
					if (-1 == startColumn)
					{
						startColumn = cell.GetColumn();
					}
					if (cell.GetRow() != startRow || cell.GetColumn() != startColumn)
					{
						if (cell.GetRow() == startRow + rowSpan && cell.GetColumn() == startColumn)
						{
							rowSpan++;
							if (i == positions.Count - 1)
							{
								FlushRange(ranges, ref startRow, ref startColumn, ref rowSpan, ref columnSpan, row, column);
							}
						}
						else if (cell.GetRow() == startRow && cell.GetColumn() == startColumn + columnSpan)
						{
							columnSpan++;
							if (i == positions.Count - 1)
							{
								FlushRange(ranges, ref startRow, ref startColumn, ref rowSpan, ref columnSpan, row, column);
							}
						}
						else if (cell.GetRow() == startRow + rowSpan - 1 && cell.GetColumn() < startColumn + columnSpan)
						{
							if (i == positions.Count - 1)
							{
								FlushRange(ranges, ref startRow, ref startColumn, ref rowSpan, ref columnSpan, row, column);
							}
						}
						else
						{
							FlushRange(ranges, ref startRow, ref startColumn, ref rowSpan, ref columnSpan, row, column);
						}
					}
					else
					{
						// Reached when the cell matches the start corner, as the first cell does;
						// FindRange later replaces this one-cell range once the block has grown.
						CellRange6 value = CellRange6.Create(row, column, row, column);
						ranges.Add(value);
					}
					// After the last position, a cell that no stored range covers, such as one
					// that started a fresh block, gets its own range with the current spans.
					if (i == positions.Count - 1)
					{
						if (!((CellRange6)ranges[ranges.Count - 1]).Contains(row, column))
						{
							ranges.Add(CellRange6.Create(row, column, row + rowSpan - 1, column + columnSpan - 1));
						}
					}
				}
			}
		}
		return ranges;
	}

	/// <summary>
	/// Writes the block start..start + span - 1. When the newest range starts at the same corner,
	/// it replaces that range instead of adding a duplicate. The next block then starts at the raw
	/// position passed in, with both spans reset to 1. ranges must already hold at least one entry.
	/// </summary>
	private static void FlushRange(ArrayList ranges, ref int startRow, ref int startColumn, ref int rowSpan, ref int columnSpan, int nextRow, int nextColumn)
	{
		CellRange6 value = CellRange6.Create(startRow, startColumn, startRow + rowSpan - 1, startColumn + columnSpan - 1);
		object last = ranges[ranges.Count - 1];
		if (last is CellRange6)
		{
			if (((CellRange6)last).FirstRow == startRow && ((CellRange6)last).FirstColumn == startColumn)
			{
				ranges.RemoveAt(ranges.Count - 1);
			}
		}
		ranges.Add(value);
		startRow = nextRow;
		startColumn = nextColumn;
		rowSpan = 1;
		columnSpan = 1;
	}

	/// <summary>
	/// Does nothing while isSuspended is set. Otherwise ApplyRange runs on every registered source
	/// in order, re-reading Count on each pass, so sources appended meanwhile are also visited.
	/// Only after that, and only if merging is enabled, are overlaps removed and MergeCells run.
	/// </summary>
	internal void CommitAll()
	{
		if (this.isSuspended)
		{
			return;
		}
		int i = 0;
		while (i < this.layout.Sources.Count)
		{
			IHeaderSource source = this.layout.Sources[i];
			this.ApplyRange(source);
			i++;
		}
		if (this.layout.IsMergeEnabled())
		{
			if (this.HasOverlap())
			{
				this.RemoveOverlaps();
			}
			this.MergeCells();
		}
	}
}
