/*
 * Writes the row and column header labels and the data and summary values of a grid into cells
 * fetched through bquf.aifr and bquf.aigh. WriteRowSpans walks Fields downward from a start row,
 * and WriteSectionSpans walks ColumnSources rightward. Each picks a branch from a field's avfo,
 * avfm and avfn flags to write item values, data-field captions or total labels, while
 * FindChangedStyle and ApplyStyle restyle the rest of that row or column. WriteDataCells and
 * WriteSummaryCells compute each value through EvaluateTerms or a rule chain, pass it through
 * NormalizeValue and store it with SetCellValue. On the pass where IsSecondPass is false,
 * WriteSummaryCells also records numeric results in Values, so later subtotal cells can sum them
 * instead of evaluating again.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

internal sealed partial class ChartSeriesBuilder
{
	#region group method
	/// <summary>
	/// Writes one header row for each entry in Fields, starting at `row`. Levels run rightward from
	/// `column`, and bque.amlk is the right bound for every restyle loop. Each field either copies
	/// values down from the row above, restyles only (Blank), writes a total label, or writes one
	/// item value per level from avfg() to avfj()-1.
	/// </summary>
	private void WriteRowSpans(int row, int column)
	{
		// Shared by every branch and overwritten on each write; its value is never read across
		// loop iterations.
		CellEditor cell = null;
		int count = Fields.Count;

		for (int index = 0; index < count; index++)
		{
			DataRow2 field = Fields[index];
			// Fields are laid out one per row, so with row 5 the entry at index 2 writes to row 7.
			int target = row + index;

			if (field.avfg() > 0)
			{
				for (int level = 0; level < field.avfg(); level++)
				{
					// For leading levels whose row field has brug set, the value is copied from
					// the cell directly above. The target - 1 >= 0 guard keeps the first sheet row
					// from reading row -1.
					if (bque.RowFields()[level].brug && target - 1 >= 0)
					{
						CellEditor current = bquf.aifr(target, column + level, false);
						CellEditor previous = bquf.aifr(target - 1, column + level, false);
						// When the copied cell holds a DateTime, its stored format index is copied
						// as well, so the date displays the same way as its source.
						current.SetText(previous.GetValueObject());
						if (previous.GetFormatCategory() == ValueType.DateTime)
							current.SetStyleIndex(previous.GetStoredFormat());
					}
				}
			}

			// Blank entries get no label: only cells from bque.Top to bque.amlk whose style
			// changed are restyled, and `continue` skips all label logic.
			if (field.avfh() == ActionKind.Blank)
			{
				for (int col = bque.Top; col < bque.amlk; col++)
				{
					CellFormat7 style = FindChangedStyle(target, col);
					if (style != null)
					{
						cell = bquf.aifr(target, col, false);
						ApplyStyle(cell, style);
					}
				}
				continue;
			}

			// depth is the level that receives the total label. It indexes RowFields() and the
			// field's per-level keys.
			int depth = field.avfg();
			// The avfo branch repeats the three shapes of the outer else-chain, but adds
			// data-field captions chosen by avfp() and the bqup level.
			if (field.avfo())
			{
				if (field.avfm())
				{
					if (field.avfg() > 0)
					{
						for (int col = 0; col < field.avfg(); col++)
						{
							if (col + column < bque.amlk)
							{
								CellFormat7 style = FindChangedStyle(target, col + column);
								if (style != null)
								{
									cell = bquf.aifr(target, col + column, false);
									ApplyStyle(cell, style);
								}
							}
						}
					}

					// The item is looked up in the level's brux() collection, using the key this
					// field stores for that level.
					NavigationItem item = bque.RowFields()[depth].brux()[field[depth]];
					// The count returned by CountFlagged is subtracted from the column. With
					// column 0, depth 3 and a count of 1, the label goes in column 2.
					int flagged = CountFlagged(bque.RowFields(), depth);
					cell = bquf.aifr(target, column + depth - flagged, false);

					if (cell != null)
					{
						CellFormat7 format = BuildItemFormat(bque.RowFields()[depth], item);
						string label = FormatValue(item, format);
						// Above the bqup level, the label is the item text, the pooled separator
						// and the caption of the data field selected by avfp(). Otherwise the
						// label is the item text followed by avfg(bqui).
						if (field.avfg() < bqup)
						{
							int dataIndex = field.avfp();
							cell.SetText(label + StringPool.Lookup(-187746057) + bque.DataFields()[dataIndex].brvt());
						}
						else
						{
							cell.SetText(label + field.avfg(bqui));
						}
						ApplyDefaultStyle(cell);
					}

					// Cells to the right of the label, up to amlk, are restyled so the rest of the
					// row matches.
					if (column + depth + 1 < bque.amlk)
					{
						for (int col = column + depth + 1; col < bque.amlk; col++)
						{
							CellFormat7 style = FindChangedStyle(target, col);
							if (style != null)
							{
								cell = bquf.aifr(target, col, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}
				else if (field.avfn())
				{
					// With exactly one data field, the plain amqi() text is enough. With more,
					// Notes, the separator and the field's data caption are combined so each total
					// row names its data field.
					if (BranchCount == 1)
					{
						cell = bquf.aifr(target, column, false);
						cell.SetText(bque.amqi());
					}
					else
					{
						int dataIndex = field.avfp();
						cell = bquf.aifr(target, column, false);
						cell.SetText(Notes + StringPool.Lookup(-187746057) + bque.DataFields()[dataIndex].brvt());
					}
					ApplyDefaultStyle(cell);

					if (column + 1 < bque.amlk)
					{
						for (int col = column + 1; col < bque.amlk; col++)
						{
							CellFormat7 style = FindChangedStyle(target, col);
							if (style != null)
							{
								cell = bquf.aifr(target, col, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}
				else
				{
					if (field.avfg() > 0)
					{
						for (int col = 0; col < field.avfg(); col++)
						{
							if (col + column < bque.amlk)
							{
								CellFormat7 style = FindChangedStyle(target, col + column);
								if (style != null)
								{
									cell = bquf.aifr(target, col + column, false);
									ApplyStyle(cell, style);
								}
							}
						}
					}

					// Columns from avfj() + column to amlk hold no header value on this row, so
					// only their changed styles are applied.
					if (field.avfj() + column < bque.amlk)
					{
						for (int col = field.avfj() + column; col < bque.amlk; col++)
						{
							CellFormat7 style = FindChangedStyle(target, col);
							if (style != null)
							{
								cell = bquf.aifr(target, col, false);
								ApplyStyle(cell, style);
							}
						}
					}

					// One cell per level from avfg() to avfj()-1. The level equal to bqup holds a
					// data-field caption instead of an item, and is written only when avfp() is
					// below BranchCount.
					for (int level = field.avfg(); level < field.avfj(); level++)
					{
						int flagged = CountFlagged(bque.RowFields(), level);
						int position = column + level - flagged;
						if (level == bqup)
						{
							int dataIndex = field.avfp();
							if (dataIndex < BranchCount)
							{
								cell = bquf.aifr(target, position, false);
								cell.SetText(bque.DataFields()[dataIndex].brvt());
								ApplyDefaultStyle(cell);
							}
						}
						else
						{
							NavigationItem item = bque.RowFields()[level].brux()[field[level]];
							cell = bquf.aifr(target, position, false);
							if (cell != null)
							{
								object value = GetValueObject(item);
								cell.SetValue(value);
								CellFormat7 format = BuildItemFormat(bque.RowFields()[level], item);
								// The item format is applied only for DateTime values or formats
								// that carry a bmkz pattern or a nonzero bmkv. Other items keep
								// the cell's current number format.
								if (value is DateTime || !format.bmkz().Equals(string.Empty) || format.bmkv() != 0)
								{
									cell.ApplyStyle(format);
								}
								ApplyDefaultStyle(cell);
							}
						}
					}
				}
			}
			else if (field.avfm())
			{
				// Without avfo there are no data-field captions, so the subtotal label is always
				// the item text followed by avfg(bqui).
				if (field.avfg() > 0)
				{
					for (int col = 0; col < field.avfg(); col++)
					{
						if (col + column < bque.amlk)
						{
							CellFormat7 style = FindChangedStyle(target, col + column);
							if (style != null)
							{
								cell = bquf.aifr(target, col + column, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}

				NavigationItem item = bque.RowFields()[depth].brux()[field[depth]];
				int flagged = CountFlagged(bque.RowFields(), depth);
				cell = bquf.aifr(target, column + depth - flagged, false);

				if (cell != null)
				{
					CellFormat7 format = BuildItemFormat(bque.RowFields()[depth], item);
					string label = FormatValue(item, format);
					cell.SetText(label + field.avfg(bqui));
					ApplyDefaultStyle(cell);
				}

				if (column + depth + 1 < bque.amlk)
				{
					for (int col = column + depth + 1; col < bque.amlk; col++)
					{
						CellFormat7 style = FindChangedStyle(target, col);
						if (style != null)
						{
							cell = bquf.aifr(target, col, false);
							ApplyStyle(cell, style);
						}
					}
				}
			}
			else if (field.avfn())
			{
				if (field.avfg() > 0)
				{
					for (int col = 0; col < field.avfg(); col++)
					{
						if (col + column < bque.amlk)
						{
							CellFormat7 style = FindChangedStyle(target, col + column);
							if (style != null)
							{
								cell = bquf.aifr(target, col + column, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}

				cell = bquf.aifr(target, column + depth, false);

				// The grand-total label prefers bque.amla.oko when both amla and oko are non-null.
				// Otherwise it falls back to amqi().
				if (bque.amla != null && bque.amla.oko != null)
				{
					cell.SetText(bque.amla.oko);
				}
				else
				{
					cell.SetText(bque.amqi());
				}
				ApplyDefaultStyle(cell);

				if (column + depth + 1 < bque.amlk)
				{
					for (int col = column + depth + 1; col < bque.amlk; col++)
					{
						CellFormat7 style = FindChangedStyle(target, col);
						if (style != null)
						{
							cell = bquf.aifr(target, col, false);
							ApplyStyle(cell, style);
						}
					}
				}
			}
			else
			{
				if (field.avfg() > 0)
				{
					for (int col = 0; col < field.avfg(); col++)
					{
						if (col + column < bque.amlk)
						{
							CellFormat7 style = FindChangedStyle(target, col + column);
							if (style != null)
							{
								cell = bquf.aifr(target, col + column, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}

				if (field.avfj() + column < bque.amlk)
				{
					for (int col = field.avfj() + column; col < bque.amlk; col++)
					{
						CellFormat7 style = FindChangedStyle(target, col);
						if (style != null)
						{
							cell = bquf.aifr(target, col, false);
							ApplyStyle(cell, style);
						}
					}
				}

				for (int level = field.avfg(); level < field.avfj(); level++)
				{
					NavigationItem item = bque.RowFields()[level].brux()[field[level]];
					object value = GetValueObject(item);
					int flagged = CountFlagged(bque.RowFields(), level);

					cell = bquf.aifr(target, column + level - flagged, false);
					cell.SetValue(value);
					CellFormat7 format = BuildItemFormat(bque.RowFields()[level], item);
					if (value is DateTime || !format.bmkz().Equals(string.Empty) || format.bmkv() != 0)
					{
						// A DateTime whose format carries neither a pattern nor an index gets the
						// fixed index 14 before the format is applied.
						if (value is DateTime && format.bmkv() == 0 && format.bmkz().Equals(string.Empty))
						{
							format.bmkb(14);
						}
						if (cell != null)
						{
							cell.ApplyStyle(format);
						}
					}
					ApplyDefaultStyle(cell);
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh format for one item. A non-empty pattern in info.brts.bshm wins, then a
	/// nonzero index in bshl, then the field's brwh() pattern. When brwh() is empty, the worksheet
	/// lookup bcwt keyed by the owner tree's urn supplies a pattern. If that lookup returns an
	/// empty string, the urn itself is used as the format index. Patterns are parsed into the
	/// format by CellLinker.njy.
	/// </summary>
	private CellFormat7 BuildItemFormat(ColumnInfo5 info, NavigationItem item)
	{
		CellFormat7 format = new CellFormat7(Environment);
		int formatIndex = info.brts.bshl;
		string pattern = info.brts.bshm;

		if (string.IsNullOrEmpty(pattern))
		{
			if (formatIndex != 0)
			{
				format.bmkb(formatIndex);
			}
			else if (string.Empty == info.brwh())
			{
				pattern = bqui.GetWorksheets().bcwt(item.GetOwnerTree().urn);
				if (string.Empty == pattern)
				{
					format.bmkb(item.GetOwnerTree().urn);
				}
				else
				{
					CellLinker.njy(pattern, format);
				}
			}
			else
			{
				CellLinker.njy(info.brwh(), format);
			}
		}
		else
		{
			CellLinker.njy(pattern, format);
		}

		// This runs after every path, so a DateTime item left with neither a pattern nor an index
		// still receives index 14.
		if (item.GetValue() is DateTime && format.bmkv() == 0 && format.bmkz().Equals(string.Empty))
		{
			format.bmkb(14);
		}
		return format;
	}

	/// <summary>
	/// Column counterpart of WriteRowSpans. Each ColumnSources entry owns column `column + index`,
	/// its levels run down from `row`, and bque.DataLeft bounds the restyle loops at the bottom. No
	/// CountFlagged shift is applied in this direction.
	/// </summary>
	private void WriteSectionSpans(int row, int column)
	{
		// With no left branch, only a single header row is written: a pooled caption when there
		// are no data fields, otherwise one data-field caption per column. The method then
		// returns.
		if (!HasLeftBranch)
		{
			CellEditor header = null;
			if (BranchCount == 0)
			{
				header = bquf.aifr(row, column, false);
				header.SetText(StringPool.Lookup(-187720007));
				ApplyDefaultStyle(header);
				return;
			}

			for (int offset = 0; offset < BranchCount; offset++)
			{
				header = bquf.aifr(row, column + offset, false);
				header.SetText(bque.DataFields()[offset].brvt());
				ApplyDefaultStyle(header);
			}
			return;
		}

		CellEditor cell = null;
		int count = ColumnSources.Count;

		for (int index = 0; index < count; index++)
		{
			DataRow2 field = ColumnSources[index];
			int target = column + index;

			if (field.avfg() > 0)
			{
				for (int level = 0; level < field.avfg(); level++)
				{
					if (bque.ColumnFields()[level].brug && target - 1 >= 0)
					{
						// The whole cell, not just its value, is copied from the left neighbour
						// for leading levels whose column field has brug set. The target - 1 >= 0
						// guard keeps column 0 from reading column -1.
						bquf.aifr(row + level, target, false).CopyFrom(bquf.aifr(row + level, target - 1, false));
					}
				}
			}

			int depth = field.avfg();

			if (field.avfo())
			{
				if (field.avfm())
				{
					if (field.avfg() > 0)
					{
						for (int offset = 0; offset < field.avfg(); offset++)
						{
							CellFormat7 style = FindChangedStyle(row + offset, target);
							if (style != null)
							{
								cell = bquf.aifr(row + offset, target, false);
								ApplyStyle(cell, style);
							}
						}
					}

					NavigationItem item = bque.ColumnFields()[depth].brux()[field[depth]];
					cell = bquf.aifr(row + depth, target, false);
					CellFormat7 format = BuildItemFormat(bque.ColumnFields()[depth], item);
					string label = FormatValue(item, format);

					if (field.avfg() < bqup)
					{
						int dataIndex = field.avfp();
						cell.SetText(label + StringPool.Lookup(-187746057) + bque.DataFields()[dataIndex].brvt());
					}
					else
					{
						cell.SetText(label + field.avfg(bqui));
					}
					ApplyDefaultStyle(cell);

					// Rows below the label, down to DataLeft, are restyled so the column matches.
					if (row + depth + 1 < bque.DataLeft)
					{
						for (int line = row + depth + 1; line < bque.DataLeft; line++)
						{
							CellFormat7 style = FindChangedStyle(line, target);
							if (style != null)
							{
								cell = bquf.aifr(line, target, false);
								ApplyStyle(cell, style);
							}
						}
					}
				}
				else if (field.avfn())
				{
					cell = bquf.aifr(row, target, false);

					// Without an active field item the plain amqi() text is used. Otherwise the
					// label combines Notes, the separator and the caption of the data field
					// selected by avfp().
					if (bque.ActiveFieldItem() == null)
					{
						cell.SetText(bque.amqi());
					}
					else
					{
						cell.SetText(Notes + StringPool.Lookup(-187746057) + bque.DataFields()[field.avfp()].brvt());
					}
					ApplyDefaultStyle(cell);

					for (int line = row + 1; line < bque.DataLeft; line++)
					{
						CellFormat7 style = FindChangedStyle(line, target);
						if (style != null)
						{
							cell = bquf.aifr(line, target, false);
							ApplyStyle(cell, style);
						}
					}
				}
				else
				{
					if (field.avfg() > 0)
					{
						for (int offset = 0; offset < field.avfg(); offset++)
						{
							CellFormat7 style = FindChangedStyle(row + offset, target);
							if (style != null)
							{
								cell = bquf.aifr(row + offset, target, false);
								ApplyStyle(cell, style);
							}
						}
					}

					if (field.avfj() + row < bque.DataLeft)
					{
						for (int line = field.avfj() + row; line < bque.DataLeft; line++)
						{
							CellFormat7 style = FindChangedStyle(line, target);
							if (style != null)
							{
								cell = bquf.aifr(line, target, false);
								ApplyStyle(cell, style);
							}
						}
					}

					// Writes one cell per level at row + level. The bqup level takes the data
					// caption for avfp(), and every other level takes the item value and, when
					// needed, its format.
					for (int level = field.avfg(); level < field.avfj(); level++)
					{
						if (level == bqup)
						{
							int dataIndex = field.avfp();
							cell = bquf.aifr(row + level, target, false);
							cell.SetText(bque.DataFields()[dataIndex].brvt());
							ApplyDefaultStyle(cell);
						}
						else
						{
							NavigationItem item = bque.ColumnFields()[level].brux()[field[level]];
							cell = bquf.aifr(row + level, target, false);
							object value = GetValueObject(item);
							cell.SetValue(value);
							CellFormat7 format = BuildItemFormat(bque.ColumnFields()[level], item);
							if (value is DateTime || !format.bmkz().Equals(string.Empty) || format.bmkv() != 0)
							{
								cell.ApplyStyle(format);
							}
							ApplyDefaultStyle(cell);
						}
					}
				}
			}
			else if (field.avfm())
			{
				if (field.avfg() > 0)
				{
					for (int offset = 0; offset < field.avfg(); offset++)
					{
						CellFormat7 style = FindChangedStyle(row + offset, target);
						if (style != null)
						{
							cell = bquf.aifr(row + offset, target, false);
							ApplyStyle(cell, style);
						}
					}
				}

				NavigationItem item = bque.ColumnFields()[depth].brux()[field[depth]];
				cell = bquf.aifr(row + depth, target, false);
				CellFormat7 format = BuildItemFormat(bque.ColumnFields()[depth], item);
				string label = FormatValue(item, format);
				cell.SetText(label + field.avfg(bqui));
				ApplyDefaultStyle(cell);

				if (row + depth + 1 < bque.DataLeft)
				{
					for (int line = row + depth + 1; line < bque.DataLeft; line++)
					{
						CellFormat7 style = FindChangedStyle(line, target);
						if (style != null)
						{
							cell = bquf.aifr(line, target, false);
							ApplyStyle(cell, style);
						}
					}
				}
			}
			else if (field.avfn())
			{
				if (field.avfg() > 0)
				{
					for (int offset = 0; offset < field.avfg(); offset++)
					{
						CellFormat7 style = FindChangedStyle(row + offset, target);
						if (style != null)
						{
							cell = bquf.aifr(row + offset, target, false);
							ApplyStyle(cell, style);
						}
					}
				}

				cell = bquf.aifr(row + depth, target, false);
				cell.SetText(bque.amqi());
				ApplyDefaultStyle(cell);

				if (row + depth + 1 < bque.DataLeft)
				{
					for (int line = row + depth + 1; line < bque.DataLeft; line++)
					{
						CellFormat7 style = FindChangedStyle(line, target);
						if (style != null)
						{
							cell = bquf.aifr(line, target, false);
							ApplyStyle(cell, style);
						}
					}
				}
			}
			else
			{
				if (field.avfg() > 0)
				{
					for (int offset = 0; offset < field.avfg(); offset++)
					{
						CellFormat7 style = FindChangedStyle(row + offset, target);
						if (style != null)
						{
							cell = bquf.aifr(row + offset, target, false);
							ApplyStyle(cell, style);
						}
					}
				}

				if (field.avfj() + row < bque.DataLeft)
				{
					for (int line = field.avfj() + row; line < bque.DataLeft; line++)
					{
						CellFormat7 style = FindChangedStyle(line, target);
						if (style != null)
						{
							cell = bquf.aifr(line, target, false);
							ApplyStyle(cell, style);
						}
					}
				}

				for (int level = field.avfg(); level < field.avfj(); level++)
				{
					NavigationItem item = bque.ColumnFields()[level].brux()[field[level]];
					cell = bquf.aifr(row + level, target, false);
					object value = GetValueObject(item);
					cell.SetValue(value);
					CellFormat7 format = BuildItemFormat(bque.ColumnFields()[level], item);
					if (value is DateTime || !format.bmkz().Equals(string.Empty) || format.bmkv() != 0)
					{
						cell.ApplyStyle(format);
					}
					ApplyDefaultStyle(cell);
				}
			}
		}
	}

	/// <summary>
	/// Reports whether a field should be left empty. It returns true when any item on levels avfg()
	/// to avfj()-1 is checked. For a field whose avfh() is not None, it also returns true when any
	/// bqur flag (Rows layout) or bqus flag (otherwise) is set from index avfg()+avfj() onward.
	/// With avfg 1 and avfj 3, items on levels 1 and 2 are tested, then flags from index 4.
	/// </summary>
	private bool HasCheckedItem(DataRow2 field, CacheItemStore items)
	{
		for (int level = field.avfg(); level < field.avfj(); level++)
		{
			if (items[level].brux()[field[level]].IsChecked())
				return true;
		}

		if (field.avfh() != ActionKind.None)
		{
			if (items.cbml() == LayoutMode.Rows)
			{
				for (int level = field.avfg() + field.avfj(); level < bqur.Length; level++)
				{
					if (bqur[level])
						return true;
				}
			}
			else
			{
				for (int level = field.avfg() + field.avfj(); level < bqus.Length; level++)
				{
					if (bqus[level])
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Picks the data field for a cell. It returns null when there are no data fields or
	/// BranchCount is 0. Otherwise the first argument with avfo wins, then the second, and data
	/// field 0 is the default. Callers pass the row field first, so a row's data index overrides
	/// the column's.
	/// </summary>
	private ColumnInfo5 SelectDataField(DataRow2 first, DataRow2 second)
	{
		if (bque.DataFields() == null || BranchCount == 0)
			return null;

		if (first != null && first.avfo())
			return bque.DataFields()[first.avfp()];

		if (second != null && second.avfo())
			return bque.DataFields()[second.avfp()];

		return bque.DataFields()[0];
	}

	#endregion group method

	#region Arrange Data
	/// <summary>
	/// Fills one data row. It returns early for a row field that has a checked item, is Blank, or
	/// is None with avfj() below avfk() and avfg() not equal to avfk()-1. Otherwise the candidates
	/// are narrowed by the row field, and each column source's cell gets a grand total, a subtotal,
	/// a null result or an evaluated value.
	/// </summary>
	private void WriteDataCells(int row, int column, DataRow2 field, List<Candidate> candidates, EvalContext context)
	{
		if (field != null && HasCheckedItem(field, bque.RowFields()))
		{
			return;
		}

		CellEditor cell;
		CacheItemStore columnFields = bque.ColumnFields();

		if (field != null)
		{
			if (field.avfh() == ActionKind.Blank)
			{
				return;
			}

			if (field.avfh() == ActionKind.None && field.avfj() < field.avfk() && field.avfg() != field.avfk() - 1)
				return;

			candidates = FilterByCell(candidates, field, Mode == LayoutMode.Rows, bque.RowFields());
		}

		cell = null;

		// With no column sources there is a single value cell, evaluated from all remaining
		// candidates.
		if (ColumnSources == null || ColumnSources.Count == 0)
		{
			Cell2 value = EvaluateTerms(candidates, true, SelectDataField(field, null), 0, null, null, context);
			value = NormalizeValue(value);

			cell = SetCellValue(row, column, value);
			ApplyCellStyle(row, column, cell);

			return;
		}

		int count = ColumnSources.Count;

		for (int index = 0; index < count; index++)
		{
			DataRow2 source = ColumnSources[index];
			if (source.avfn())
			{
				ArrayList values = new ArrayList();
				Cell2 found = null;
				int valueCount = 0;

				// When the first column field has brvv, the grand total gathers only earlier
				// subtotal columns at level 0. Otherwise it gathers every earlier column that is
				// not a subtotal.
				if (ColumnCount > 0 && columnFields[0].brvv())
				{
					for (int previous = index - 1; previous >= 0; previous--)
					{
						// Each earlier entry is tested in turn. Any change here alters which
						// earlier columns feed the grand total.
						DataRow2 candidate = ColumnSources[previous];
						if (candidate.avfm() && candidate.avfg() == 0)
						{
							cell = bquf.aigh(row, column + previous);
							// Cells that are missing or have tor() set are skipped. When AddValue
							// returns false, the cell's own value is converted and becomes the
							// result in place of aggregation, and the backward scan stops.
							if (cell != null && !cell.tor() && !ValueKinds.AddValue(values, cell, ref valueCount))
							{
								found = ValueFactory2.QuavaLiobjectToResult(cell.Cell.akua(), context);
								break;
							}
						}
					}
				}
				else
				{
					for (int previous = index - 1; previous >= 0; previous--)
					{
						if (!ColumnSources[previous].avfm())
						{
							cell = bquf.aigh(row, column + previous);
							if (cell != null && !cell.tor() && !ValueKinds.AddValue(values, cell, ref valueCount))
							{
								found = ValueFactory2.QuavaLiobjectToResult(cell.Cell.akua(), context);
								break;
							}
						}
					}
				}

				if (found != null)
				{
					cell = SetCellValue(row, column + index, NormalizeValue(found));
				}
				else
				{
					// With no such cell, the collected values and their count are aggregated with
					// the brwu() function of the selected data field.
					cell = SetCellValue(row, column + index, AggregateFunctions.Evaluate(SelectDataField(field, source).brwu(), valueCount, values, false));
				}
				ApplyCellStyle(row, column + index, cell);
			}
			else if (source.avfm())
			{
				ArrayList values = new ArrayList();
				Cell2 found = null;
				int valueCount = 0;

				int level = source.avfg();
				bool matches = true;
				// At the last column level, or when the next level lacks brvv, the subtotal scans
				// back to the nearest earlier subtotal and gathers detail columns whose keys match
				// on levels 0 to level. Otherwise it gathers earlier subtotal columns that match.
				// For example, with level 0 and source keys [A, X], a column [A, Y] matches and
				// [B, Y] does not.
				if (level == ColumnCount - 1 || !columnFields[level + 1].brvv())
				{
					for (int previous = index - 1; previous >= 0; previous--)
					{
						DataRow2 candidate = ColumnSources[previous];
						if (candidate.avfm())
						{
							break;
						}

						matches = true;
						for (int depth = 0; depth <= level; depth++)
						{
							if (source[depth] != candidate[depth])
							{
								matches = false;
								break;
							}
						}
						if (matches)
						{
							cell = bquf.aigh(row, column + previous);
							if (cell != null && !cell.tor() && !ValueKinds.AddValue(values, cell, ref valueCount))
							{
								found = ValueFactory2.QuavaLiobjectToResult(cell.Cell.akua(), context);
								break;
							}
						}
					}
				}
				else
				{
					for (int previous = index - 1; previous >= 0; previous--)
					{
						DataRow2 candidate = ColumnSources[previous];
						if (candidate.avfm())
						{
							matches = true;
							for (int depth = 0; depth <= level; depth++)
							{
								if (source[depth] != candidate[depth])
								{
									matches = false;
									break;
								}
							}
							if (matches)
							{
								cell = bquf.aigh(row, column + previous);
								if (cell != null && !cell.tor() && !ValueKinds.AddValue(values, cell, ref valueCount))
								{
									found = ValueFactory2.QuavaLiobjectToResult(cell.Cell.akua(), context);
									break;
								}
							}
						}
					}
				}

				if (found != null)
				{
					cell = SetCellValue(row, column + index, NormalizeValue(found));
				}
				else
				{
					cell = SetCellValue(row, column + index, AggregateFunctions.Evaluate(SelectDataField(field, source).brwu(), valueCount, values, false));
				}

				ApplyCellStyle(row, column + index, cell);
			}
			else if (HasCheckedItem(source, bque.ColumnFields()))
			{
				// Columns with a checked item get CreateNullResult over the projected rows instead
				// of an evaluated value, and take the default style.
				ArrayList projected = ProjectRows(candidates, source, Mode == LayoutMode.Columns, bque.ColumnFields());
				cell = bquf.aifr(row, column + index, false);

				cell.SetValue(CreateNullResult(projected, true, field, source));
				ApplyDefaultStyle(cell);
			}
			else
			{
				List<Candidate> filtered = FilterByCell(candidates, source, Mode == LayoutMode.Columns, bque.ColumnFields());
				Cell2 value = EvaluateTerms(filtered, true, SelectDataField(field, source), 0, null, null, context);
				value = NormalizeValue(value);
				cell = SetCellValue(row, column + index, value);
				ApplyCellStyle(row, column + index, cell);
			}
		}
	}

	/// <summary>
	/// Stores a result in a cell. Strings go through SetStringValue on a cell from aifr. Boolean,
	/// Double and Error map to typed values. Any other type stays Null: then only an existing cell
	/// from aigh is updated, and the return value may be null, which is why callers test it before
	/// styling.
	/// </summary>
	private CellEditor SetCellValue(int row, int column, Cell2 value)
	{
		ValueKind11 kind = ValueKind11.Null;
		object data = value.BoxedText();

		switch (value.DataType())
		{
			case ValueKind4.Boolean:
				kind = ValueKind11.Bool;
				break;
			case ValueKind4.Double:
				kind = ValueKind11.Double;
				break;
			case ValueKind4.Error:
				kind = ValueKind11.Error;
				break;
			case ValueKind4.String:
				CellEditor textCell = bquf.aifr(row, column, false);
				textCell.SetStringValue((string)value.BoxedText());
				return textCell;
		}

		if (kind == ValueKind11.Null)
		{
			CellEditor existing = bquf.aigh(row, column);
			if (existing != null)
			{
				existing.SetTypedValue(kind, data, true);
			}
			return existing;
		}

		CellEditor cell = bquf.aifr(row, column, false);
		cell.SetTypedValue(kind, data, true);
		return cell;
	}

	/// <summary>
	/// Maps a result to its display replacement. When ampl() is on, errors become a number
	/// sentinel, Empty2 or ampo() text. When ampi() is on, nulls become Empty2, a parsed number or
	/// ampk() text. Empty strings always become Empty2. Everything else passes through.
	/// </summary>
	private Cell2 NormalizeValue(Cell2 value)
	{
		switch (value.DataType())
		{
			case ValueKind4.Error:
				{
					if (bque.ampl())
					{
						if (bque.ampo().Equals(StringPool.Lookup(-187815500)))
						{
							return NumberValue.axds;
						}
						else if (bque.ampo().Equals(string.Empty))
						{
							return ArgumentSentinels.Empty2;
						}
						else
						{
							return new SortKey(bque.ampo());
						}
					}
					break;
				}
			case ValueKind4.Null:
				{
					if (bque.ampi())
					{
						if (string.Empty.Equals(bque.ampk()))
							return ArgumentSentinels.Empty2;
						else if (NumericText.IsLocalizedNumber(bque.ampk()))
						{
							// Text that IsLocalizedNumber accepts is parsed by ColorCodec.agro and
							// stored as a NumberValue, so it is stored as a number rather than as
							// text.
							return new NumberValue(ColorCodec.agro(bque.ampk()));
						}
						else
						{
							return new SortKey(bque.ampk());
						}
					}
					break;
				}
			case ValueKind4.String:
				{
					// The cast assumes every String-typed value is a SortKey, and throws
					// InvalidCastException otherwise.
					SortKey text = (SortKey)value;
					if (text.IsEmpty())
					{
						return ArgumentSentinels.Empty2;
					}
				}
				break;
		}
		return value;
	}

	/// <summary>
	/// Fills one summary row. When candidates is null, they are rebuilt from bqul through the row
	/// field, or, for fields that cannot carry a value, the cells are only styled. Each cell's
	/// value comes from a sum of stored Values, a rule chain or EvaluateTerms. It is then
	/// normalized, passed once more through Evaluate on the second pass, stored, and given the data
	/// field's format.
	/// </summary>
	private void WriteSummaryCells(int row, int column, DataRow2 field, List<Candidate> candidates, EvalContext context)
	{
		ColumnInfo5 info = null;
		CellEditor cell = null;
		List<Candidate> filtered = null;

		if (field != null)
		{
			if (field.avfh() == ActionKind.Blank)
			{
				return;
			}

			if (candidates == null)
			{
				if (!field.avfn())
				{
					// This early exit covers a non-grand field whose avfp() is beyond the data
					// fields, or a non-subtotal whose row field lacks brxc. Only ApplyCellStyle
					// runs, with a null cell.
					if (field.avfp() >= BranchCount || !bque.RowFields()[field.avfg()].brxc() && !field.avfm())
					{
						if (ColumnSources == null || ColumnSources.Count == 0)
						{
							ApplyCellStyle(row, column, cell);
							return;
						}

						int sourceCount = ColumnSources.Count;
						for (int index = 0; index < sourceCount; index++)
						{
							ApplyCellStyle(row, column + index, cell);
						}
						return;
					}
				}
				candidates = FilterByCell(bqul, field, Mode == LayoutMode.Rows, bque.RowFields());
			}
		}

		if (ColumnSources == null || ColumnSources.Count == 0)
		{
			info = SelectDataField(field, null);

			if (info != null)
			{
				Cell2 value = ArgumentSentinels.Empty2;
				// Subtotal and grand rows are summed from the Values grid when bque.Source.afdb
				// has entries, rather than evaluated again.
				bool useTotals = field != null && (field.avfm() || field.avfn())
					&& bque.Source.afdb != null && bque.Source.afdb.Count > 0;

				if (useTotals)
				{
					// position is the column's offset into Values. A grand row sums rows 0 to
					// Fields.Count-2. A subtotal sums from just after the nearest earlier subtotal
					// up to its own row. With flags [d, d, sub, d, d, sub] and a row offset of 5,
					// start is 3, so rows 3 and 4 are added.
					int position = column - bque.amlk;
					int end = 0;
					int start = 0;
					if (field.avfn())
					{
						end = Fields.Count - 1;
						start = 0;
					}
					else
					{
						end = row - bque.DataLeft;
						for (int level = end - 1; level >= 0; level--)
						{
							if (Fields[level].avfm())
							{
								start = level + 1;
								break;
							}
						}
					}

					double total = 0d;
					for (int level = start; level < end; level++)
					{
						if (!Fields[level].avfm())
						{
							total += Values[level, position];
						}
					}
					value = ValueFactory2.CreateDoubleValue(total);
				}
				else if (HasRuleMatch(field, bque.RowFields()))
				{
					// Flagged is set only while the first rule's matched candidates are evaluated,
					// and is cleared right after.
					FilterList rules = BuildRuleChain(field, bque.RowFields());
					if (rules.Count > 0 && candidates.Count > 0)
					{
						Flagged = true;
						List<Candidate> matched = FilterCandidates(candidates, rules[0]);
						value = EvaluateWithContext(rules[0], rules, 0, info, matched, context);
						Flagged = false;
					}
				}
				else
				{
					value = EvaluateTerms(candidates, true, info, 0, null, field, context);
				}

				value = NormalizeValue(value);
				// On the second pass, a data field whose brwv() is not None transforms the value
				// again, using its offsets inside the data area.
				if (IsSecondPass && info.brwv() != ActionKind.None)
				{
					int dataRow = row - bque.DataLeft;
					int dataColumn = column - bque.amlk;
					value = Evaluate(info, value, field, null, dataRow, dataColumn);
				}

				cell = SetCellValue(row, column, value);
				// Only first-pass numeric results are recorded, so later total rows can sum them.
				// The (double) cast unboxes, so BoxedText must hold a boxed double here.
				if (Values != null && value.shd() && !IsSecondPass)
				{
					Values[row - bque.DataLeft, column - bque.amlk] = (double)value.BoxedText();
				}

				// A brwh() pattern takes precedence over a nonzero brxa() index. A cell is created
				// first when SetCellValue returned null for a null value.
				if (info.brwh() != string.Empty)
				{
					if (cell == null)
					{
						cell = bquf.aifr(row, column, false);
					}

					CellFormat7 format = new CellFormat7(Environment);
					CellLinker.njy(info.brwh(), format);
					cell.ApplyStyle(format);
				}
				else if (info.brxa() != 0)
				{
					if (cell == null)
					{
						cell = bquf.aifr(row, column, false);
					}

					CellFormat7 format = new CellFormat7(Environment);
					format.bmkb(info.brxa());
					cell.ApplyStyle(format);
				}
				ApplyCellStyle(row, column, cell);
			}

			return;
		}

		int count = ColumnSources.Count;

		for (int index = 0; index < count; index++)
		{
			DataRow2 source = ColumnSources[index];

			// Columns that have no data field are left untouched.
			info = SelectDataField(field, source);
			if (info == null)
			{
				continue;
			}

			if (candidates == null)
			{
				filtered = FilterByCell(bqul, source, Mode == LayoutMode.Columns, bque.ColumnFields());
			}
			else
			{
				filtered = FilterByCell(candidates, source, Mode == LayoutMode.Columns, bque.ColumnFields());
			}

			Cell2 value = ArgumentSentinels.Empty2;
			bool useTotals = source != null && (source.avfm() || source.avfn())
				&& bque.Source.afdb != null && bque.Source.afdb.Count > 0;

			if (useTotals)
			{
				// The column direction mirrors the row sums. position is the row offset, grand
				// columns sum columns 0 to Count-2, and subtotals sum from after the previous
				// subtotal column up to index.
				int position = row - bque.DataLeft;
				int end = 0;
				int start = 0;
				if (source.avfn())
				{
					end = ColumnSources.Count - 1;
					start = 0;
				}
				else
				{
					end = index;
					for (int level = index - 1; level >= 0; level--)
					{
						if (ColumnSources[level].avfm())
						{
							start = level + 1;
							break;
						}
					}
				}

				double total = 0d;
				for (int level = start; level < end; level++)
				{
					if (!ColumnSources[level].avfm())
					{
						total += Values[position, level];
					}
				}
				value = ValueFactory2.CreateDoubleValue(total);
			}
			else if (HasRuleMatch(source, bque.ColumnFields()))
			{
				// A rule chain on the column source is checked before one on the row field. When
				// neither applies, EvaluateTerms runs with the column index and source.
				FilterList rules = BuildRuleChain(source, bque.ColumnFields());
				if (rules.Count > 0 && filtered.Count > 0)
				{
					Flagged = true;
					List<Candidate> matched = FilterCandidates(filtered, rules[0]);
					value = EvaluateWithContext(rules[0], rules, 0, info, matched, context);
					Flagged = false;
				}
			}
			else if (HasRuleMatch(field, bque.RowFields()))
			{
				FilterList rules = BuildRuleChain(field, bque.RowFields());
				if (rules.Count > 0 && candidates.Count > 0)
				{
					Flagged = true;
					List<Candidate> matched = FilterCandidates(filtered, rules[0]);
					value = EvaluateWithContext(rules[0], rules, 0, info, matched, context);
					Flagged = false;
				}
				else
				{
					value = EvaluateTerms(filtered, true, info, index, source, field, context);
				}
			}
			else
			{
				value = EvaluateTerms(filtered, true, info, index, source, field, context);
			}

			value = NormalizeValue(value);
			if (IsSecondPass && info.brwv() != ActionKind.None)
			{
				int dataRow = row - bque.DataLeft;
				int dataColumn = column + index - bque.amlk;
				value = Evaluate(info, value, field, source, dataRow, dataColumn);
			}

			cell = SetCellValue(row, column + index, value);
			if (Values != null)
			{
				if (value.shd() && !IsSecondPass)
				{
					Values[row - bque.DataLeft, column + index - bque.amlk] = (double)value.BoxedText();
				}
			}

			if (info.brwh() != string.Empty)
			{
				if (cell == null)
				{
					cell = bquf.aifr(row, column + index, false);
				}

				CellFormat7 format = new CellFormat7(Environment);
				CellLinker.njy(info.brwh(), format);
				cell.ApplyStyle(format);
			}
			else if (info.brxa() != 0)
			{
				if (cell == null)
				{
					cell = bquf.aifr(row, column + index, false);
				}

				CellFormat7 format = new CellFormat7(Environment);
				format.bmkb(info.brxa());
				cell.ApplyStyle(format);
			}
			ApplyCellStyle(row, column + index, cell);
		}
	}
	#endregion Arrange Data
}
