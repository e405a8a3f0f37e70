/*
 * Keeps the ordered series items of one chart owner and builds them from formula text.
 * AddFormulaEntry parses the text into a CellExpression and adds either one item or, for a single
 * resolvable multi-cell range, one item per column or row through AddFromRange, which can use
 * header cells for names and categories. Items added through AddInternal first get per-chart-type
 * defaults, which depend on how many items are already present; AddItem, InsertItem and
 * CopyItemsFrom append without them. Other members read and write category data per axis, set
 * names from formulas, walk every formula with a visitor, and widen ranges that match a table's
 * rows.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

/// <summary>
/// Represents the ordered collection of chart series items.
/// <para>Accepted object types: ElementSpec</para>
/// </summary>
internal sealed class ItemCollection6 : CollectionBase
{
    /// <summary>
    /// The chart that owns these items; it supplies the worksheet, workbook, chart type and groups,
    /// and is passed to each new CellExpression and ElementSpec context.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartItem owner;

    internal ItemCollection6(ChartItem owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Gets the worksheet of the owning chart.
    /// </summary>
    internal Worksheet3 GetRange()
    {
        // Only forwards to the owner, so the result follows whatever worksheet the owning chart
        // reports at the time of the call.
        return owner.GetWorksheet();
    }

    /// <summary>
    /// Gets the workbook of the owning chart.
    /// </summary>
    internal Workbook3 GetDocumentSource()
    {
        return owner.GetWorkbook();
    }

    /// <summary>
    /// Gets the item at the specified index.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ElementSpec this[int index]
    {
        get
        {
            // The cast throws if something other than an ElementSpec was stored in the list; an
            // index out of range throws from the inner list.
            return (ElementSpec)InnerList[index];
        }
    }

    /// <summary>
    /// Gets the item with the specified id.
    /// </summary>
    public ElementSpec FindById(int id)
    {
        // Ids are reassigned from sort order before the search, so an id means a rank in that
        // order, not an insertion position; ids stored earlier may point at a different item after
        // this call.
        RenumberItems();
        // Returns the first match, or null when no item carries the id, for example any negative
        // id or one of Count or more.
        foreach (ElementSpec item in InnerList)
        {
            if (item.GetId() == id)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Reindexes the items in sort order.
    /// </summary>
    internal void RenumberItems()
    {
        // Each item is wrapped in an OrderedItemKey so the sort uses that key's comparison; the
        // list itself is not reordered, only the ids change.
        ArrayList keys = new ArrayList();
        foreach (object item in InnerList)
        {
            keys.Add(new OrderedItemKey((ElementSpec)item));
        }
        keys.Sort();
        // After sorting, the item with the lowest key gets id 0 and the next one 1, so ids always
        // run 0 to Count - 1 with no gaps.
        for (int i = 0; i < keys.Count; i++)
        {
            ((OrderedItemKey)keys[i]).GetSource().SetId(i);
        }
    }

    /// <summary>
    /// Gets a sorted list of entries.
    /// </summary>
    internal ArrayList GetSortedItems()
    {
        // The returned list holds SeriesEntry wrappers in sorted order, not the items themselves;
        // the inner list keeps its order.
        ArrayList entries = new ArrayList();
        foreach (object item in InnerList)
        {
            entries.Add(new SeriesEntry((ElementSpec)item));
        }
        entries.Sort();
        return entries;
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    public void RemoveItemAt(int index)
    {
        // Removes directly from the inner list, so the ids of the remaining items are not
        // renumbered until RenumberItems runs again.
        InnerList.RemoveAt(index);
    }

    /// <summary>
    /// Removes the specified range of items from the collection.
    /// </summary>
    internal void DeleteRange(int index, int count)
    {
        InnerList.RemoveRange(index, count);
    }

    /// <summary>
    /// Gets the category data of the first item on the primary axis.
    /// </summary>
    public string GetFirstValue()
    {
        // Primary-axis items are those for which IsOnSecondaryAxis returns false; the first such
        // item in list order supplies the value.
        foreach (ElementSpec item in this)
        {
            if (!item.IsOnSecondaryAxis())
                return item.GetCategoryData();
        }
        // An empty collection, or one with only secondary-axis items, yields an empty string
        // rather than null.
        return string.Empty;
    }

    /// <summary>
    /// Sets the category data of all items on the primary axis.
    /// </summary>
    public void SetSelectedValue(string value)
    {
        // The value is trimmed once and the same text is given to every primary-axis item; Trim is
        // called on it, so a null value throws before any item changes.
        string trimmed = value.Trim();
        foreach (ElementSpec item in this)
        {
            if (!item.IsOnSecondaryAxis())
                item.SetCategoryData(trimmed);
        }
    }

    /// <summary>
    /// Assigns a copy of the expression as category of all items on the primary axis.
    /// </summary>
    internal void AssignFormula(CellExpression expression)
    {
        // Secondary-axis items are skipped and keep their own category expression.
        foreach (ElementSpec item in this)
        {
            if (item.IsOnSecondaryAxis())
                continue;
            // Each item gets its own copy bound to the owning chart, so items do not share one
            // expression object and a later change to one item's category leaves the others alone.
            CellExpression copy = new CellExpression(owner);
            copy.CopyFrom(expression);
            item.SetCategoryExpression(copy);
        }
    }

    /// <summary>
    /// Gets the category data of the first item on the secondary axis.
    /// </summary>
    public string GetSelectedValue()
    {
        // Mirror of GetFirstValue for the secondary axis: the first secondary item in list order
        // wins, and an empty string is returned when there is none.
        foreach (ElementSpec item in this)
        {
            if (item.IsOnSecondaryAxis())
                return item.GetCategoryData();
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets the category data of all items on the secondary axis.
    /// </summary>
    public void ApplyValueToSelected(string value)
    {
        // The trimmed text goes to every secondary-axis item; primary items keep their category
        // data.
        string trimmed = value.Trim();
        foreach (ElementSpec item in this)
        {
            if (item.IsOnSecondaryAxis())
                item.SetCategoryData(trimmed);
        }
    }

    /// <summary>
    /// Called before the item is appended, so InnerList.Count is the zero-based position the new
    /// item will take; every default here depends on that position and on the owner's chart type.
    /// </summary>
    private void ApplyTypeDefaults(ElementSpec item)
    {
        switch (owner.GetBuildOptions())
        {
            // For high-low-close stock charts every item loses its line, and the third item (two
            // already present) also gets a solid black fill.
            case BuildOptions.StockHighLowClose:
                item.GetLine().SetVisible(false);
                if (InnerList.Count == 2)
                {
                    item.GetFill().SetPattern(PatternType.Solid);
                    item.GetFill().SetForegroundColor(Color.Black);
                    item.GetFill().SetBackgroundColor(Color.Black);
                }
                break;
            case BuildOptions.StockOpenHighLowClose:
                item.GetLine().SetVisible(false);
                break;
            // Every item first loses its line and fill; the branches below then place it by
            // position and may turn its fill back on.
            case BuildOptions.StockVolumeHighLowClose:
                item.GetLine().SetVisible(false);
                item.GetFill().SetPattern(PatternType.None);
                // The first item goes to group 0 with index 3; items at positions 1 and 2 go to
                // group 1 with index 0 and 1; the item at position 3 joins group 1 with a solid
                // black fill and index 2. Items from position 4 on keep only the hidden line and
                // empty fill.
                if (InnerList.Count == 0)
                {
                    item.SetGroup(owner.Groups[0]);
                    item.SetIndex(3);
                    return;
                }
                if (InnerList.Count < 3)
                {
                    item.SetGroup(owner.Groups[1]);
                    item.SetIndex(InnerList.Count - 1);
                    return;
                }
                if (InnerList.Count == 3)
                {
                    item.SetGroup(owner.Groups[1]);
                    item.GetFill().SetPattern(PatternType.Solid);
                    item.GetFill().SetForegroundColor(Color.Black);
                    item.GetFill().SetBackgroundColor(Color.Black);
                    item.SetIndex(InnerList.Count - 1);
                }
                break;
            case BuildOptions.StockVolumeOpenHighLowClose:
                // The first item goes to group 0 with index 4 and keeps its line and fill.
                if (InnerList.Count == 0)
                {
                    item.SetGroup(owner.Groups[0]);
                    item.SetIndex(4);
                    return;
                }
                // Positions 1 to 4 go to group 1 with hidden line, no fill, scale 100 and index 0
                // to 3; from position 5 on nothing is changed.
                if (InnerList.Count < 5)
                {
                    item.GetLine().SetVisible(false);
                    item.GetFill().SetPattern(PatternType.None);
                    item.SetGroup(owner.Groups[1]);
                    item.SetScale((short)100);
                    item.SetIndex(InnerList.Count - 1);
                }
                break;
        }
    }

    private void PrepareItem(ElementSpec item)
    {
        // Type defaults come first; the checks below use the item's own chart type and can only
        // add smoothing or the 3D effect, never undo a default.
        ApplyTypeDefaults(item);
        // Smoothed scatter items are smoothed and return early, so the 3D check below only runs
        // for other types.
        if (item.GetChartType() == BuildOptions.ScatterSmooth)
        {
            item.SetSmooth(true);
            return;
        }
        if (item.GetChartType() == BuildOptions.Bubble3D)
        {
            item.SetHas3DEffect(true);
        }
    }

    private void AddInternal(ElementSpec item)
    {
        // Defaults must be applied before the item is added, since ApplyTypeDefaults reads the
        // current Count as the new item's position.
        PrepareItem(item);
        InnerList.Add(item);
    }

    /// <summary>
    /// Swaps the items at the two positions.
    /// </summary>
    public void SwapItems(int first, int second)
    {
        // Both items are read before either slot is written, so neither is lost; equal indices
        // leave the list unchanged.
        ElementSpec secondItem = this[second];
        ElementSpec firstItem = this[first];
        InnerList[second] = firstItem;
        InnerList[first] = secondItem;
    }

    /// <summary>
    /// Moves an item to a lower position.
    /// </summary>
    internal void MoveItem(int from, int to)
    {
        // Intended for to lower than from: inserting at to shifts the original one slot up, so it
        // is removed at from + 1. Example: [A,B,C,D] with from 3 and to 1 gives [A,D,B,C,D] and
        // then [A,D,B,C].
        ElementSpec item = this[from];
        InnerList.Insert(to, item);
        InnerList.RemoveAt(from + 1);
    }

    /// <summary>
    /// Moves an item to a higher position.
    /// </summary>
    internal void MoveItemTo(int from, int to)
    {
        // Intended for to higher than from: the original stays at from and is removed there, so
        // the item ends at to - 1. Example: [A,B,C,D] with from 0 and to 3 gives [A,B,C,A,D] and
        // then [B,C,A,D].
        ElementSpec item = this[from];
        InnerList.Insert(to, item);
        InnerList.RemoveAt(from);
    }

    /// <summary>
    /// Inserts an item at the given index, or appends it when the index is past the end.
    /// </summary>
    internal void InsertItem(int index, ElementSpec item)
    {
        // Any index at or past Count appends; the item is stored as given, without type defaults.
        if (index < Count)
            InnerList.Insert(index, item);
        else
            InnerList.Add(item);
    }

    /// <summary>
    /// Adds an item to the collection.
    /// </summary>
    internal void AddItem(ElementSpec item)
    {
        // Appends as given; unlike AddInternal, no chart-type defaults are applied.
        InnerList.Add(item);
    }

    /// <summary>
    /// Sets the names of the items starting at the given index from a formula.
    /// </summary>
    public void InsertFormula(int index, string text, bool vertical)
    {
        // A vertical layout maps to orientation 1, which InsertFormulaRows reads as one name per
        // column.
        InsertFormulaRows(index, text, vertical ? 1 : 0);
    }

    /// <summary>
    /// Names items from index onward; items before index are untouched, and names are only assigned
    /// while index stays below Count, so extra parts or cells are ignored.
    /// </summary>
    internal void InsertFormulaRows(int index, string text, int orientation)
    {
        // A start index past the end adds nothing, since this method only renames existing items.
        if (index >= Count)
            return;
        text = text.Trim();
        // Any exception while parsing or assigning is logged and swallowed, so names already
        // assigned before the failure stay in place.
        try
        {
            // Only reference and array contents are handled below; any other content type leaves
            // all names unchanged.
            CellExpression expression = new CellExpression(owner, text, (CellExpression)null);
            ContentType type = expression.GetContentType();
            if (type == ContentType.Reference)
            {
                AreaToken[] areas = expression.GetAreaRanges();
                if (areas != null && areas.Length > 1)
                {
                    // Several areas are treated as a comma-separated list: each trimmed part names
                    // one item, with a leading '=' removed from the first part only.
                    string[] parts = text.Split(new char[] { ',' });
                    for (int i = 0; i < parts.Length; i++)
                    {
                        parts[i] = parts[i].Trim();
                    }
                    if (parts.Length != 0 && parts[0][0] == '=')
                        parts[0] = parts[0].Substring(1);
                    for (int i = 0; i < parts.Length && index < Count; i++)
                    {
                        // Each name is the pooled prefix followed by the part, and index advances
                        // so the parts go to consecutive items.
                        this[index++].SetName(StringPool.Lookup(-187751041) + parts[i]);
                    }
                }
                else
                {
                    // A single area is resolved against the owner's workbook relative to the
                    // owner's worksheet; a null result falls through to the branch that stores the
                    // raw expression.
                    CellRange4 range = areas == null ? null : GlyphLookup.ResolveItem(owner.GetWorkbook(), areas[0], owner.GetWorksheet().index);
                    if (range != null)
                    {
                        string sheetName = range.GetWorksheet().GetName();
                        // Sheet names that IsLikelyReference flags are wrapped in the pooled
                        // quoting string before the pooled separator is appended, the same steps
                        // AddFromRange uses.
                        if (FormatUtilities.IsLikelyReference(sheetName))
                            sheetName = StringPool.Lookup(-187750150) + sheetName + StringPool.Lookup(-187750150);
                        sheetName += StringPool.Lookup(-187751250);
                        CellRange6 area = range.Area();
                        int row = area.StartRow;
                        int column = area.StartColumn;
                        int lastRow = area.EndRow;
                        int lastColumn = area.EndColumn;
                        // Orientation 1 gives one name per column spanning the area's full row
                        // range. Example: area B2:D5, index 0 and Count 2 names item 0 with B2:B5
                        // and item 1 with C2:C5, then stops because index reaches Count.
                        if (orientation == 1)
                        {
                            while (column <= lastColumn && index < Count)
                            {
                                this[index++].SetName(StringPool.Lookup(-187751041) + sheetName + RangeOps.FormatRange(row, column, area.EndRow, column));
                                column++;
                            }
                        }
                        else
                        {
                            // Otherwise one name per row spanning all columns, so area B2:D5 gives
                            // B2:D2, B3:D3 and so on.
                            while (row <= lastRow && index < Count)
                            {
                                this[index].SetName(StringPool.Lookup(-187751041) + sheetName + RangeOps.FormatRange(row, column, row, lastColumn));
                                row++;
                                index++;
                            }
                        }
                    }
                    else
                    {
                        // An area that cannot be resolved is stored as the name expression of the
                        // single item at index.
                        this[index].nameExpression = expression;
                    }
                }
            }
            else if (type == ContentType.Array)
            {
                // Literal array values name consecutive items through ToString; a null or empty
                // value list leaves all names unchanged.
                ArrayList values = expression.GetValues();
                if (values == null || values.Count == 0)
                    return;
                for (int i = 0; index < Count && i < values.Count; i++)
                {
                    this[index++].SetName(values[i].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.Log(ex);
        }
    }

    /// <summary>
    /// Adds items from a formula written in A1 notation.
    /// </summary>
    public int AddParsedFormula(string text, bool vertical)
    {
        // The A1 text is turned into R1C1 form relative to row 0 and column 0 before the usual add
        // path.
        text = FormulaConverter.ConvertA1ToR1C1(text, 0, 0);
        return AddFormulaItem(text, vertical);
    }

    /// <summary>
    /// Adds items from a formula.
    /// </summary>
    public int AddFormulaItem(string text, bool vertical)
    {
        // Header detection is off here, so a range split by AddFromRange treats its first row or
        // column as data.
        return AddFormulaEntry(text, vertical, false);
    }

    /// <summary>
    /// Adds items from a formula, optionally taking names and categories from header cells.
    /// </summary>
    public int AddFormulaEntry(string text, bool vertical, bool detectHeaders)
    {
        // Null text adds nothing and returns -1 instead of an index.
        if (text == null)
            return -1;
        text = text.Trim();
        CellExpression expression = new CellExpression(owner, text, (CellExpression)null);
        // The returned value is the position of the first item this call adds, that is, Count
        // before adding.
        int index = Count;
        ContentType type = expression.GetContentType();
        if (type != ContentType.Reference)
        {
            // Only references and literal arrays are accepted; any other content throws before
            // anything is added.
            if (type != ContentType.Array)
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187721960));
            ElementSpec item = new ElementSpec(this, Count);
            item.SetValues(text);
            item.SetType(owner.GetBuildOptions());
            AddInternal(item);
        }
        else
        {
            AreaToken[] areas = expression.GetAreaRanges();
            // Missing areas or more than one area give one item that keeps the raw text as its
            // values.
            if (areas == null || areas.Length > 1)
            {
                ElementSpec item = new ElementSpec(this, Count);
                item.SetValues(text);
                item.SetType(owner.GetBuildOptions());
                AddInternal(item);
            }
            else
            {
                CellRange4 range = GlyphLookup.ResolveItem(owner.GetWorkbook(), areas[0], owner.GetWorksheet().index);
                // An unresolved range, a single-row range for vertical layout or a single-column
                // range otherwise becomes one item holding the parsed expression; && binds tighter
                // than ||, so each layout checks only its own dimension.
                if (range == null || (vertical && range.Height() == 1 || !vertical && range.Width() == 1))
                {
                    ElementSpec item = new ElementSpec(this, Count);
                    item.SetValuesExpression(expression);
                    item.SetType(owner.GetBuildOptions());
                    AddInternal(item);
                }
                else
                {
                    CellRange6 area = range.Area();
                    // A range spanning several rows and columns is split into one item per column
                    // or row.
                    AddFromRange(vertical, range.GetWorksheet(), area.StartRow, area.StartColumn, area.EndRow, area.EndColumn, detectHeaders);
                }
            }
        }
        // The limit is checked after adding, so when it throws the new items are already in the
        // collection.
        if (Count >= 256)
            throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187721732));
        return index;
    }

    /// <summary>
    /// Splits a rectangular range on sheet into series. Without header detection the first data row
    /// and column are the range's first row and column, so no names or categories are produced.
    /// </summary>
    private void AddFromRange(bool vertical, Worksheet3 sheet, int firstRow, int firstColumn, int lastRow, int lastColumn, bool detectHeaders)
    {
        // The sheet name is quoted when IsLikelyReference flags it and then gets the pooled
        // separator, so every generated address is sheet-qualified.
        string sheetName = sheet.GetName();
        if (FormatUtilities.IsLikelyReference(sheetName))
            sheetName = string.Concat(StringPool.Lookup(-187750150), sheetName, StringPool.Lookup(-187750150));
        sheetName += StringPool.Lookup(-187751250);
        int dataRow = firstRow;
        int dataColumn = firstColumn;
        // The row scan takes the first row, top to bottom, that holds any numeric or date cell,
        // and the column scan the first such column, left to right; rows above are headers and
        // columns to the left are categories. Example: A1:C4 with text in row 1 and column A gives
        // dataRow 2 and dataColumn B.
        if (sheet != null && detectHeaders)
        {
            Worksheet2 cells = sheet.GetCells();
            // One set of non-recursive options is shared by every cell check in both scans.
            CalculationOptions options = new CalculationOptions();
            options.SetRecursive(false);
            bool found = false;
            for (int row = firstRow; row <= lastRow; row++)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    if (IsNumericCell(cells[row, column], options))
                    {
                        dataRow = row;
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }
            found = false;
            for (int column = firstColumn; column <= lastColumn; column++)
            {
                for (int row = firstRow; row <= lastRow; row++)
                {
                    if (IsNumericCell(cells[row, column], options))
                    {
                        dataColumn = column;
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }
        }
        if (vertical)
        {
            // Vertical layout makes one item per column from dataColumn to lastColumn. Example:
            // A1:C4 with dataRow 2 and dataColumn B gives items B2:B4 and C2:C4, named from B1 and
            // C1, both with categories A2:A4.
            string categoryData = string.Empty;
            // Categories exist only when a header column was found; their columns run from
            // firstColumn to just before dataColumn, so there are none when dataColumn equals
            // firstColumn.
            if (dataColumn > firstColumn)
                categoryData = string.Concat(sheetName, RangeOps.FormatRange(dataRow, firstColumn, lastRow, dataColumn - 1));
            // Each item's values cover only the data rows of its column; header rows above dataRow
            // become its name.
            for (int column = dataColumn; column <= lastColumn; column++)
            {
                ElementSpec item = new ElementSpec(this, Count);
                item.SetValues(string.Concat(sheetName, RangeOps.FormatRange(dataRow, column, lastRow, column)));
                if (dataRow > firstRow)
                    item.SetName(string.Concat(StringPool.Lookup(-187751041), sheetName, RangeOps.FormatRange(firstRow, column, dataRow - 1, column)));
                if (categoryData != string.Empty)
                    item.SetCategoryData(categoryData);
                item.SetType(owner.GetBuildOptions());
                // Items past the 65535 mark are built but never added.
                if (Count < 65535)
                    AddInternal(item);
            }
            return;
        }
        // Horizontal layout is the transpose: one item per row from dataRow down, named from the
        // columns left of dataColumn, and sharing categories from the header rows above dataRow.
        string rowCategoryData = string.Empty;
        if (dataRow > firstRow)
            rowCategoryData = string.Concat(sheetName, RangeOps.FormatRange(firstRow, dataColumn, dataRow - 1, lastColumn));
        for (int row = dataRow; row <= lastRow; row++)
        {
            ElementSpec item = new ElementSpec(this, Count);
            item.SetValues(string.Concat(sheetName, RangeOps.FormatRange(row, dataColumn, row, lastColumn)));
            if (dataColumn > firstColumn)
                item.SetName(string.Concat(StringPool.Lookup(-187751041), sheetName, RangeOps.FormatRange(row, firstColumn, row, dataColumn - 1)));
            if (rowCategoryData != string.Empty)
                item.SetCategoryData(rowCategoryData);
            item.SetType(owner.GetBuildOptions());
            if (Count < 65535)
                AddInternal(item);
        }
    }

    private bool IsNumericCell(CellEditor cell, CalculationOptions options)
    {
        // An empty position yields false, so it is never taken as the start of the data.
        if (cell == null)
            return false;
        // When IsFormulaCurrent is true but the cell holds no value yet, EnterFormula is called so
        // the type checks below see a result instead of null.
        if (cell.IsFormulaCurrent() && cell.GetValueObject() == null)
            cell.EnterFormula(options);
        // Numbers and dates count as data; text, booleans, errors and empty values do not.
        if (cell.GetValueType() == CellKind3.Number)
            return true;
        if (cell.GetValueType() == CellKind3.DateTime)
            return true;
        return false;
    }

    /// <summary>
    /// Copies all items of another collection into this collection.
    /// </summary>
    internal void CopyItemsFrom(ItemCollection6 source, CopyContext context)
    {
        // Each copy gets this collection as parent and its position as Count at that moment; it is
        // added directly, so chart-type defaults are not applied again.
        int i = 0;
        while (i < source.InnerList.Count)
        {
            ElementSpec from = (ElementSpec)source.InnerList[i];
            ElementSpec item = new ElementSpec(this, Count);
            item.CopyFrom(from, context);
            InnerList.Add(item);
            i++;
        }
    }

    /// <summary>
    /// Gets the flag of the first group.
    /// </summary>
    public bool GetFirstFlag()
    {
        // Reads only group 0; other groups are not consulted.
        return owner.Groups[0].GetVaryColors();
    }

    /// <summary>
    /// Sets the flag of the first group when the chart type allows it.
    /// </summary>
    public void SetFlagForMode(bool value)
    {
        BuildOptions type = owner.GetBuildOptions();
        // Types in the enum range from Pie to PieBar always accept the flag; any other type takes
        // it only while exactly one item exists, and otherwise the call does nothing.
        if (type >= BuildOptions.Pie && type <= BuildOptions.PieBar)
        {
            owner.Groups[0].SetVaryColors(value);
            return;
        }
        if (Count == 1)
            owner.Groups[0].SetVaryColors(value);
    }

    /// <summary>
    /// Clears the collection.
    /// </summary>
    public void ResetAll()
    {
        // The owner's cached items are dropped together with the list so they cannot be read as
        // current after the clear.
        Clear();
        owner.cachedItems = null;
    }

    internal ChartItem GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Counts the items whose group flag equals the given value.
    /// </summary>
    internal int CountFlagged(bool flag)
    {
        int count = 0;
        foreach (object item in this)
        {
            // Each item's own group is compared, so an item whose GetGroup returns null would
            // throw here.
            if (((ElementSpec)item).GetGroup().IsFlagged() == flag)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Only stores the entity on the given options; the collection and its items are not touched.
    /// </summary>
    internal void SetLink(DrawOptions options, BoxEntity entity)
    {
        options.boxEntity = entity;
    }

    /// <summary>
    /// Resolves the shared formulas of all items.
    /// </summary>
    internal void ApplyToAll(BuildOptions options)
    {
        // Name, category, values and size expressions are each resolved when present; items
        // lacking one are skipped for that expression only.
        foreach (ElementSpec item in this)
        {
            if (item.nameExpression != null)
                item.nameExpression.ResolveSharedFormula(options);
            if (item.GetCategoryExpression() != null)
                item.GetCategoryExpression().ResolveSharedFormula(options);
            if (item.GetValuesExpression() != null)
                item.GetValuesExpression().ResolveSharedFormula(options);
            if (item.GetSizeExpression() != null)
                item.GetSizeExpression().ResolveSharedFormula(options);
        }
    }

    /// <summary>
    /// Gets a copy of the items ordered by plot order.
    /// </summary>
    internal IList GetSortedCopy()
    {
        // Insertion sort by plot order into a new list; the inner list keeps its order.
        ArrayList sorted = new ArrayList();
        if (InnerList.Count > 0)
            sorted.Add(InnerList[0]);
        for (int i = 1; i < InnerList.Count; i++)
        {
            ElementSpec item = this[i];
            bool inserted = false;
            for (int j = 0; j < sorted.Count; j++)
            {
                ElementSpec other = (ElementSpec)sorted[j];
                // Strict less-than keeps items with equal plot order in their original order.
                // Example: plot orders 2, 1, 2 give the first item, then 1 inserted in front, then
                // the second 2 appended after the first 2.
                if (item.GetPlotOrder() < other.GetPlotOrder())
                {
                    sorted.Insert(j, item);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
                sorted.Add(item);
        }
        return sorted;
    }

    /// <summary>
    /// Passes the visitor over all formulas of the items until it is done.
    /// </summary>
    internal void VisitAll(Visitor visitor)
    {
        // Items are visited in list order, and within each item the name, category, values, size,
        // two formula cells, text link and point labels, stopping as soon as the visitor reports
        // it is done.
        for (int i = 0; i < Count; i++)
        {
            ElementSpec item = this[i];
            if (item.nameExpression != null && item.nameExpression.formulaBytes != null)
            {
                item.nameExpression.ApplyTokens(visitor);
                // When visiting clears the name tokens, the expression is kept but its empty
                // values are removed.
                if (item.nameExpression.formulaBytes == null)
                    item.nameExpression.RemoveEmptyValues();
                if (visitor.IsDone())
                    return;
            }
            if (item.GetCategoryExpression() != null)
            {
                if (item.GetCategoryExpression().formulaBytes != null)
                {
                    item.GetCategoryExpression().ApplyTokens(visitor);
                    // A category whose tokens are cleared is removed from the item entirely,
                    // unlike the name, values and size expressions.
                    if (item.GetCategoryExpression().formulaBytes == null)
                        item.SetCategoryExpression((CellExpression)null);
                }
                // The done check runs even when the category had no tokens, while the name's check
                // above runs only after tokens were visited.
                if (visitor.IsDone())
                    return;
            }
            if (item.GetValuesExpression() != null)
            {
                if (item.GetValuesExpression().formulaBytes != null)
                {
                    item.GetValuesExpression().ApplyTokens(visitor);
                    if (item.GetValuesExpression().formulaBytes == null)
                        item.GetValuesExpression().RemoveEmptyValues();
                }
                if (visitor.IsDone())
                    return;
            }
            if (item.GetSizeExpression() != null)
            {
                if (item.GetSizeExpression().formulaBytes != null)
                {
                    item.GetSizeExpression().ApplyTokens(visitor);
                    if (item.GetSizeExpression().formulaBytes == null)
                        item.GetSizeExpression().RemoveEmptyValues();
                }
                if (visitor.IsDone())
                    return;
            }
            if (item.GetFirstFormulaCell() != null)
            {
                FormulaCell cell = item.GetFirstFormulaCell();
                // For each formula cell the array formula is visited before the plain formula.
                if (cell.ParsedArrayFormula() != null)
                {
                    cell.ParsedArrayFormula().ApplyTokens(visitor);
                    if (visitor.IsDone())
                        return;
                }
                if (cell.ParsedFormula() != null)
                {
                    cell.ParsedFormula().ApplyTokens(visitor);
                    if (visitor.IsDone())
                        return;
                }
            }
            if (item.GetSecondFormulaCell() != null)
            {
                FormulaCell cell = item.GetSecondFormulaCell();
                if (cell.ParsedArrayFormula() != null)
                {
                    cell.ParsedArrayFormula().ApplyTokens(visitor);
                    if (visitor.IsDone())
                        return;
                }
                if (cell.ParsedFormula() != null)
                {
                    cell.ParsedFormula().ApplyTokens(visitor);
                    if (visitor.IsDone())
                        return;
                }
            }
            if (VisitTextLink(visitor, (ShapeTextFormat)item.textFormat))
                return;
            PointCollection points = item.GetPoints();
            if (points != null && points.items.Count > 0)
            {
                // Point labels are walked from the last point to the first; points without a label
                // are skipped.
                for (int j = points.items.Count - 1; j > -1; j--)
                {
                    BoxEntity label = ((ArrayFormula)points.items[j]).GetLabel();
                    if (label == null)
                        continue;
                    if (VisitTextLink(visitor, (ShapeTextFormat)label))
                        return;
                    // Annotation expressions are visited after the label's text link, stopping at
                    // the first one that finishes the visitor.
                    AnnotationList annotations = label.annotations;
                    if (annotations != null)
                    {
                        foreach (Annotation annotation in annotations)
                        {
                            if (annotation.GetExpression() != null)
                            {
                                annotation.GetExpression().ApplyTokens(visitor);
                                if (visitor.IsDone())
                                    return;
                            }
                        }
                    }
                }
            }
        }
    }

    private bool VisitTextLink(Visitor visitor, ShapeTextFormat format)
    {
        // No format or no text link counts as not done, so the caller goes on.
        if (format == null || format.textLink == null)
            return false;
        format.textLink.ApplyTokens(visitor);
        return visitor.IsDone();
    }

    /// <summary>
    /// Extends the ranges of the items that cover the whole data body of the table by one row.
    /// </summary>
    internal void MergeAdjacentRanges(Table table)
    {
        // The row window starts below a header row, ends above a totals row, and then loses one
        // more row. Example: a table on rows 1 to 10 with header and totals gives firstRow 2 and
        // lastRow 8.
        int firstRow = table.GetFirstRow();
        int lastRow = table.GetLastRow();
        if (table.HasHeaderRow())
            firstRow++;
        if (table.HasTotalsRow())
            lastRow--;
        lastRow--;
        foreach (ElementSpec item in this)
        {
            // Literal arrays are skipped; only a values reference that evaluates to exactly one
            // range is compared with the window.
            if (item.GetValuesExpression() != null && item.GetValuesExpression().GetContentType() != ContentType.Array)
            {
                CellRange4[] ranges = item.GetValuesExpression().EvaluateFormula();
                if (ranges != null && ranges.Length == 1)
                {
                    CellRange4 range = ranges[0];
                    // The range must start and end exactly on the window rows and lie within the
                    // table columns; it then grows by one row and is written back. Example: rows 2
                    // to 8 become 2 to 9.
                    if (firstRow == range.area.StartRow && lastRow == range.area.EndRow && table.GetFirstColumn() <= range.area.StartColumn && table.GetLastColumn() >= range.area.EndColumn)
                    {
                        ranges[0].area.EndRow++;
                        item.GetValuesExpression().SetAddress(ranges[0].Address());
                    }
                    // The category is only checked when the values expression gave a single range,
                    // and it gets the same test and one-row extension.
                    if (item.GetCategoryExpression() != null && item.GetCategoryExpression().GetContentType() != ContentType.Array)
                    {
                        ranges = item.GetCategoryExpression().EvaluateFormula();
                        if (ranges != null && ranges.Length == 1)
                        {
                            range = ranges[0];
                            if (firstRow == range.area.StartRow && lastRow == range.area.EndRow && table.GetFirstColumn() <= range.area.StartColumn && table.GetLastColumn() >= range.area.EndColumn)
                            {
                                ranges[0].area.EndRow++;
                                item.GetCategoryExpression().SetAddress(ranges[0].Address());
                            }
                        }
                    }
                }
            }
        }
    }
}
