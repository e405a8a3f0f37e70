/*
 * Exports selected worksheets as markup. When a label is set, WriteTo hands the work to
 * WorkbookExporter; otherwise it writes a Chart root with one section per sheet. Each sheet is
 * exported over its used range, or over the requested range clamped to it. Rows come out flat,
 * with cells named after a header row, or nested, where stacked header rows form a name tree and
 * each cell goes under its path.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class WorksheetExporter : WriterBase, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PartOptions options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MarkupWriter writer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NameNode[] openNodes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private Worksheet2 worksheet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int firstRow;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int firstColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int lastRow;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int lastColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string rowElementName;

	internal WorksheetExporter(Workbook a, SaveOptions b)
	{
		workbook = a;
		options = ToPartOptions(b);
	}

	private PartOptions ToPartOptions(SaveOptions a)
	{
		PartOptions result = null;
		if (a is PartOptions partOptions)
		{
			result = partOptions;
		}
		if (result == null)
		{
			result = new PartOptions();
			result.mgi(a);
		}
		return result;
	}

	public void Close()
	{
		workbook = null;
		options = null;
	}

	public void Dispose()
	{
		workbook = null;
		options = null;
	}

	public void WriteTo(Stream a)
	{
		if (options.Label() != null)
		{
			new WorkbookExporter(workbook, options.Label(), a).bhnk();
			return;
		}
		// Without explicit offsets, every sheet is exported in workbook order, 0 through Count -
		// 1.
		int[] array = options.Offsets();
		if (array == null)
		{
			array = new int[workbook.GetWorksheets().Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = i;
			}
		}
		writer = new MarkupWriter(a, Encoding.UTF8);
		writer.thi();
		writer.thj("Chart");
		for (int j = 0; j < array.Length; j++)
		{
			_ = workbook.GetWorksheets()[j].opj();
			WriteWorksheet(array[j]);
		}
		writer.thh();
		writer.thj();
		writer.thk();
	}

	private void WriteWorksheet(int a)
	{
		Worksheet3 sheet = workbook.GetWorksheets()[a];
		// Without EnabledFlag, each sheet gets its own Series wrapper with a Title from opo(), and
		// each return path below closes it.
		if (!options.EnabledFlag)
		{
			writer.thj("Series");
			writer.thh("Title", sheet.opo());
		}
		worksheet = sheet.opj();
		lastColumn = -1;
		lastRow = -1;
		int num = worksheet.aihj();
		int num2 = worksheet.aihh();
		int num3 = worksheet.aihi();
		int num4 = worksheet.aihk();
		if (options.Kind().bhme())
		{
			firstColumn = num;
			firstRow = num2;
			lastRow = num3;
			lastColumn = num4;
		}
		else
		{
			// Requested bounds are clamped into the used range; for example, with used rows 2 to
			// 50 and a request for 0 to 100, rows 2 to 50 are exported.
			firstColumn = options.Kind().bhly;
			if (firstColumn < num)
			{
				firstColumn = num;
			}
			firstRow = options.Kind().bhlw;
			if (firstRow < num2)
			{
				firstRow = num2;
			}
			lastRow = options.Kind().bhlx;
			if (lastRow > num3)
			{
				lastRow = num3;
			}
			lastColumn = options.Kind().bhlz;
			if (lastColumn > num4)
			{
				lastColumn = num4;
			}
		}
		// A negative last row or column means there is nothing to export; the wrapper opened above
		// is still closed before returning.
		if (lastRow < 0 || lastColumn < 0)
		{
			if (!options.EnabledFlag)
			{
				writer.thh();
			}
			return;
		}
		rowElementName = "Series";
		if (options.EnabledFlag)
		{
			rowElementName = ToXmlName(workbook.GetWorksheets()[a].opo());
		}
		if (options.PinnedFlag)
		{
			WriteNestedRows(a);
		}
		else
		{
			WriteFlatRows();
		}
		if (!options.EnabledFlag)
		{
			writer.thh();
		}
	}

	/// <summary>
	/// Keeps characters above code 256, letters, digits, '-', '.' and '_', drops the rest, and puts
	/// '_' before a leading digit, so "3rd Qtr (est)" becomes "_3rdQtrest". "!!!" gives an empty
	/// name, so callers substitute a c-name.
	/// </summary>
	private static string ToXmlName(string a)
	{
		StringBuilder stringBuilder = new StringBuilder();
		char[] array = a.ToCharArray();
		foreach (char c in array)
		{
			if (c > 256)
			{
				stringBuilder.Append(c);
			}
			else if (char.IsLetterOrDigit(c))
			{
				stringBuilder.Append(c);
			}
			else if (c == '-' || c == '.' || c == '_')
			{
				stringBuilder.Append(c);
			}
		}
		if (stringBuilder.Length > 0 && char.IsDigit(stringBuilder[0]))
		{
			stringBuilder.Insert(0, '_');
		}
		return stringBuilder.ToString();
	}

	private void WriteFlatRows()
	{
		string[] array = new string[lastColumn - firstColumn + 1];
		int num = firstRow;
		if (options.Visible())
		{
			Row row = worksheet.aify().GetCellWithOptions(num, true, false, false);
			if (row != null)
			{
				for (int i = 1; i <= array.Length; i++)
				{
					CellEditor cell = row.RequireCell(firstColumn + i - 1);
					// A text header cell gives the name; anything else, or an empty cleaned name,
					// gives c plus the 1-based position, so with firstColumn 3, a number in column
					// 4 gives c2.
					array[i - 1] = ((cell != null && cell.GetValueType() == CellKind3.TEXT) ? ToXmlName(cell.GetDisplayText()) : ("c" + i.ToString()));
					if (string.IsNullOrEmpty(array[i - 1]))
					{
						array[i - 1] = "c" + i.ToString();
					}
				}
			}
			else
			{
				for (int j = 1; j <= array.Length; j++)
				{
					array[j - 1] = "c" + j.ToString();
				}
			}
			// The header row is not data; if it was the only row, only the column names are
			// written, each with a null value.
			num++;
			if (num > lastRow)
			{
				for (int k = 1; k <= array.Length; k++)
				{
					writer.thj(array[k - 1], (string)null);
				}
				return;
			}
		}
		else
		{
			for (int l = 1; l <= array.Length; l++)
			{
				array[l - 1] = "c" + l.ToString();
			}
		}
		RowCollection2 rows = worksheet.aify();
		// The loop stops at the first row whose GetCount exceeds lastRow and skips rows below num,
		// so it depends on rows arriving in ascending GetCount order.
		for (int m = 0; m < rows.GetRowCount(); m++)
		{
			Row row2 = rows.GetRow(m);
			if (row2.GetCount() > lastRow)
			{
				break;
			}
			if (row2.GetCount() < num)
			{
				continue;
			}
			writer.thj(rowElementName);
			if (!options.EnabledFlag)
			{
				writer.thh("Row", StringConverter.IntToText(row2.GetCount()));
			}
			IEnumerator enumerator = row2.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CellEditor cell2 = (CellEditor)enumerator.Current;
				if (cell2.GetColumn() >= firstColumn)
				{
					if (cell2.GetColumn() > lastColumn)
					{
						break;
					}
					if (options.CompressedFlag)
					{
						writer.thh(array[cell2.GetColumn() - firstColumn], cell2.GetDisplayText());
					}
					else
					{
						writer.thj(array[cell2.GetColumn() - firstColumn], cell2.GetDisplayText());
					}
				}
			}
			writer.thh();
		}
	}

	/// <summary>
	/// Opens unmarked ancestors first through Next, one slot lower per level, then opens this node,
	/// records it in openNodes[e] and marks it so later calls reuse it.
	/// </summary>
	private void OpenPath(NameNode a, MarkupWriter b, int e)
	{
		if (a.Next != null && !a.Next.IsMarked)
		{
			OpenPath(a.Next, b, e - 1);
		}
		b.thj(a.bdow);
		a.IsMarked = true;
		openNodes[e] = a;
	}

	/// <summary>
	/// Closes one element per level, from slot e toward slot 0, while the open node there differs
	/// from a; it stops at a match or an empty slot, so shared ancestors stay open.
	/// </summary>
	private void ClosePath(NameNode a, MarkupWriter b, int e)
	{
		if (e >= 0 && a != null && openNodes[e] != null && (object)openNodes[e] != a)
		{
			ClosePath(a.Next, b, e - 1);
			b.thh();
			openNodes[e].IsMarked = false;
			openNodes[e] = null;
		}
	}

	/// <summary>
	/// Closes the levels still open above the last written cell and clears them for the next row.
	/// </summary>
	private void CloseAll(MarkupWriter a)
	{
		for (int num = openNodes.Length - 1; num >= 0; num--)
		{
			if (openNodes[num] != null)
			{
				// The deepest slot holds the element of the cell itself, which was already closed
				// after its text, so only its mark is cleared.
				if (num < openNodes.Length - 1)
				{
					a.thh();
				}
				openNodes[num].IsMarked = false;
				openNodes[num] = null;
			}
		}
	}

	private void WriteNestedRows(int a)
	{
		Worksheet3 sheet = workbook.GetWorksheets()[a];
		RowCollection2 rows = sheet.opj().aify();
		// One header node per column; slot 0 starts as a root named after the sheet, and header
		// reading leaves num at the first data row.
		NameNode[] array = new NameNode[lastColumn - firstColumn + 1];
		array[0] = new NameNode(ToXmlName(sheet.opo()), null);
		int num = firstRow;
		// The loop ends because a missing row yields null, which fills every remaining gap with
		// c-names.
		while (HasMissing(array))
		{
			Row row = rows.GetCellWithOptions(num, true, false, false);
			FillHeaderLevel(array, row);
			num++;
		}
		// Each header pass adds at most one level below the root, so num - firstRow + 1 slots
		// cover the deepest path.
		openNodes = new NameNode[num - firstRow + 1];
		for (int i = 0; i < rows.GetRowCount(); i++)
		{
			Row row2 = rows.GetRow(i);
			if (row2.GetCount() > lastRow)
			{
				break;
			}
			if (row2.GetCount() < num)
			{
				continue;
			}
			IEnumerator enumerator = row2.GetEnumerator();
			while (enumerator.MoveNext())
			{
				CellEditor cell = (CellEditor)enumerator.Current;
				if (cell.GetColumn() >= firstColumn)
				{
					if (cell.GetColumn() > lastColumn)
					{
						break;
					}
					// GENERAL cells are skipped; for the others, the previous path is closed back
					// to the shared ancestor, the path of the column is opened, and the text is
					// written inside it.
					if (cell.GetValueType() != CellKind3.GENERAL)
					{
						ClosePath(array[cell.GetColumn() - firstColumn].Next, writer, openNodes.Length - 2);
						OpenPath(array[cell.GetColumn() - firstColumn], writer, openNodes.Length - 1);
						writer.thh(cell.GetDisplayText());
						writer.thh();
					}
				}
			}
			CloseAll(writer);
		}
	}

	private bool HasMissing(NameNode[] a)
	{
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] == null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// For each filled slot followed by a gap, passes that slot and the gap up to the next filled
	/// slot, or the end, to FillHeaderRange.
	/// </summary>
	private void FillHeaderLevel(NameNode[] a, Row b)
	{
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != null && i + 1 < a.Length && a[i + 1] == null)
			{
				int num = i + 2;
				while (num < a.Length && a[num] == null)
				{
					num++;
				}
				FillHeaderRange(b, a, i, num - 1);
			}
		}
	}

	/// <summary>
	/// Slot e's node becomes the parent of every node set here, and slot e itself is always
	/// replaced by a child, so a column descends one level per header row. With no text in e..g,
	/// each slot gets c plus its 1-based slot, so e = 0 and g = 2 give c1, c2 and c3; otherwise
	/// only text cells and slot e are set.
	/// </summary>
	private void FillHeaderRange(Row a, NameNode[] b, int e, int g)
	{
		NameNode parent = b[e];
		int num = 0;
		CellEditor[] array = new CellEditor[g - e + 1];
		for (int i = e; i <= g; i++)
		{
			CellEditor cell = ((a == null) ? null : a.RequireCell(i + firstColumn));
			if (cell != null && cell.GetValueType() == CellKind3.TEXT)
			{
				num++;
			}
			array[i - e] = cell;
		}
		if (num == 0)
		{
			for (int j = e; j <= g; j++)
			{
				b[j] = new NameNode("c" + (j + 1).ToString(), parent);
			}
			return;
		}
		for (int k = e; k <= g; k++)
		{
			CellEditor cell2 = array[k - e];
			if (cell2 != null && cell2.GetValueType() == CellKind3.TEXT)
			{
				b[k] = new NameNode(ToXmlName(cell2.GetDisplayText()), parent);
				if (string.IsNullOrEmpty(b[k].bdow))
				{
					b[k].bdow = "c" + (k + 1).ToString();
				}
			}
			else if (k == e)
			{
				b[k] = new NameNode("c" + (k + 1).ToString(), parent);
			}
		}
	}
}
