/*
 * Writes a hierarchical report read from a stream into a workbook, and separately lays out
 * radar-chart points. Update picks the content runs whose root name matches the report and loads
 * the report's children map (path to entry list) and order map (path to position). It then builds
 * a new styled table at the start cell, or rebinds an existing run and refreshes every table and
 * single-cell binding tied to it. Both table paths share one layout: paths in position order,
 * multi-value entries stacked down in blocks, single values repeated on every row. RadarGeometry
 * turns a series' values into polar screen points and returns label records for a later drawing
 * pass.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;

/// <summary>
/// Each instance serves one Update call for one report stream and one start cell; children and
/// order are filled by LoadStructure and are null before that.
/// </summary>
internal sealed class SeriesTableWriter
{
    [Tracked] private Workbook workbook;
    [Tracked] private Worksheet3 worksheet;
    private int startRow, startColumn;
    /// <summary>
    /// Content runs of the whole workbook, taken once in the constructor; Update matches the report
    /// against these and CreateTable appends to them.
    /// </summary>
    [Tracked] private SeriesCollection4 runs;
    private AssemblyTreeReport report;
    /// <summary>
    /// Maps a path string to an ArrayList of CategoryEntry objects; table and binding refresh index
    /// it by the path parsed from a column or binding label.
    /// </summary>
    private Hashtable children;
    /// <summary>
    /// Maps a path string to an int position; only the sort order of the positions matters, since
    /// it decides the left-to-right order of paths.
    /// </summary>
    private Hashtable order;
    /// <summary>
    /// Key used when a stored label has no separator, so the label's path alone is matched against
    /// entries whose Key equals this value.
    /// </summary>
    private static readonly string DefaultKey = AssemblyTreeReport.SessionId;

    /// <summary>
    /// Only stores its inputs and builds the report; no cells are written until Update is called.
    /// </summary>
    internal SeriesTableWriter(Stream stream, Workbook book, Worksheet3 sheet, int row, int column)
    {
        workbook = book;
        worksheet = sheet;
        startRow = row;
        startColumn = column;
        runs = book.GetWorksheets().GetContentRuns();
        report = new AssemblyTreeReport(stream, runs.GetNamespaces());
    }

    /// <summary>
    /// Chooses among three outcomes by how many runs share the report's root name: none creates a
    /// new table, one is imported into directly, several are narrowed to the run owning a table or
    /// binding at the start cell. If none of them does, nothing is written.
    /// </summary>
    public void Update(string source)
    {
        // A report without a root cannot be matched to any run, so nothing is loaded or written.
        if (!report.HasRoot())
        {
            return;
        }
        string rootName = report.GetFullName();
        ArrayList matches = new ArrayList();
        foreach (ContentRun run in runs)
        {
            if (run.GetRootName().Equals(rootName))
            {
                matches.Add(run);
            }
        }
        // Must run before CreateTable and ImportInto, because both read children and order through
        // the table and binding code.
        LoadStructure();
        if (matches.Count == 0)
        {
            CreateTable(source);
            return;
        }
        if (matches.Count == 1)
        {
            ImportInto((ContentRun)matches[0], source);
            return;
        }
        // Candidates are tried in list order and the first run with a table or cell binding at the
        // start cell wins.
        ContentRun match = FindRunAt(matches, worksheet, startRow, startColumn);
        if (match != null)
        {
            ImportInto(match, source);
        }
    }

    private void LoadStructure()
    {
        children = report.GetChildren();
        order = report.GetOrder();
    }

    /// <summary>
    /// An existing binding keeps its id and only has its drawing source replaced. Otherwise a new
    /// source is added, its Id is read back by index and stored on a new enabled NestedContent
    /// binding. Either way every table and cell binding of the run is then refreshed with the new
    /// data.
    /// </summary>
    private void ImportInto(ContentRun run, string source)
    {
        if (run.GetBinding() != null)
        {
            int bindingId = run.GetBinding().GetBindingId();
            workbook.GetDrawings().UpdateSource(bindingId, source);
        }
        else
        {
            int index = workbook.GetDrawings().AddSource(source);
            // The id, not the list index, is what tables and cell bindings store, so later
            // refreshes stay linked even if the list order changes.
            int id = workbook.GetDrawings()[index].Id;
            run.SetBinding(new NestedContent(workbook.GetWorksheets(), run));
            run.GetBinding().SetBindingId(id);
            run.GetBinding().SetEnabled(true);
        }
        Refresh(run, workbook.GetWorksheets());
    }

    /// <summary>
    /// Adds a run for the source and creates an empty table on the sheet. The table takes the new
    /// run's binding id, so later imports and refreshes can find it, and then receives its columns
    /// and values.
    /// </summary>
    private void CreateTable(string source)
    {
        int index = runs.AddRun(source, (INameLookup)report);
        ContentRun run = runs[index];
        int tableIndex = worksheet.GetTables().Add();
        Table table = worksheet.GetTables()[tableIndex];
        table.SetBindingId(run.GetBinding().GetBindingId());
        WriteSeriesBlock(run, table);
    }

    /// <summary>
    /// Builds the columns and values of a freshly created table at startRow and startColumn, with
    /// the header on startRow and data from the next row. Paths are visited in ascending order of
    /// their order value. A path with no entries still gets one header-only column. Single values
    /// are repeated on every row, while multi-value entries fill a block of rows after the blocks
    /// of earlier paths.
    /// </summary>
    internal void WriteSeriesBlock(ContentRun run, Table table)
    {
        // Passing null counts every path, because a new table has no existing columns to filter
        // by.
        int rowCount = CountRows(null);
        ArrayList orders = new ArrayList(order.Values);
        ArrayList paths = new ArrayList();
        // Positions are sorted and then each one is matched against the map, so paths come out in
        // ascending position order rather than hash order.
        orders.Sort();
        foreach (int position in orders)
        {
            IDictionaryEnumerator entry = order.GetEnumerator();
            while (entry.MoveNext())
            {
                if (position == (int)entry.Value)
                {
                    paths.Add(entry.Key);
                }
            }
        }

        int columnIndex = 0;
        int dataRow = startRow + 1;
        int column = startColumn;
        // offset is the first data row of the current path's block; previousOffset is where the
        // block before it started, which shared entries reuse.
        int offset = 0;
        int previousOffset = offset;
        for (int i = 0; i < paths.Count; i++)
        {
            string path = (string)paths[i];
            ArrayList entries = (ArrayList)children[path];
            // A path with no entries still gets one column, named from the last segment of its
            // path, so it keeps a visible place in the table.
            if (entries.Count == 0)
            {
                CreateCellForEntry(run, table, path, columnIndex, null);
                columnIndex++;
                column++;
            }
            int maxCount = 0;
            for (int j = 0; j < entries.Count; j++)
            {
                CategoryEntry entry = (CategoryEntry)entries[j];
                CreateCellForEntry(run, table, path, columnIndex, entry);
                ArrayList values = entry.Values;
                // Shared entries never widen the block, so a path's block height comes only from
                // its own multi-value entries.
                if (maxCount < values.Count && !entry.IsShared)
                {
                    maxCount = values.Count;
                }
                if (values.Count > 1)
                {
                    // Shared entries are written at the start of the block of the preceding
                    // multi-value path instead of the current one. Example: path A has 3 values at
                    // rows 0 to 2 and path B starts at row 3. A shared entry under B is written
                    // from row 0 again.
                    int start = entry.IsShared ? previousOffset : offset;
                    for (int k = 0; k < values.Count; k++)
                    {
                        worksheet.GetCells()[dataRow + start + k, column].SetValue(values[k]);
                    }
                }
                else if (values.Count == 1)
                {
                    // A single value is copied onto all rowCount rows so it lines up with every
                    // row of the stacked blocks.
                    for (int k = 0; k < rowCount; k++)
                    {
                        worksheet.GetCells()[dataRow + k, column].SetValue(values[0]);
                    }
                }
                columnIndex++;
                column++;
            }
            // The offset only moves for paths with more than one row of data. Example: a path of 3
            // values moves offset from 0 to 3 and previousOffset to 0. A path of single values
            // leaves both unchanged.
            if (maxCount > 1)
            {
                previousOffset = offset;
                offset += maxCount;
            }
        }

        // Header texts come from the column values, so this has to run after every column has been
        // inserted.
        for (int i = 0; i < table.GetColumns().Count; i++)
        {
            worksheet.GetCells()[startRow, i + startColumn].SetText(table.GetColumns()[i].GetValue());
        }
        table.SetFirstRow(startRow);
        table.SetFirstColumn(startColumn);
        // The last row is startRow plus rowCount, because the header takes startRow itself.
        table.SetLastRow(startRow + rowCount);
        table.SetLastColumn(startColumn + table.GetColumns().Count - 1);
        table.EnsureFilter().SetRange(ToReferenceText(table), false);
        table.SetTableStyleKind(BuiltInTableStyle.TableStyleMedium2);
        table.StyleKind = CellKind5.BuiltIn;
        worksheet.AutoFitColumns(table.GetFirstRow(), table.GetFirstColumn(), table.GetLastRow(), table.GetLastColumn());
    }

    /// <summary>
    /// Returns the number of data rows a table needs: the sum of the block heights of all paths
    /// with more than one row, or the largest single entry if that is larger. With placements
    /// given, only paths and entry keys already present as table columns count. Example: path A
    /// holds entries of 3 and 1 values and path B one of 2 values. The total is 3 + 2 = 5 and the
    /// largest entry is 3, so 5 is returned.
    /// </summary>
    private int CountRows(Hashtable placements)
    {
        int total = 0;
        int maxCount = 0;
        ArrayList paths = new ArrayList(children.Keys);
        // Paths are taken in string order here, which does not affect the result, since only sums
        // and maxima are computed.
        paths.Sort();
        for (int i = 0; i < paths.Count; i++)
        {
            string path = (string)paths[i];
            if (placements == null || placements.Contains(path))
            {
                ArrayList entries = (ArrayList)children[path];
                int count = 0;
                for (int j = 0; j < entries.Count; j++)
                {
                    CategoryEntry entry = (CategoryEntry)entries[j];
                    // Only entries longer than the current count are looked at; shorter ones
                    // cannot change either the count or the maximum.
                    if (count < entry.Values.Count)
                    {
                        if (placements != null)
                        {
                            ArrayList placed = (ArrayList)placements[path];
                            bool found = false;
                            foreach (PlacementEntry placement in placed)
                            {
                                if (entry.Key.Equals(placement.Key))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // An entry with no column in the table takes no rows.
                                continue;
                            }
                        }
                        // A shared entry can raise maxCount but never the path's own block height,
                        // which matches how the writers place shared values.
                        if (!entry.IsShared)
                        {
                            count = entry.Values.Count;
                        }
                        if (maxCount < entry.Values.Count)
                        {
                            maxCount = entry.Values.Count;
                        }
                    }
                }
                // Paths whose entries hold at most one value add nothing to the total, because
                // their values are repeated instead of stacked.
                if (count > 1)
                {
                    total += count;
                }
            }
        }
        return Math.Max(total, maxCount);
    }

    /// <summary>
    /// Appends the new column at the end of the table's current columns.
    /// </summary>
    internal static Cell CreateCellForEntry(ContentRun run, Table table, string path, int index, CategoryEntry entry)
    {
        return CreateCell(run, table, path, index, entry, table.GetColumns().Count);
    }

    /// <summary>
    /// Builds one table column and inserts it at position. A non-shared entry with a non-empty key
    /// names the column by its key and stores the path joined to the key by a separator. Any other
    /// case uses the last path segment and the bare path. The stored label is what RefreshTables
    /// and RefreshCellBindings later split back into path and key.
    /// </summary>
    internal static Cell CreateCell(ContentRun run, Table table, string path, int index, CategoryEntry entry, int position)
    {
        string name, label, fullPath;
        if (entry != null && entry.Key.Length > 0 && !entry.IsShared)
        {
            label = entry.Key;
            name = label;
            fullPath = path + StringPool.Lookup(-187856270) + entry.Key;
        }
        else
        {
            label = path.Substring(path.LastIndexOf('/') + 1);
            name = label;
            fullPath = path;
        }
        int suffix = 0;
        string baseName = name;
        // Column names must be unique in the table, so numbered suffixes are tried starting at 2.
        // Example: if "Price" exists, the column becomes "Price2", and "Price3" if that is also
        // taken.
        while (table.GetColumns().Find(name) != null)
        {
            suffix++;
            name = baseName + (suffix + 1).ToString();
        }
        Cell column = new Cell(table.GetColumns(), name, index);
        // The group name keeps the unsuffixed label even when the column name itself needed a
        // suffix.
        column.SetGroupName(label);
        column.SetComment(new RowInfo());
        // Storing the run id on the column is what lets BelongsToRun and the refresh code tie this
        // table back to the run.
        column.GetComment().SetIndex(run.GetId());
        // Only the one data type compared here marks a column as Integer; all other columns,
        // including header-only ones with a null entry, are marked as String.
        if (entry != null && entry.DataType != null && entry.DataType == StringPool.Lookup(-187856315))
        {
            column.GetComment().SetOwner(ElementOwner.Integer);
        }
        else
        {
            column.GetComment().SetOwner(ElementOwner.String);
        }
        column.GetComment().SetLabel(fullPath);
        table.GetColumns().Insert(position, column);
        return column;
    }

    /// <summary>
    /// Builds the address text of the table's range for its filter.
    /// </summary>
    internal static string ToReferenceText(Table table)
    {
        CellRange6 range = default(CellRange6);
        range.FirstRow = table.GetFirstRow();
        range.FirstColumn = table.GetFirstColumn();
        range.LastRow = table.GetLastRow();
        // A table with only a header row is widened by one row in the returned text, so the filter
        // range always spans at least two rows. Example: first and last row both 5 give rows 5 to
        // 6. The table itself is left unchanged.
        if (table.GetLastRow() - table.GetFirstRow() == 0)
        {
            range.LastRow++;
        }
        range.LastColumn = table.GetLastColumn();
        return range.ToAddress();
    }

    /// <summary>
    /// Tables are refreshed before single-cell bindings; both read the children map loaded by
    /// Update.
    /// </summary>
    private void Refresh(ContentRun run, Workbook3 sheets)
    {
        RefreshTables(run, sheets);
        RefreshCellBindings(run, sheets);
    }

    /// <summary>
    /// For each cell binding of the run on any sheet, splits its label into path and key and clears
    /// the cell. It then moves the binding to the run's current binding id and writes the first
    /// value of the entry with that key, typed by the binding's owner. If several entries match,
    /// the later one overwrites the cell.
    /// </summary>
    private void RefreshCellBindings(ContentRun run, Workbook3 sheets)
    {
        foreach (Worksheet3 sheet in sheets)
        {
            foreach (ObjectRecord binding in sheet.GetCellBindings())
            {
                // Bindings without a mapping or row info carry no run id and are skipped.
                if (binding.GetMapping() == null || binding.GetMapping().GetRowInfo() == null)
                {
                    continue;
                }
                RowInfo info = binding.GetMapping().GetRowInfo();
                if (info.GetIndex() != run.GetId())
                {
                    continue;
                }
                string path, key;
                // The key starts two characters after the separator match; a label without a
                // separator is a whole path and is matched with DefaultKey.
                int separator = info.GetLabel().LastIndexOf(StringPool.Lookup(-187856270));
                if (separator >= 0)
                {
                    path = info.GetLabel().Substring(0, separator);
                    key = info.GetLabel().Substring(separator + 2);
                }
                else
                {
                    path = info.GetLabel();
                    key = DefaultKey;
                }
                CellEditor cell = sheet.GetCells().GetCellByName(binding.GetCellName());
                // The cell is cleared first, so it stays empty when no entry matches the key or
                // the path is absent from the report.
                cell.SetText((string)null);
                binding.SetBindingId(run.GetBinding().GetBindingId());
                ArrayList entries = (ArrayList)children[path];
                if (entries != null && entries.Count > 0)
                {
                    foreach (CategoryEntry entry in entries)
                    {
                        // String equality here is by value, so the key from the label matches an
                        // entry key with the same text.
                        if (entry.Key == key && entry.Values.Count > 0)
                        {
                            object value = ConvertValue((string)entry.Values[0], info.GetOwner());
                            cell.SetValue(value);
                            ApplyFormat(cell, value, info.GetOwner());
                            // Autofit is applied one cell at a time, with merged cells included,
                            // only when the run asks for it.
                            if (run.IsAutoFit())
                            {
                                LayoutOptions options = new LayoutOptions();
                                options.IncludeMerged = true;
                                options.SetOnlyAuto(true);
                                sheet.AutoFit(cell.GetRow(), cell.GetColumn(), cell.GetRow(), cell.GetColumn(), options);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rewrites each table on every sheet that belongs only to the run. Columns are kept: their
    /// stored labels tell which entry goes where. The body is cleared and rows below are pushed
    /// down if the table grows. The table is then resized and refiltered, and values are rewritten
    /// using the same stacking as WriteSeriesBlock.
    /// </summary>
    private void RefreshTables(ContentRun run, Workbook3 sheets)
    {
        foreach (Worksheet3 sheet in sheets)
        {
            foreach (Table table in sheet.GetTables())
            {
                if (!BelongsToRun(table, run))
                {
                    continue;
                }

                // Maps a path to a list of PlacementEntry objects, each holding the column, its
                // key and the column's position within the table.
                Hashtable placements = new Hashtable();
                for (int i = 0; i < table.GetColumns().Count; i++)
                {
                    Cell column = table.GetColumns()[i];
                    if (column.GetComment() != null)
                    {
                        string path, key;
                        int separator = column.GetComment().GetLabel().LastIndexOf(StringPool.Lookup(-187856270));
                        if (separator >= 0)
                        {
                            path = column.GetComment().GetLabel().Substring(0, separator);
                            key = column.GetComment().GetLabel().Substring(separator + 2);
                        }
                        else
                        {
                            path = column.GetComment().GetLabel();
                            key = DefaultKey;
                        }
                        if (placements[path] == null)
                        {
                            placements[path] = new ArrayList();
                        }
                        ((ArrayList)placements[path]).Add(new PlacementEntry(column, key, i));
                    }
                }

                // Counts only entries that already have a column, so keys new in the report do not
                // add rows.
                int rowCount = CountRows(placements);
                // Clears only the body, keeping the header row and totals row when the table has
                // them.
                sheet.GetCells().ClearRange(table.GetFirstRow() + (table.HasHeaderRow() ? 1 : 0), table.GetFirstColumn(), table.GetLastRow() - (table.HasTotalsRow() ? 1 : 0), table.GetLastColumn());
                int occupiedRow = -1;
                // New last row is the first row plus any header row, plus rowCount minus one, plus
                // any totals row. Example: first row 2 with a header, 4 data rows and no totals
                // gives 2 + 1 + 3 = 6. With rowCount 0, the table keeps a single body row.
                int lastRow = table.GetFirstRow() + (table.HasHeaderRow() ? 1 : 0) + (rowCount > 0 ? rowCount - 1 : 0) + (table.HasTotalsRow() ? 1 : 0);
                // When the table grows, the rows it would cover below its current end are scanned,
                // within its columns, for the first non-blank cell.
                if (lastRow > table.GetLastRow())
                {
                    CellItem rows = sheet.GetCells().GetRowStore().Rows.GetRange(table.GetLastRow() + 1, lastRow, false);
                    CellValue2 cellValue = new CellValue2();
                    // Scanning stops at the first row where a non-blank cell is found, which sets
                    // occupiedRow.
                    while (rows.IsReady())
                    {
                        ValueBuffer row = rows.GetCurrent();
                        Cursor cursor = row.ResolveRange(table.GetFirstColumn(), table.GetLastColumn(), false);
                        if (cursor != null)
                        {
                            while (true)
                            {
                                int index = cursor.Next();
                                if (index >= 0)
                                {
                                    if (row.Extract(index, cellValue, 7).GetKind() == CellKind3.Blank)
                                    {
                                        continue;
                                    }
                                    occupiedRow = row.Capacity();
                                }
                                break;
                            }
                        }
                        if (occupiedRow != -1)
                        {
                            break;
                        }
                    }
                }
                // If anything was found in the rows the table will grow into, rows are inserted
                // there so that content moves down instead of being overwritten.
                if (occupiedRow > -1)
                {
                    sheet.GetCells().InsertRows(occupiedRow, lastRow - occupiedRow + 1, true);
                }
                table.SetBindingId(run.GetBinding().GetBindingId());
                RangeFormat format = new RangeFormat();
                // Header presence and the protected flag travel with the resize options; the range
                // always runs from the current first cell to the new last row.
                format.IsLocked = table.HasHeaderRow();
                format.IsProtected = true;
                table.ResizeRangeWithOptions(table.GetFirstRow(), table.GetFirstColumn(), lastRow, table.GetLastColumn(), format);
                // The filter is set after the resize, so its range reflects the new bounds.
                table.EnsureFilter().SetRange(ToReferenceText(table), false);

                if (rowCount > 0)
                {
                    ArrayList orders = new ArrayList(order.Values);
                    ArrayList paths = new ArrayList();
                    orders.Sort();
                    foreach (int position in orders)
                    {
                        IDictionaryEnumerator orderEntry = order.GetEnumerator();
                        while (orderEntry.MoveNext())
                        {
                            if (position == (int)orderEntry.Value)
                            {
                                paths.Add(orderEntry.Key);
                            }
                        }
                    }

                    int dataRow = table.GetFirstRow() + 1;
                    int firstColumn = table.GetFirstColumn();
                    int offset = 0;
                    int previousOffset = offset;
                    // Same block layout as WriteSeriesBlock, but paths without columns are skipped
                    // and values go to each placement's own column. Because skipped paths and
                    // unplaced entries never raise maxCount, blocks stay in step with the reduced
                    // rowCount.
                    for (int i = 0; i < paths.Count; i++)
                    {
                        string path = (string)paths[i];
                        ArrayList placed = (ArrayList)placements[path];
                        if (placed == null)
                        {
                            continue;
                        }
                        ArrayList entries = (ArrayList)children[path];
                        int maxCount = 0;
                        for (int j = 0; j < entries.Count; j++)
                        {
                            CategoryEntry entry = (CategoryEntry)entries[j];
                            PlacementEntry placement = null;
                            foreach (PlacementEntry candidate in placed)
                            {
                                if (entry.Key.Equals(candidate.Key))
                                {
                                    placement = candidate;
                                    break;
                                }
                            }
                            if (placement == null)
                            {
                                continue;
                            }
                            ArrayList values = entry.Values;
                            if (maxCount < values.Count && !entry.IsShared)
                            {
                                maxCount = values.Count;
                            }
                            Cell column = placement.Column;
                            // The target column comes from the column's position inside the table,
                            // not from the entry's position in the report.
                            int targetColumn = firstColumn + placement.Offset;
                            if (values.Count > 1)
                            {
                                // Shared entries again start at the previous block; see
                                // WriteSeriesBlock for a worked example.
                                int start = entry.IsShared ? previousOffset : offset;
                                for (int k = 0; k < values.Count; k++)
                                {
                                    CellEditor cell = sheet.GetCells()[dataRow + start + k, targetColumn];
                                    object value = ConvertValue((string)values[k], column.GetComment().GetOwner());
                                    cell.SetValue(value);
                                    ApplyFormat(cell, value, column.GetComment().GetOwner());
                                }
                            }
                            else if (values.Count == 1)
                            {
                                // A single value is converted once and then written with its
                                // format on every data row.
                                object value = ConvertValue((string)values[0], column.GetComment().GetOwner());
                                for (int k = 0; k < rowCount; k++)
                                {
                                    CellEditor cell = sheet.GetCells()[dataRow + k, targetColumn];
                                    cell.SetValue(value);
                                    ApplyFormat(cell, value, column.GetComment().GetOwner());
                                }
                            }
                        }
                        if (maxCount > 1)
                        {
                            previousOffset = offset;
                            offset += maxCount;
                        }
                    }
                }

                // Autofit here uses the table bounds after the resize and covers the whole table,
                // without the merged-cell option used for single bindings.
                if (run.IsAutoFit())
                {
                    LayoutOptions options = new LayoutOptions();
                    options.SetOnlyAuto(true);
                    sheet.AutoFit(table.GetFirstRow(), table.GetFirstColumn(), table.GetLastRow(), table.GetLastColumn(), options);
                }
            }
        }
    }

    /// <summary>
    /// Turns report text into a typed cell value by the column or binding owner type. Any exception
    /// from parsing, including ParseInteger's FormulaException, falls back to the raw text, so a
    /// bad number is kept as a string rather than stopping the refresh. Null text stays null.
    /// </summary>
    private static object ConvertValue(string text, ElementOwner type)
    {
        if (text == null)
        {
            return null;
        }
        object value = null;
        try
        {
            switch (type)
            {
                case ElementOwner.Integer:
                case ElementOwner.Int:
                case ElementOwner.Long:
                case ElementOwner.Short:
                case ElementOwner.Byte:
                case ElementOwner.UnsignedInt:
                case ElementOwner.UnsignedShort:
                    value = ParseInteger(text);
                    break;
                case ElementOwner.Decimal:
                case ElementOwner.Double:
                case ElementOwner.Float:
                    value = ColorCodec.ParseDouble(text);
                    break;
                case ElementOwner.DateTime:
                case ElementOwner.Date:
                    value = TextHelper.ParseTimestamp(text);
                    break;
                case ElementOwner.Boolean:
                    value = ColorCodec.ParseBoolean(text);
                    break;
                case ElementOwner.String:
                    // Two replacements rewrite line breaks, the second turning carriage returns
                    // into line feeds; ApplyFormat later checks for line feeds to turn on
                    // wrapping.
                    value = text.Replace(StringPool.Lookup(-187751704), StringPool.Lookup(-187721542)).Replace('\r', '\n');
                    break;
                default:
                    value = text;
                    break;
            }
        }
        catch
        {
            value = text;
        }
        return value;
    }

    /// <summary>
    /// Works on a copy of the cell's style and applies it back with a flag set naming the changed
    /// part. Strings containing a line feed get wrapping turned on. DateTime and Date values get a
    /// built-in number format only when the cell has neither a number format nor a custom format.
    /// </summary>
    private static void ApplyFormat(CellEditor cell, object value, ElementOwner type)
    {
        CellFormat7 style = cell.GetStyleCopy();
        if (type == ElementOwner.String && value != null)
        {
            string text = (string)value;
            // Wrapping is only switched on, never off, and only when it is not already set.
            if (!style.IsTextWrapped() && text.IndexOf('\n') > -1)
            {
                style.SetTextWrapped(true);
                FlagSet4 wrapFlags = new FlagSet4();
                wrapFlags.Flag19(true);
                cell.ApplyStyle(style, wrapFlags);
            }
        }
        // An existing number or custom format is left alone, so formats the user chose survive a
        // refresh.
        if (style.GetNumber() == 0 && string.IsNullOrEmpty(style.GetCustom()))
        {
            bool changed = true;
            if (type == ElementOwner.DateTime)
            {
                style.SetNumber(22);
            }
            else if (type == ElementOwner.Date)
            {
                style.SetNumber(14);
            }
            else
            {
                changed = false;
            }
            if (changed)
            {
                FlagSet4 numberFlags = new FlagSet4();
                numberFlags.Flag14(true);
                cell.ApplyStyle(style, numberFlags);
            }
        }
    }

    /// <summary>
    /// A table belongs to a run only if it has at least one annotated column and every annotated
    /// column belongs to the run. A single foreign column excludes the table.
    /// </summary>
    private static bool BelongsToRun(Table table, ContentRun run)
    {
        bool matches = false;
        foreach (Cell column in table.GetColumns())
        {
            if (column.GetComment() == null)
            {
                continue;
            }
            if (column.GetComment().GetIndex() != run.GetId())
            {
                return false;
            }
            matches = true;
        }
        return matches;
    }

    /// <summary>
    /// Looks for the first candidate run that owns, on this sheet, either a table containing the
    /// cell or a cell binding whose cell name is that cell. Tables are checked before bindings for
    /// each run, and null means no candidate is placed there.
    /// </summary>
    private static ContentRun FindRunAt(ArrayList candidates, Worksheet3 sheet, int row, int column)
    {
        foreach (ContentRun run in candidates)
        {
            foreach (Table table in sheet.GetTables())
            {
                // A table matches only when it belongs to the run and contains the start cell.
                if (BelongsToRun(table, run) && table.GetBounds().Contains(row, column))
                {
                    return run;
                }
            }
            // A binding matches only when it carries this run's id and its stored cell name equals
            // the name built from the row and column.
            foreach (ObjectRecord binding in sheet.GetCellBindings())
            {
                if (binding.GetMapping() != null && binding.GetMapping().GetRowInfo() != null && binding.GetMapping().GetRowInfo().GetIndex() == run.GetId() && binding.GetCellName().Equals(DateConverter3.ToCellName(row, column)))
                {
                    return run;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Parses an integer as an int, raising FormulaException for magnitudes past the int range.
    /// Texts of up to nine characters, or ten including a minus sign, are parsed directly. Longer
    /// texts drop leading zeros after any sign. The remaining digits are parsed when there are
    /// fewer than ten of them, or when they do not sort above the digits of the int limit. Example:
    /// "-0000000005" strips to "5" and returns -5.
    /// </summary>
    private static int ParseInteger(string text)
    {
        if (text.Length < 10)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
        int limit, start;
        if (text[0] == '-')
        {
            if (text.Length == 10)
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            limit = int.MinValue;
            start = 1;
        }
        else
        {
            limit = int.MaxValue;
            start = 0;
        }
        if (text[start] == '0')
        {
            start++;
            for (; start < text.Length; start++)
            {
                if (text[start] != '0')
                {
                    break;
                }
            }
        }
        // With both strings ten digits long, text comparison matches numeric order. Example:
        // "2147483648" sorts after "2147483647", so the exception is thrown rather than parsed.
        if (text.Length - start < 10 || text.Substring(start).CompareTo(limit.ToString().TrimStart('-')) <= 0)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856297));
    }
}

/// <summary>
/// Holds only static helpers; no instance state is used.
/// </summary>
internal struct RadarGeometry
{
    /// <summary>
    /// Computes screen positions for one series of a radar chart and draws it. Points go around the
    /// center of bounds, starting at the top and stepping clockwise, or counter-clockwise if the
    /// category axis is reversed. A data point that is missing or read-only leaves a gap in the
    /// line, and its slot in the outline sits at the center. Returns object[5] label records
    /// (series index, point index, label position, category axis, radius) for DrawRadialPoints.
    /// </summary>
    internal static System.Collections.ArrayList LayoutRadialPoints(Canvas canvas, Series series, Rectangle bounds, int count)
    {
        ValueAxis valueAxis;
        ShapeNode3 point;
        int i;
        double angle;
        ChartArea area = series.GetChartArea();
        ValueAxis categoryAxis;

        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            categoryAxis = area.GetCategoryAxis();
            valueAxis = area.GetValueAxis();
        }
        else
        {
            categoryAxis = area.GetSecondaryCategoryAxis();
            valueAxis = area.GetSecondaryValueAxis();
        }

        SeriesCollection allSeries = area.GetSeries();

        // The radius comes from the width alone, so bounds is expected to be square for the chart
        // to fit.
        double centerX = bounds.X + bounds.Width / 2d, centerY = bounds.Y + bounds.Height / 2d, radius = bounds.Width / 2d;
        // Equal angle between neighbouring categories; with count 0 the loop never runs and empty
        // lists are drawn.
        double step = 6.283185307179586 / count;

        ArrayList resultsArr = new ArrayList();

        int seriesIndex = series.GetIndex();
        ArrayList points = new ArrayList();
        IntList indexes = new IntList();
        ArrayList outline = new ArrayList();
        DataPointCollection dataPoints = series.GetPoints();
        angle = 1.5707963267948966;

        for (i = 0; i < count; i++)
        {
            point = dataPoints.GetPoint(i);
            if (point != null && !point.GetIsReadOnly())
            {
                // Distance from the axis minimum, or from the maximum when the value axis is
                // reversed, scaled to the radius by the axis span. Example: min 0, max 10, radius
                // 100 and a value of 5 give distance 50, placed 50 units above the center for the
                // first point.
                double value = valueAxis.IsReversed() ? Math.Abs(valueAxis.GetMaximum() - point.GetOpacity()) : Math.Abs(point.GetOpacity() - valueAxis.GetMinimum());
                double distance = radius * value / (valueAxis.GetMaximum() - valueAxis.GetMinimum());
                double x = centerX + distance * Math.Cos(angle);
                // Subtracting the sine turns the math angle into screen coordinates, where y grows
                // downward.
                double y = centerY - distance * Math.Sin(angle);
                PointF location = new PointF((float)x, (float)y);
                points.Add(location);
                indexes.Add(i);
                outline.Add(location);
                point.GetFillFormat().SetCenter((float)x, (float)y);
                point.GetLineFormat();
                SizeF labelSize = CellRenderer3.MeasureCell(canvas, categoryAxis, allSeries, seriesIndex, i, (int)radius);
                // The label is pushed outward past the point by half its width plus half its
                // height, so it sits beyond the marker.
                double labelDistance = distance + labelSize.Width / 2f + labelSize.Height / 2f;
                double labelX = centerX + labelDistance * Math.Cos(angle);
                double labelY = centerY - labelDistance * Math.Sin(angle);
                // Labels whose position falls outside the chart area are dropped and never drawn.
                if (labelX > 0d && labelY > 0d && labelX < area.Width && labelY < area.Height)
                {
                    object[] label = new object[5];
                    label[0] = seriesIndex;
                    label[1] = i;
                    label[2] = new PointF((float)labelX, (float)labelY);
                    label[3] = categoryAxis;
                    label[4] = radius;
                    resultsArr.Add(label);
                }
            }
            else
            {
                points.Add(null);
                indexes.Add(i);
                outline.Add(new PointF((float)centerX, (float)centerY));
            }

            // After the last category, point 0 is added again at the starting angle, so the
            // connected line closes back to the first point or leaves a gap if that point is
            // missing.
            if (i == count - 1)
            {
                point = dataPoints.GetPoint(0);
                if (point != null && !point.GetIsReadOnly())
                {
                    double firstValue = valueAxis.IsReversed() ? Math.Abs(valueAxis.GetMaximum() - point.GetOpacity()) : Math.Abs(point.GetOpacity() - valueAxis.GetMinimum());
                    double firstDistance = radius * firstValue / (valueAxis.GetMaximum() - valueAxis.GetMinimum());
                    double firstX = centerX + firstDistance * Math.Cos(1.5707963267948966);
                    double firstY = centerY - firstDistance * Math.Sin(1.5707963267948966);
                    PointF first = new PointF((float)firstX, (float)firstY);
                    points.Add(first);
                    indexes.Add(0);
                }
                else
                {
                    points.Add(null);
                    indexes.Add(0);
                }
            }

            if (categoryAxis.IsReversed())
            {
                angle += step;
            }
            else
            {
                angle -= step;
            }
        }

        // Filled radar charts use the outline list, which has no closing duplicate and holds the
        // center for missing points; other types draw lines through points, with nulls as gaps.
        if (series.GetChartType() != ChartType2.RadarFilled)
        {
            ArcRenderer.DrawConnectedLines(canvas, series, points, indexes, bounds);
        }
        else
        {
            FillPolygon(canvas, outline, series);
        }

        return resultsArr;
    }

    /// <summary>
    /// Draws the labels returned by LayoutRadialPoints in list order, reading each object[5] record
    /// in the slot order it was built with. The stored radius is converted to an int size with
    /// Convert.ToInt32, which rounds rather than truncates.
    /// </summary>
    internal static void DrawRadialPoints(Canvas canvas, ChartArea area, ArrayList labels)
    {
        for (int i = 0; i < labels.Count; i++)
        {
            object[] label = (object[])labels[i];
            int seriesIndex = (int)label[0];
            int pointIndex = (int)label[1];
            PointF location = (PointF)label[2];
            ValueAxis axis = (ValueAxis)label[3];
            int size = Convert.ToInt32(label[4]);
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            ArcRenderer.DrawDataLabel(canvas, axis, seriesIndex, pointIndex, location, size);
        }
    }

    /// <summary>
    /// Builds one polygon path from the outline and assigns it to both the series fill and its
    /// outline. Each data point also gets a zero-size bound at its corner, which works because
    /// outline index i is data point i. Fewer than two locations leave the series unchanged.
    /// </summary>
    private static void FillPolygon(Canvas canvas, System.Collections.IList locations, Series series)
    {
        if (locations.Count <= 1)
            return;

        PointF[] corners = new PointF[locations.Count];
        ExportHelper.ClearPoints(corners);

        for (int i = 0; i < locations.Count; i++)
        {
            ShapeNode3 point;
            PointF location = (PointF)locations[i];
            corners[i] = location;
            point = series.GetPoints().GetPoint(i);

            if (point != null)
            {
                point.SetBounds(new RectangleF(location.X, location.Y, 0f, 0f));
            }
        }

        var path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddPolygon(corners);

        series.GetFillArea().SetPath(path);
        series.GetOutline().SetPath(path);
    }
}
