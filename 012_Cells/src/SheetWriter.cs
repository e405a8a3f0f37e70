/*
 * Writes a tree of JSON-like nodes into worksheet cells from a given row and column. WriteNode,
 * WriteTable and WriteGroup form one recursive walk; MeasureNode, MeasureTable and MeasureGroup
 * form another, which also writes cells, adds key titles and merges them. Each walk method returns
 * the {lastRow, lastColumn} it reached, which callers use to place the next sibling.
 */
using System;



internal sealed class SheetWriter
{
	internal SheetWriter(Worksheet2 sheet, int startRow, int startColumn, RenderOptions2 options)
	{
		this.sheet = sheet;
		this.startRow = startRow;
		this.startColumn = startColumn;
		this.options = options;
	}

	private int[] WriteNode(ContextBase node, int row, int column)
	{
		int[] array = new int[]
		{
			row,
			column
		};
		// Scalars return their own cell as extent. The node's own format wins, with the options'
		// prefix for numbers and suffix for dates as fallback.
		switch (node.CreateFrame())
		{
		case NodeKind.Null:
		case NodeKind.Boolean:
			this.sheet[row, column].SetValue(node.GetPayload());
			break;
		case NodeKind.Number:
		{
			DisplayCell cell = (DisplayCell)node;
			this.WriteCell(cell.Value, string.IsNullOrEmpty(cell.Format) ? this.options.GetPrefix() : cell.Format, row, column);
			break;
		}
		case NodeKind.String:
			this.WriteString(node, row, column);
			break;
		case NodeKind.DateTime:
		{
			NamedValue value = (NamedValue)node;
			this.WriteCell(value.Value, string.IsNullOrEmpty(value.Format) ? this.options.GetSuffix() : value.Format, row, column);
			break;
		}
		case NodeKind.Object:
			return this.WriteTable((EntryCollection14)node, row, column);
		case NodeKind.Array:
			return this.WriteGroup((JsonArray)node, row, column);
		}
		return array;
	}

	internal static bool HasNestedItems(JsonArray array)
	{
		foreach (ContextBase item in array.Items)
		{
			NodeKind kind = item.CreateFrame();
			if (kind == NodeKind.Array || kind == NodeKind.Object)
			{
				return true;
			}
		}
		return false;
	}

	internal int[] WriteTable(EntryCollection14 table, int row, int column)
	{
		int[] array = new int[]
		{
			row,
			column
		};
		// Entries stack down, each starting one row below its predecessor's last row; with
		// options.Enabled the key takes the first column and the value the next.
		foreach (GroupEntry entry in table.entries)
		{
			string key = entry.Key;
			ContextBase value = entry.Value;
			int valueColumn = column;
			if (this.options.Enabled)
			{
				this.sheet[row, valueColumn].SetText(key);
				valueColumn++;
			}
			int lastRow = this.WriteNode(value, row, valueColumn)[0];
			row = lastRow + 1;
		}
		// Reports the last row used but the starting column; an empty table reports the row above
		// its start.
		array[0] = row - 1;
		return array;
	}

	internal int[] WriteGroup(JsonArray group, int row, int column)
	{
		bool nested = SheetWriter.HasNestedItems(group);
		int[] array = new int[]
		{
			row,
			column
		};
		// Nested groups, or any group when options.Locked is set, stack items down; otherwise
		// items run across, so three scalars at (r, c) fill c to c + 2 and return {r, c + 2}.
		foreach (ContextBase item in group.Items)
		{
			int[] result = this.WriteNode(item, row, column);
			array[0] = Math.Max(array[0], result[0]);
			array[1] = Math.Max(array[1], result[1]);
			if (nested || this.options.Locked)
			{
				row = result[0] + 1;
			}
			else
			{
				column++;
			}
		}
		if (nested)
		{
			row--;
		}
		return array;
	}

	internal int[] MeasureNode(ContextBase node, int row, int column)
	{
		int[] array = new int[]
		{
			row,
			column
		};
		// Unlike WriteNode, a non-empty prefix or suffix from the options overrides the node's own
		// format.
		switch (node.CreateFrame())
		{
		case NodeKind.Null:
		case NodeKind.Boolean:
			this.sheet[row, column].SetValue(node.GetPayload());
			break;
		case NodeKind.Number:
		{
			DisplayCell cell = (DisplayCell)node;
			this.WriteCell(cell.Value, string.IsNullOrEmpty(this.options.GetPrefix()) ? cell.Format : this.options.GetPrefix(), row, column);
			break;
		}
		case NodeKind.String:
			this.WriteString(node, row, column);
			break;
		case NodeKind.DateTime:
		{
			NamedValue value = (NamedValue)node;
			this.WriteCell(value.Value, string.IsNullOrEmpty(this.options.GetSuffix()) ? value.Format : this.options.GetSuffix(), row, column);
			break;
		}
		case NodeKind.Object:
			return this.MeasureTable((EntryCollection14)node, row, column);
		case NodeKind.Array:
			return this.MeasureGroup((JsonArray)node, row, column);
		}
		return array;
	}

