/// <summary>
/// Writes worksheet cells as bracketed text to a stream. Output is either flat through
/// ArrayFormatter or, when the settings flag is set, nested objects whose keys come from one or
/// more header rows. WriteTo picks the sheets, and WriteSheet finds each sheet's area and chooses
/// the path. For nesting, BuildHeader turns header cells into an ElementNode4 tree and a per-column
/// node array; WriteNested then walks the data rows, AddRow and FillObject merge each row into the
/// pending object, and FlushObject writes it. The writer and output flags are shared fields, so
/// WriteTo must run before the nested methods.
/// </summary>
internal sealed class ResultSetWriter : WriterBase, System.IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Workbook workbook;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CacheSettings2 settings;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private NodeFactory3 nodeFactory;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.StreamWriter writer;

	/// <summary>
	/// True when the settings text is non-empty; that text is then the indent unit and line breaks
	/// are written.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool indent;

	/// <summary>
	/// Set once anything has been written in the current nested list, so later items get a
	/// separator first.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool hasOutput;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string indentText;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool multiSheet;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ElementNode4 root;

	/// <summary>
	/// One node per column of the area, slot 0 being its first column; null when no usable header
	/// was found.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ElementNode4[] columnNodes;

	/// <summary>
	/// Object built up from consecutive rows; null between objects.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private EntryCollection14 currentObject;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private JsonWriter jsonWriter;

	/// <summary>
	/// Index of the last header row, so data starts after it; -1 means no header.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int headerRow;

	internal ResultSetWriter(Workbook workbook, SaveOptions options)
	{
		this.workbook = workbook;
		this.settings = this.ToSettings(options);
		this.nodeFactory = new NodeFactory3();
	}

	/// <summary>
	/// Restricts output to the range's sheet and area by overwriting Codes and the mode in the
	/// settings.
	/// </summary>
	internal ResultSetWriter(CellRange4 range, SaveOptions options)
	{
		this.workbook = range.Worksheet.GetOwner().GetWorkbook();
		this.settings = this.ToSettings(options);
		this.settings.Codes = new int[]
		{
			range.GetSheet().GetIndex()
		};
		this.settings.SetMode(range.Range);
		this.nodeFactory = new NodeFactory3();
	}

	private CacheSettings2 ToSettings(SaveOptions options)
	{
		// Options that already are CacheSettings2 are used as is, so changes made here, such as
		// Codes or SetStrict, land on the caller's object; other options are copied.
		CacheSettings2 result = options as CacheSettings2;
		if (result == null)
		{
			result = new CacheSettings2();
			result.CopyFrom(options);
		}
		return result;
	}

	public void Close()
	{
		this.workbook = null;
		this.settings = null;
	}

	public void Dispose()
	{
		this.workbook = null;
		this.settings = null;
	}

	public void WriteTo(System.IO.Stream stream)
	{
		int[] array = this.settings.GetCodes();
		// No listed sheets means every sheet, for example indices 0, 1, 2 for three sheets.
		if (array == null)
		{
			array = new int[this.workbook.GetWorksheets().Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = i;
			}
		}
		this.writer = new System.IO.StreamWriter(stream);
		// Several sheets, or the hidden setting, wrap the output in an opening and closing pair
		// and put each sheet's name before its data.
		if (array.Length > 1 || this.settings.Hidden)
		{
			this.writer.WriteLine(StringPool.Lookup(-187699798));
			this.multiSheet = true;
		}
		for (int j = 0; j < array.Length; j++)
		{
			this.WriteSheet(array[j]);
			if (j != array.Length - 1)
			{
				this.writer.WriteLine(StringPool.Lookup(-187725979));
			}
		}
		if (array.Length > 1 || this.settings.GetHidden())
		{
			this.writer.WriteLine();
			this.writer.Write(StringPool.Lookup(-187720493));
		}
		// The StreamWriter is not disposed, so this flush is what pushes buffered text into the
		// stream.
		this.writer.Flush();
	}

	private void WriteSheet(int index)
	{
		Worksheet2 sheet = this.workbook.GetWorksheets()[index].GetInternal();
		CellRange4 range = null;
		// With no explicit area the used range is taken, so first row 2 and last row 5 give 5 - 2
		// + 1 = 4 rows. A negative last row or column leaves range null.
		if (this.settings.GetMode().IsEmpty())
		{
			int firstRow = sheet.GetFirstRow();
			int firstColumn = sheet.GetFirstColumn();
			int lastRow = sheet.GetLastRow();
			int lastColumn = sheet.GetLastColumn();
			if (lastRow >= 0 && lastColumn >= 0)
			{
				range = sheet.CreateRange(firstRow, firstColumn, lastRow - firstRow + 1, lastColumn - firstColumn + 1);
			}
		}
		else
		{
			range = new CellRange4(this.settings.GetMode(), sheet);
		}
		if (this.multiSheet)
		{
			this.writer.Write(JsonWriter.EscapeString(sheet.workbook.GetName()) + StringPool.Lookup(-187745934));
			// An empty sheet still gets a placeholder after its name.
			if (range == null)
			{
				this.writer.Write(StringPool.Lookup(-187752064));
			}
		}
		if (range != null)
		{
			if (this.settings.GetFlagged())
			{
				this.WriteNested(range, this.writer);
				return;
			}
			new ArrayFormatter(range, this.settings).WriteArray(this.writer);
		}
	}

	private void WriteNested(CellRange4 range, System.IO.StreamWriter output)
	{
		this.hasOutput = false;
		this.indent = !string.IsNullOrEmpty(this.settings.GetText());
		if (this.indent)
		{
			this.indentText = this.settings.GetText();
		}
		Worksheet2 sheet = range.Worksheet;
		CellRange6 area = range.Range;
		this.root = new ElementNode4(null, StringPool.Lookup(-187848621), 0, 0, this.nodeFactory);
		this.BuildHeader(sheet, area);
		// Without a header the flat writer is used; unless the settings were touched, strict is
		// switched off first, on the shared settings object.
		if (this.columnNodes == null || this.headerRow == -1)
		{
			if (!this.settings.Touched)
			{
				this.settings.SetStrict(false);
			}
			new ArrayFormatter(range, this.settings).WriteArray(output);
			return;
		}
		// Nesting is used only when some column sits deeper than position 1; otherwise the flat
		// writer runs.
		bool nested = false;
		for (int i = 0; i < this.columnNodes.Length; i++)
		{
			if (this.columnNodes[i] != null && this.columnNodes[i].Position > 1)
			{
				nested = true;
				break;
			}
		}
		if (!nested)
		{
			new ArrayFormatter(range, this.settings).WriteArray(output);
			return;
		}
		output.Write('[');
		SymbolName[] values = new SymbolName[this.columnNodes.Length];
		RowCollection2 rows = sheet.GetCells();
		// Starting at the header row keeps the first data row below it from counting as a gap.
		int previousRow = this.headerRow;
		this.jsonWriter = new JsonWriter(output, this.settings.GetText(), false);
		for (int j = 0; j < rows.GetRowCount(); j++)
		{
			Row row = rows.GetRow(j);
			// The value compared here is the row's index within the sheet.
			if (row.GetCount() <= this.headerRow)
			{
				continue;
			}
			if (row.GetCount() > area.LastRow)
			{
				break;
			}
			// A gap in row indices closes the pending object; previous row 4 and current row 7
			// flush it, and row 7 starts a new one.
			if (previousRow + 1 != row.GetCount())
			{
				this.FlushObject();
			}
			for (int k = 0; k < values.Length; k++)
			{
				values[k] = null;
			}
			// Ends as the smallest position among the columns this row fills.
			int minPosition = this.columnNodes.Length;
			// Holds the most recent cell text; null after the loop is taken as a blank row.
			string value = null;
			System.Collections.IEnumerator enumerator = row.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CellEditor cell = (CellEditor)enumerator.Current;
				// The break relies on cells arriving in column order.
				if (cell.GetColumn() < area.FirstColumn)
				{
					continue;
				}
				if (cell.GetColumn() > area.LastColumn)
				{
					break;
				}
				int column = cell.GetColumn() - area.FirstColumn;
				if (cell.IsHidden())
				{
					continue;
				}
				bool raw = false;
				CellKind3 kind = cell.GetValueType();
				switch (kind)
				{
				case CellKind3.DateTime:
					value = cell.GetDisplayText();
					break;
				case CellKind3.Number:
					if (this.settings.GetVerbose())
					{
						value = cell.GetDisplayText();
						break;
					}
					value = cell.FormatValue(DisplayMode.Default);
					raw = true;
					break;
				default:
					if (kind == CellKind3.Boolean)
					{
						value = cell.GetBool() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341);
						raw = true;
					}
					else if (this.settings.Handle != DisplayMode2.None)
					{
						// Unless the handle mode is None, a linked cell yields its path, or its
						// formula form under Formula.
						CellLink link = cell.GetLink();
						if (link != null)
						{
							value = link.Path;
							if (this.settings.Handle == DisplayMode2.Formula)
							{
								value = link.ToFormula();
							}
						}
						else
						{
							value = cell.GetDisplayText();
						}
					}
					else
					{
						value = cell.GetDisplayText();
					}
					break;
				}
				values[column] = new SymbolName(value, raw);
				// Marks tell FillObject which branches this row fills; FillObject clears them
				// again.
				this.columnNodes[column].MarkAncestors();
				if (this.columnNodes[column].Position < minPosition)
				{
					minPosition = this.columnNodes[column].Position;
				}
			}
			if (value == null)
			{
				this.FlushObject();
			}
			else
			{
				// When empty rows are not suppressed, skipped row indices get placeholders before
				// this row.
				if (!this.settings.GetEnabled())
				{
					this.WriteEmptyRows(previousRow, row.GetCount(), this.indentText);
				}
				// Locked gives every empty column an empty value and lets those columns lower
				// minPosition too.
				if (this.settings.GetLocked())
				{
					for (int l = 0; l < values.Length; l++)
					{
						if (values[l] == null)
						{
							values[l] = SymbolName.Empty.Clone();
							if (this.columnNodes[l].Position < minPosition)
							{
								minPosition = this.columnNodes[l].Position;
							}
						}
					}
				}
				previousRow = row.GetCount();
				this.AddRow(this.jsonWriter, minPosition, range, values);
			}
		}
		// If the sheet produced nothing, the header tree is written as a template.
		this.FlushObject();
		if (!this.hasOutput)
		{
			this.WriteTemplate(this.root, output, this.indentText);
		}
		output.Write(']');
	}

	/// <summary>
	/// Writes one placeholder per row index strictly between the two, so previous 3 and row 6 give
	/// two, for rows 4 and 5, and consecutive rows give none.
	/// </summary>
	private void WriteEmptyRows(int previousRow, int row, string indentText)
	{
		if (previousRow + 1 >= row)
		{
			return;
		}
		if (this.hasOutput)
		{
			this.writer.Write(StringPool.Lookup(-187725979));
		}
		for (int i = previousRow + 1; i < row; i++)
		{
			if (this.indent)
			{
				this.writer.WriteLine();
			}
			this.writer.Write(indentText);
			this.writer.Write(StringPool.Lookup(-187763071));
		}
		this.hasOutput = true;
	}

	/// <summary>
	/// Adds a comma and optional line break when something was already written, then writes and
	/// clears the pending object.
	/// </summary>
	private void FlushObject()
	{
		if (this.currentObject == null)
		{
			return;
		}
		if (this.hasOutput)
		{
			this.writer.Write(',');
			if (this.indent)
			{
				this.writer.WriteLine();
			}
		}
		this.jsonWriter.WriteValue(this.currentObject, this.indentText);
		this.currentObject = null;
		this.hasOutput = true;
	}

	/// <summary>
	/// A value in a position-1 column flushes the old object and starts a new one; rows whose
	/// shallowest value is deeper merge into the pending object, so child rows collect under one
	/// parent row.
	/// </summary>
	private void AddRow(JsonWriter output, int minPosition, CellRange4 range, SymbolName[] values)
	{
		if (this.currentObject == null)
		{
			this.currentObject = new EntryCollection14();
		}
		else if (minPosition == 1)
		{
			this.FlushObject();
			this.currentObject = new EntryCollection14();
		}
		this.FillObject(this.currentObject, this.root, values);
	}

	/// <summary>
	/// Groups recurse and leaves get their name plus a fixed suffix. The indent doubles per level,
	/// so two spaces become four for children and eight for grandchildren; a null indent stays
	/// null.
	/// </summary>
	private void WriteTemplate(ElementNode4 node, System.IO.StreamWriter output, string indentText)
	{
		output.Write(indentText + StringPool.Lookup(-187699798));
		if (this.indent)
		{
			output.WriteLine();
		}
		string text = null;
		if (indentText != null)
		{
			text = indentText + indentText;
		}
		for (int i = 0; i < node.Children.Count; i++)
		{
			ElementNode4 child = node.Children[i];
			if (child.Children != null)
			{
				this.WriteTemplate(child, output, text);
			}
			else
			{
				if (text != null)
				{
					output.Write(text);
				}
				output.Write(child.Name);
				output.Write(StringPool.Lookup(-187836458));
				if (this.indent)
				{
					output.WriteLine();
				}
			}
		}
		if (indentText != null)
		{
			output.Write(indentText);
		}
		output.Write(StringPool.Lookup(-187720493));
		if (this.indent)
		{
			output.WriteLine();
		}
	}

	/// <summary>
	/// Returns true when a marked leaf has siblings, when a second marked child appears, or when
	/// target lacks a marked child's name; with no marked children it returns false.
	/// </summary>
	private bool NeedsNewObject(EntryCollection14 target, ElementNode4 node)
	{
		bool result = false;
		int num = 0;
		foreach (ElementNode4 child in node.Children)
		{
			if (!child.IsMarked)
			{
				continue;
			}
			if (child.Children == null && node.Children.Count != 1)
			{
				result = true;
				break;
			}
			if (num > 0)
			{
				result = true;
				break;
			}
			if (target.LookupOrEmpty(child.Name, true) == null)
			{
				result = true;
				break;
			}
			num++;
		}
		return result;
	}

	/// <summary>
	/// Merges the marked part of the tree into target, clearing each mark after use so the next row
	/// starts clean.
	/// </summary>
	private void FillObject(EntryCollection14 target, ElementNode4 node, SymbolName[] values)
	{
		foreach (ElementNode4 child in node.Children)
		{
			if (!child.IsMarked)
			{
				continue;
			}
			ContextBase value = null;
			ContextBase existing = target.LookupOrEmpty(child.Name, true);
			if (child.Children != null)
			{
				EntryCollection14 entries = null;
				if (existing == null)
				{
					entries = new EntryCollection14();
					value = entries;
				}
				else if (existing.CreateFrame() == NodeKind.Array)
				{
					// In an existing list, the newest object takes this row's children, or a new
					// object is appended when NeedsNewObject says so; value stays null because the
					// list already holds it.
					JsonArray array = (JsonArray)existing;
					EntryCollection14 last = (EntryCollection14)array.Items[array.GetCount() - 1];
					if (this.NeedsNewObject(last, child))
					{
						entries = new EntryCollection14();
						array.Add(entries);
					}
					else
					{
						entries = last;
					}
				}
				else
				{
					// An existing object is reused, or a new sibling object is made, which the
					// code below combines with the old one into a list.
					EntryCollection14 current = (EntryCollection14)existing;
					if (this.NeedsNewObject(current, child))
					{
						entries = new EntryCollection14();
						value = entries;
					}
					else
					{
						entries = current;
					}
				}
				this.FillObject(entries, child, values);
			}
			else
			{
				// Leaves read this row's value at the node's Depth slot.
				value = values[child.Depth];
			}
			if (value != null)
			{
				// A repeated key becomes a list: existing 1 and new 2 under one name give [1, 2],
				// and later values are appended.
				if (existing == null)
				{
					target.AddOrUpdate(child.Name, value);
				}
				else
				{
					JsonArray array2 = null;
					if (existing.CreateFrame() == NodeKind.Array)
					{
						array2 = (JsonArray)existing;
					}
					else
					{
						array2 = new JsonArray();
						array2.Add(existing);
						target.AddOrUpdate(child.Name, array2);
					}
					array2.Add(value);
				}
			}
			child.IsMarked = false;
		}
	}

	/// <summary>
	/// Leading blank rows are skipped, rows of strings only are header rows, and the first row
	/// holding another value is data and ends the scan.
	/// </summary>
	private void BuildHeader(Worksheet2 sheet, CellRange6 area)
	{
		this.headerRow = -1;
		this.columnNodes = null;
		int headerCount = 0;
		string[] names = new string[area.LastColumn - area.FirstColumn + 1];
		RowCollection2 rows = sheet.GetCells();
		for (int i = 0; i < rows.GetRowCount(); i++)
		{
			Row row = rows.GetRow(i);
			if (row.GetCount() < area.FirstRow)
			{
				continue;
			}
			if (row.GetCount() > area.LastRow)
			{
				break;
			}
			bool empty = true;
			bool hasData = false;
			for (int j = 0; j < names.Length; j++)
			{
				names[j] = null;
			}
			System.Collections.IEnumerator enumerator = row.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CellEditor cell = (CellEditor)enumerator.Current;
				if (cell.GetColumn() < area.FirstColumn)
				{
					continue;
				}
				if (cell.GetColumn() > area.LastColumn)
				{
					break;
				}
				if (cell.IsHidden())
				{
					continue;
				}
				CellKind3 kind = cell.GetValueType();
				if (kind == CellKind3.String || kind == CellKind3.RichText)
				{
					string text = cell.GetDisplayText();
					if (!string.IsNullOrEmpty(text))
					{
						names[cell.GetColumn() - area.FirstColumn] = text;
						empty = false;
					}
				}
				else if (kind != CellKind3.Null)
				{
					hasData = true;
					break;
				}
			}
			// A non-string value, or a blank row after a header row, ends the header.
			if (empty || hasData)
			{
				if (this.columnNodes == null)
				{
					if (empty)
					{
						continue;
					}
					this.columnNodes = new ElementNode4[area.LastColumn - area.FirstColumn + 1];
				}
				for (int k = 0; k < this.columnNodes.Length; k++)
				{
					// Unnamed columns get a fixed prefix plus their 1-based number, so the third
					// column gets prefix plus 3.
					if (this.columnNodes[k] == null)
					{
						this.columnNodes[k] = new ElementNode4(this.root, StringPool.Lookup(-187744597) + (k + 1).ToString(), this.root.Position + 1, k, this.nodeFactory);
					}
				}
				// Minus one so this data row lies after headerRow and is read by WriteNested.
				this.headerRow = row.GetCount() - 1;
				return;
			}
			bool unnamedFirst = false;
			if (this.columnNodes == null)
			{
				if (names[0] == null)
				{
					unnamedFirst = true;
				}
				this.columnNodes = new ElementNode4[area.LastColumn - area.FirstColumn + 1];
				this.columnNodes[0] = this.root;
			}
			for (int l = 0; l < names.Length; l++)
			{
				if (names[l] == null)
				{
					continue;
				}
				// A name below a node in the same column becomes its child; otherwise it is a
				// sibling of the nearest named column to the left. Person in column 0, then Name
				// in column 0 and Age in column 1, give Person with children Name and Age.
				ElementNode4 node = this.columnNodes[l];
				ElementNode4 parent = node;
				int previous = l;
				while (node == null)
				{
					previous--;
					if (previous >= 0)
					{
						node = this.columnNodes[previous];
						if (node == null)
						{
							continue;
						}
						parent = node.Parent;
						break;
					}
					node = this.root;
					parent = node;
					break;
				}
				// A null parent, reached when the nearest node to the left is the root, abandons
				// nesting for this sheet.
				if (parent == null)
				{
					this.columnNodes = null;
					return;
				}
				this.columnNodes[l] = new ElementNode4(parent, names[l], parent.Position + 1, l, this.nodeFactory);
			}
			this.headerRow = row.GetCount();
			int missing = 0;
			for (int m = 0; m < this.columnNodes.Length; m++)
			{
				if (this.columnNodes[m] == null)
				{
					// At the header row limit, or when the first column was unnamed, remaining
					// columns get generated names at position 0; otherwise another header row is
					// tried.
					if (unnamedFirst || headerCount == this.settings.Limit)
					{
						this.columnNodes[m] = new ElementNode4(this.root, StringPool.Lookup(-187744597) + (m + 1).ToString(), 0, m, this.nodeFactory);
					}
					else
					{
						missing++;
					}
				}
			}
			if (missing == 0)
			{
				break;
			}
			headerCount++;
			if (headerCount > this.settings.Limit)
			{
				break;
			}
		}
	}
}
