/*
 * Reads rows of cell values from a token stream into a RowSet that the constructor creates and
 * attaches to the entry as its Elements. ReadRows checks the root element, then passes each
 * matching child element to ReadRow. ReadRow fills one array per row, with one slot per column,
 * converting each cell according to its single-letter tag.
 */
using System;

internal sealed class ValueWriter
{
	private EntryBase entry;

	private PivotField[] fields;

	private RowSet rows;

	private int columnCount;

	internal ValueWriter(EntryBase a, int b)
	{
		entry = a;
		rows = new RowSet(a, b);
		a.Elements = rows;
		// Field casts are cached so that numeric cells can check the PivotField at the same column
		// index.
		fields = new PivotField[a.Children.Count];
		for (int i = 0; i < fields.Length; i++)
		{
			fields[i] = (PivotField)a.Children[i];
		}
	}

	[Toggle(true)]
	internal void ReadRows(TokenReader a)
	{
		// The column count is read when ReadRows starts, so every row array created afterwards has
		// this length.
		columnCount = entry.GetCount();
		if (rows != null)
		{
			rows.SetColumnCount(columnCount);
		}
		try
		{
			CheckRootElement(a);
			if (a.IsEmptyElement())
			{
				return;
			}
			a.ReadStartElement();
			while (NodeLookup.ReadToElement(a))
			{
				a.MoveToContent();
				if (a.LocalName() == StringPool.Lookup(-187705481))
				{
					ReadRow(a);
				}
				else
				{
					a.Skip();
				}
			}
		}
		catch (Exception)
		{
		}
	}

	private void ReadRow(TokenReader a)
	{
		CellValue5[] array = new CellValue5[columnCount];
		// The row is added before its cells are read, so an empty row element still yields a row
		// of unset slots.
		rows.Add(array);
		int num = 0;
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		a.ReadStartElement();
		while (NodeLookup.ReadToElement(a))
		{
			// Elements with longer names are skipped without using a column.
			if (a.LocalName().Length > 1)
			{
				a.Skip();
				continue;
			}
			// Cells past the last column are skipped but still counted.
			if (num >= array.Length)
			{
				a.Skip();
				num++;
				continue;
			}
			FilePathInfo i = a.GetAttribute(StringPool.Lookup(-187799614), null);
			switch (a.LocalName()[0])
			{
			case 'b':
				rows.SetValue(array, num, i.GetValue(false));
				break;
			case 'd':
				rows.SetValue(array, num, TextHelper.ParseTimestamp(i.GetText()));
				break;
			case 'e':
				rows.SetValue(array, num, ColorConverter.FromText(i.GetText()));
				break;
			case 'm':
				rows.SetValue(array, num);
				break;
			case 's':
				rows.SetValue(array, num, i.GetText());
				break;
			case 'n':
			{
				double num2 = ((i != null) ? i.GetValue(0) : 0);
				// A dirty field stores the value truncated to int, so 3.7 is stored as 3.
				if (fields[num].IsDirty())
				{
					rows.SetValue(array, num, (int)num2);
				}
				else
				{
					rows.SetValue(array, num, num2);
				}
				break;
			}
			case 'x':
				rows.SetValue(array, num, (i != null) ? i.GetValue(0) : 0);
				break;
			}
			// The column advances for every single-letter cell, including tags that match no case,
			// so those slots stay unset.
			num++;
			a.Skip();
		}
	}

	private void CheckRootElement(TokenReader a)
	{
		a.MoveToContent();
		if (a.NodeType() != NodeKind2.Element)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961017));
		}
		if (a.LocalName() != StringPool.Lookup(-187993177))
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187961017));
		}
	}
}
