/*
 * Writes a rectangular sheet range to a TextWriter as a JSON array, one item per row, with text
 * escaped by JsonWriter. Bounds come from range.Area() and rows come from the range's sheet. Every
 * other choice comes from the CacheSettings2: the indent, whether the first row names the fields,
 * whether empty rows and blank cells appear, and how values and links are shown. The writer is
 * flushed before the method returns.
 */
using System;
using System.IO;
namespace Aspose.Cells.GridDesktop
{
	internal sealed class ArrayFormatter
	{
		private CellRange4 range;
		private CacheSettings2 settings;
		internal ArrayFormatter(CellRange4 range, CacheSettings2 settings)
		{
			this.range = range;
			this.settings = settings;
		}
		internal void WriteArray(TextWriter writer)
		{
			CellRange6 area = range.Area();
			// One name per column; the slots stay null unless a header row fills them, and the
			// null check further down relies on that.
			string[] headers = new string[area.bhlz - area.bhly + 1];
			int row = area.bhlw;
			int lastRow = area.bhlx;
			int firstColumn = area.bhly;
			int lastColumn = area.bhlz;
			Worksheet2 sheet = range.arlu;
			string indent = settings.Text;
			bool indented = !string.IsNullOrEmpty(indent);
			if (!indented)
			{
				indent = string.Empty;
			}
			string emptyItem = indent + StringPool.Lookup(-187763071);
			string doubleIndent = indent + indent;
			if (settings.Strict)
			{
				// In strict mode the first row of the range is the header row and is not written
				// as data.
				Row headerRow = sheet.aify().bigi(row, true, false, false);
				if (headerRow != null)
				{
					headers = new string[area.bhlz - area.bhly + 1];
					for (int column = firstColumn; column <= lastColumn; column++)
					{
						CellEditor cell = headerRow.RequireCell(column);
						// A missing or blank header cell gets a name built from its one-based
						// column number, e.g. column index 2 gives 3.
						headers[column - firstColumn] = ((cell == null || cell.tor()) ? (doubleIndent + StringPool.Lookup(-187836665) + (column + 1) + StringPool.Lookup(-187836651)) : (doubleIndent + JsonWriter.EscapeString(cell.GetDisplayText()) + StringPool.Lookup(-187701292)));
					}
				}
				row++;
				// With a header row and no data rows, the output lists each name followed by the
				// empty-item text, and the method ends here.
				if (row > lastRow)
				{
					writer.Write('[');
					if (indented)
					{
						writer.WriteLine();
					}
					for (int column = firstColumn; column <= lastColumn; column++)
					{
						writer.Write(headers[column - firstColumn]);
						writer.Write(StringPool.Lookup(-187763071));
						if (column != lastColumn)
						{
							writer.Write(StringPool.Lookup(-187725979));
						}
						if (indented)
						{
							writer.WriteLine();
						}
					}
					writer.Write(']');
					writer.Flush();
					return;
				}
			}
			// Any null slot means no header row was read, so every column gets a generated name.
			if (Array.IndexOf(headers, null) >= 0)
			{
				headers = new string[area.bhlz - area.bhly + 1];
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					headers[column - firstColumn] = doubleIndent + StringPool.Lookup(-187836665) + (column + 1) + StringPool.Lookup(-187836651);
				}
			}
			writer.Write('[');
			if (indented)
			{
				writer.WriteLine();
			}
			int lastItemRow = lastRow;
			// When empty rows are skipped, lastItemRow moves up to the last non-empty row so the
			// final written item gets no trailing separator; if all rows are empty it ends below
			// the first data row.
			if (settings.GetEnabled())
			{
				while (lastItemRow >= row)
				{
					Row tailRow = sheet.aify().bigi(lastItemRow, true, false, false);
					if (tailRow != null && !tailRow.IsEmpty())
					{
						break;
					}
					lastItemRow--;
				}
			}
			while (row <= lastRow)
			{
				Row dataRow = sheet.aify().bigi(row, true, false, false);
				if (dataRow == null || dataRow.IsEmpty())
				{
					// Empty rows are written as the empty item only when skipping is off.
					if (!settings.GetEnabled())
					{
						writer.Write(emptyItem);
						if (row != lastItemRow)
						{
							writer.Write(',');
						}
						if (indented)
						{
							writer.WriteLine();
						}
					}
				}
				else
				{
					writer.Write(settings.Text + StringPool.Lookup(-187699798));
					if (indented)
					{
						writer.WriteLine();
					}
					// hasField keeps the field separator out of the first written field of each
					// item.
					bool hasField = false;
					for (int column = firstColumn; column <= lastColumn; column++)
					{
						CellEditor cell = dataRow.RequireCell(column);
						if (cell == null || cell.tor())
						{
							// A blank cell yields a field only when GetLocked is set, using the
							// empty-item text as its value.
							if (settings.GetLocked())
							{
								if (hasField)
								{
									if (indented)
									{
										writer.WriteLine(StringPool.Lookup(-187725979));
									}
									else
									{
										writer.Write(StringPool.Lookup(-187725979));
									}
								}
								hasField = true;
								writer.Write(headers[column - firstColumn]);
								writer.Write(StringPool.Lookup(-187763071));
							}
						}
						else if (settings.Verbose)
						{
							if (hasField)
							{
								if (indented)
								{
									writer.WriteLine(StringPool.Lookup(-187725979));
								}
								else
								{
									writer.Write(StringPool.Lookup(-187725979));
								}
							}
							hasField = true;
							// Verbose mode writes every non-blank cell as its escaped display
							// text, whatever its type.
							writer.Write(headers[column - firstColumn]);
							writer.Write(JsonWriter.EscapeString(cell.GetDisplayText()));
						}
						else
						{
							if (hasField)
							{
								if (indented)
								{
									writer.WriteLine(StringPool.Lookup(-187725979));
								}
								else
								{
									writer.Write(StringPool.Lookup(-187725979));
								}
							}
							hasField = true;
							writer.Write(headers[column - firstColumn]);
							// Numbers are written as invariant text, and booleans as one of two
							// pooled words.
							CellKind3 kind = cell.GetValueType();
							if (kind == CellKind3.Number)
							{
								writer.Write(StringConverter.DoubleToInvariantText(cell.GetDouble()));
							}
							else if (kind == CellKind3.Boolean)
							{
								writer.Write(cell.GetBool() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
							}
							else
							{
								string value = cell.GetDisplayText();
								// With a link handling mode set, a linked cell shows the link's
								// path instead of its text, or its formula in Formula mode.
								if (settings.Handle != DisplayMode2.None)
								{
									CellLink link = cell.trx();
									if (link != null)
									{
										value = link.Path;
										if (settings.Handle == DisplayMode2.Formula)
										{
											value = link.ToFormula();
										}
									}
								}
								writer.Write(JsonWriter.EscapeString(value));
							}
						}
					}
					if (indented)
					{
						writer.WriteLine();
					}
					// The closing text differs on the last written row, which controls whether a separator
					// follows the item.
					writer.WriteLine(settings.Text + ((row == lastItemRow) ? StringPool.Lookup(-187720493) : StringPool.Lookup(-187836641)));
				}
				row++;
			}
			writer.Write(']');
			writer.Flush();
		}
	}
}
