using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Represents the collection of cell entries that are filled with the date, the sheet name or the file name.
/// <para>Accepted object types: HeaderInfo2</para>
/// </summary>
internal sealed class EntryCollection4 : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Worksheet2 cells;

    internal EntryCollection4(Worksheet2 cells)
    {
        this.cells = cells;
    }

    /// <summary>
    /// Gets the entry at the specified index.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public HeaderInfo2 this[int index]
    {
        get
        {
            return (HeaderInfo2)InnerList[index];
        }
    }

    /// <summary>
    /// Gets the entry at the specified cell position.
    /// </summary>
    public HeaderInfo2 FindByPosition(int row, int column)
    {
        foreach (HeaderInfo2 entry in this)
        {
            if (entry.Row == row && entry.Column == column)
                return entry;
        }
        return null;
    }

    /// <summary>
    /// Adds a new entry to the collection.
    /// </summary>
    public int AddEntry(int row, int column, EntryKind kind, string format)
    {
        HeaderInfo2 entry = new HeaderInfo2(row, column, kind, format);
        InnerList.Add(entry);
        return InnerList.Count - 1;
    }

    /// <summary>
    /// Writes the current value of each entry into its cell.
    /// </summary>
    public void ResolveEntries()
    {
        foreach (HeaderInfo2 entry in this)
        {
            CellEditor cell = cells[entry.Row, entry.Column];
            switch (entry.Kind)
            {
                case EntryKind.Date:
                    {
                        // An empty or missing format falls back to the default DateTime text for
                        // the current culture.
                        string text = string.IsNullOrEmpty(entry.Format) ? DateTime.Now.ToString() : DateTime.Now.ToString(entry.Format);
                        cell.SetText(text);
                        break;
                    }
                case EntryKind.SheetName:
                    // The name written comes from the worksheet object held by the cells
                    // collection.
                    cell.SetText(cells.workbook.GetName());
                    break;
                case EntryKind.FileName:
                    {
                        string fileName = cells.workbook.GetWorkbook().GetFileName();
                        // With no file name, for example an unsaved workbook, the cell is left
                        // unchanged. Otherwise the name is written without its folder or
                        // extension.
                        if (!string.IsNullOrEmpty(fileName))
                            cell.SetText(Path.GetFileNameWithoutExtension(fileName));
                        break;
                    }
            }
        }
    }
}