	private void WriteCell(object value, string format, int row, int column)
	{
		// Cells beyond row index 1048575 or column index 16383 are dropped without error.
		if (row > 1048575 || column > 16383)
		{
			return;
		}
		CellEditor cell = this.sheet[row, column];
		cell.SetValue(value);
		if (!string.IsNullOrEmpty(format))
		{
			CellFormat7 style = cell.GetStyleCopy();
			style.SetCustomFormat(format);
			cell.ApplyStyle(style);
		}
	}

	private void WriteString(ContextBase node, int row, int column)
	{
		string text = (string)node.GetPayload();
		// In compact mode the text is matched against the culture's format table, so numeric, date
		// and boolean text is stored typed; anything else falls through to the raw string.
		if (this.options.IsCompact())
		{
			FormatMatch match = FormatHelper.FindSubstitutionTable(text, this.sheet.GetWorkbook().GetSettings().GetCultureSettings().GetFormatTable());
			if (match != null)
			{
				switch (match.GetKind())
				{
				case CellKind3.Number:
					this.WriteCell(match.GetValue(), string.IsNullOrEmpty(this.options.GetPrefix()) ? match.GetFormat() : this.options.GetPrefix(), row, column);
					return;
				case CellKind3.DateTime:
					this.WriteCell(match.GetValue(), string.IsNullOrEmpty(this.options.GetSuffix()) ? match.GetFormat() : this.options.GetSuffix(), row, column);
					return;
				case CellKind3.Boolean:
					this.sheet[row, column].SetBoolean((bool)match.GetValue());
					return;
				}
			}
		}
		this.sheet[row, column].SetValue(node.GetPayload());
	}

	private int[] MeasureGroup(JsonArray group, int row, int column)
	{
		ContextBase current = null;
		// Starting one row above puts the first item on row, and each later item below the
		// previous one's last row; an empty group reports the row above.
		int[] array = new int[]
		{
			row - 1,
			column
		};
		foreach (ContextBase item in group.Items)
		{
			current = item;
			// When flagged, null items and objects whose entries are all bound are skipped without
			// using a row.
			if (this.options.IsFlagged())
			{
				if (current.CreateFrame() == NodeKind.Null || (current.CreateFrame() == NodeKind.Object && ((EntryCollection14)current).AreAllBound()))
				{
					continue;
				}
			}
			int[] result = this.MeasureNode(current, array[0] + 1, column);
			array[0] = result[0];
			if (result[1] > array[1])
			{
				array[1] = result[1];
			}
		}
		return array;
	}

	private int[] MeasureTable(EntryCollection14 table, int row, int column)
	{
		// Entries run across, each one column past the widest column so far; starting at column -
		// 1 puts the first entry on column.
		int[] array = new int[]
		{
			row,
			column - 1
		};
		foreach (GroupEntry entry in table.entries)
		{
			string key = entry.Key;
			int entryColumn = array[1] + 1;
			int entryRow = row;
			ContextBase value = entry.Value;
			bool showTitle = true;
			// Unless titles are ignored, the key goes on the entry's first row, styled from the
			// value source if set, and the value starts beneath it.
			if (this.options.IsTitleIgnored())
			{
				showTitle = false;
			}
			if (showTitle)
			{
				CellEditor cell = this.sheet[entryRow, entryColumn];
				cell.SetText(key);
				if (this.options.GetValueSource() != null)
				{
					cell.ApplyStyle(this.options.GetValueSource());
				}
				entryRow++;
			}
			int[] result = this.MeasureNode(value, entryRow, entryColumn);
			// A title over a value wider than one column gets merged: Merge receives one row and
			// result[1] - entryColumn + 1 columns, so a value from column 4 to 6 gives 3.
			if (result[1] > entryColumn && showTitle)
			{
				this.sheet.Merge(row, entryColumn, 1, result[1] - entryColumn + 1);
			}
			if (result[0] > array[0])
			{
				array[0] = result[0];
			}
			if (result[1] > array[1])
			{
				array[1] = result[1];
			}
		}
		return array;
	}

	private Worksheet2 sheet;

	private RenderOptions2 options;

	private int startRow;

	private int startColumn;
}
