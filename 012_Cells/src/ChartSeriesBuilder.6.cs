/*
 * Filters the source's cached rows into candidate records, groups them into a tree of cell
 * bindings level by level, and writes page field labels and selections into cells. BuildMatches
 * turns open items and label rules into per-column sets of excluded item indexes, then keeps in
 * bqul each row that agrees with every bqum pair and hits no set. ExpandBranch splits a node's
 * rows among the next field's items through GroupByKey or, for grouped fields, ResolveCellIndices,
 * and recurses before ApplyRowRules trims the level. ApplyRowRules reads bqul's count, so
 * BuildMatches must run first. GetPeriodCells places each page field's cell pair for
 * ApplyCellValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;

sealed partial class ChartSeriesBuilder
{
    /// <summary>
    /// Adds one path entry per subtotal this field asks for, with the subtotal's code in path[1].
    /// For a field with Sum and Max set and no series names, two entries are added, first with
    /// path[1] equal to 2 and then with 6.
    /// </summary>
    void WalkNode(int[] path, int level, CacheItemStore store, ColumnInfo5 field, List<Candidate> rows)
    {
        // path[2] holds the depth one past level, and bit 512 of path[3] stays set only while this
        // method runs; EnumerateFlags and AddPathEntry receive this same array, so they see both
        // values.
        path[2] = level + 1;
        path[3] |= 512;
        // When the store's layout equals Mode and level is less than bqup, EnumerateFlags handles
        // this level and no subtotal entries are added here; otherwise a field that carries
        // BranchFlag.None gets no entries at all.
        if (store.GetLayoutMode() == Mode && level < this.bqup)
        {
            this.EnumerateFlags(path, level, store, field);
        }
        else if (!field.HasFlag(BranchFlag.None))
        {
            // Series names or an automatic field give a single entry with code 1, and the
            // individual subtotal flags below are not consulted.
            if (this.HasSeriesNames || field.IsAutomatic())
            {
                path[1] = 1;
                this.AddPathEntry(path, rows);
            }
            else
            {
                // Each flag is tested on its own, so a field adds between zero and eleven entries,
                // with codes 2 to 12 in the order Sum, CountNums, Count, Average, Max, Min,
                // Product, StdDev, StdDevP, Var, VarP.
                if (field.HasFlag(BranchFlag.Sum))
                {
                    path[1] = 2;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.CountNums))
                {
                    path[1] = 3;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Count))
                {
                    path[1] = 4;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Average))
                {
                    path[1] = 5;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Max))
                {
                    path[1] = 6;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Min))
                {
                    path[1] = 7;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Product))
                {
                    path[1] = 8;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.StdDev))
                {
                    path[1] = 9;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.StdDevP))
                {
                    path[1] = 10;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.Var))
                {
                    path[1] = 11;
                    this.AddPathEntry(path, rows);
                }
                if (field.HasFlag(BranchFlag.VarP))
                {
                    path[1] = 12;
                    this.AddPathEntry(path, rows);
                }
            }
        }
        // 65023 is the low sixteen bits with 512 removed, so this clears the marker set at entry
        // and also any bits of path[3] above 0xFFFF; path[1] returns to 0 so later users of the
        // array see no subtotal code.
        path[3] &= 65023;
        path[1] = 0;
    }

    /// <summary>
    /// Counts the first RowCount2 page fields whose selected index lies between 0 and the item
    /// count inclusive, returning null when there are none and otherwise the result of
    /// BuildIndexPairs for that count. A field with 5 items and selected index 32765 is not
    /// counted, while selected index 5 is, because the upper bound uses &lt;=.
    /// </summary>
    int[][] CreateLookupTable()
    {
        int count = 0;
        for (int i = 0; i < this.RowCount2; i++)
        {
            ColumnInfo5 field = this.bque.PageFields()[i];
            if (field.GetSelectedIndex() >= 0)
            {
                if (field.GetSelectedIndex() <= field.GetItems().GetCount())
                {
                    count++;
                }
            }
        }
        if (count == 0)
        {
            return null;
        }
        return this.BuildIndexPairs(count);
    }

    /// <summary>
    /// Reports whether any color entry of any token of any source filter has exactly this red and
    /// green value; a null or empty filter list gives false. CollectKeys passes a field position
    /// and an item index, so an open item whose pair appears here stays out of the exclusion
    /// tables.
    /// </summary>
    internal bool ContainsPair(int red, int green)
    {
        FilterList filters = this.bque.Source.Filters;
        if (filters == null || filters.Count == 0)
        {
            return false;
        }
        int count = filters.Count;
        CellFormula formula = null;
        int tokenCount = 0;
        Polyline polyline = null;
        Rgb16Color color = null;
        int entryCount = 0;
        for (int j = 0; j < count; j++)
        {
            formula = filters[j];
            if (formula.Tokens != null)
            {
                tokenCount = formula.Tokens.Count;
                for (int k = 0; k < tokenCount; k++)
                {
                    polyline = formula.Tokens[k];
                    // Polylines with an empty entry list are passed over, and the first matching
                    // entry ends the whole search.
                    if (polyline.EnsureEntries().Count != 0)
                    {
                        entryCount = polyline.EnsureEntries().Count;
                        for (int l = 0; l < entryCount; l++)
                        {
                            color = polyline.EnsureEntries()[l];
                            if (color.Green == green && color.Red == red)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds bqul from the source rows: it gathers, per source column, a Hashtable of item
    /// indexes that rows must not hold, then tests every row against bqum and those tables. The
    /// table array has one slot per bqun element and is indexed by each field's Base.Index.
    /// filterCount counts how many tables exist, so the per-row table check is skipped when nothing
    /// was excluded.
    /// </summary>
    internal void BuildMatches()
    {
        if (this.bque.Source.GetRows() == null)
        {
            return;
        }
        // bqul is replaced before the second null check, so when bqun comes back null the list is
        // left empty instead of keeping an earlier result; a null row set at the first check
        // leaves bqul untouched.
        this.bqun = this.bque.Source.GetColumnFlags();
        this.bqul = new List<Candidate>();
        RowSet rows = this.bque.Source.GetRows();
        if (rows == null || this.bqun == null)
        {
            return;
        }
        int filterCount = 0;
        int itemCount = 0;
        Hashtable[] excluded = new Hashtable[this.bqun.Length];
        // Row fields and then column fields go through CollectKeys, which takes filterCount and
        // returns it raised by one for each table it creates.
        filterCount = this.CollectKeys(this.bque.RowFields(), excluded, filterCount);
        filterCount = this.CollectKeys(this.bque.ColumnFields(), excluded, filterCount);
        // Page fields without an active grouping (no settings, or revision -1) exclude items too:
        // in multi-select every open item, in single select every item other than the selected
        // one, and nothing at all when the selected index is 32765. With selected index 2 on a
        // four-item field, the items at positions 0, 1 and 3 add their item indexes.
        for (int i = 0; i < this.RowCount2; i++)
        {
            ColumnInfo5 field = this.bque.PageFields()[i];
            if (!field.IsExcluded() && (field.Grouping == null || field.Grouping.Settings == null || field.Grouping.Settings.Revision == -1))
            {
                itemCount = field.GetItems().GetCount();
                for (int k = 0; k < itemCount; k++)
                {
                    NavigationItem item = field.GetItems()[k];
                    if ((field.IsMultiSelect() && field.GetItems()[k].IsOpen()) || (!field.IsMultiSelect() && field.GetSelectedIndex() != 32765 && field.GetSelectedIndex() != k))
                    {
                        Hashtable keys = excluded[field.Base.Index];
                        if (keys == null)
                        {
                            keys = new Hashtable();
                            excluded[field.Base.Index] = keys;
                            filterCount++;
                        }
                        // Hashtable.Add throws ArgumentException when the key is already in the
                        // table, for example when CollectKeys already added it for the same
                        // column.
                        keys.Add(item.GetItemIndex(), true);
                    }
                }
            }
        }
        // Rules that are not value filters act on item labels: for each target field that is not
        // excluded and sits on an axis, any table already built for its column is emptied and its
        // items are set to not open, then every item whose value satisfies the rule's filter is
        // excluded.
        if (this.bque.CommentCollection() != null && this.bque.CommentCollection().Count > 0)
        {
            int count = this.bque.CommentCollection().Count;
            for (int l = 0; l < count; l++)
            {
                ColumnRule rule = this.bque.CommentCollection()[l];
                if (!CellLinker.IsValueFilter(rule.Operator))
                {
                    int fieldIndex = rule.FieldIndex;
                    AutoFilter criteria = rule.GetFilter();
                    ColumnInfo5 target = this.bque.AllFields()[fieldIndex];
                    if (!target.IsExcluded())
                    {
                        if (target.Axis != LayoutMode.None)
                        {
                            // Because the table is emptied, a later rule on the same field
                            // discards keys that an earlier rule or the field selections put
                            // there, and the open flags reset here stay changed on the items after
                            // this method returns.
                            if (target.Base.Index < excluded.Length && excluded[target.Base.Index] != null)
                            {
                                excluded[target.Base.Index].Clear();
                                for (int m = 0; m < target.GetItems().GetCount(); m++)
                                {
                                    target.GetItems()[m].SetOpen(false);
                                }
                            }
                            itemCount = target.GetItems().GetCount();
                            for (int n = 0; n < itemCount; n++)
                            {
                                NavigationItem item = target.GetItems()[n];
                                object value = item.GetValue();
                                if (value == null)
                                {
                                    // A null item value is tested as BlankText, so a rule's filter
                                    // sees blanks as that text.
                                    value = this.BlankText;
                                }
                                if (criteria.Matches(value))
                                {
                                    Hashtable keys = excluded[target.Base.Index];
                                    if (keys == null)
                                    {
                                        keys = new Hashtable();
                                        excluded[target.Base.Index] = keys;
                                        filterCount++;
                                    }
                                    keys.Add(item.GetItemIndex(), true);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Fields on no axis that have a header on this sheet also exclude their open items; the
        // indexer assignment here, unlike Add above, accepts a key already present, as when two
        // headers name the same field.
        ArrayList hiddenFields = this.FindMatchingNodes();
        int hiddenCount = hiddenFields.Count;
        if (hiddenCount > 0)
        {
            for (int l = 0; l < hiddenCount; l++)
            {
                ColumnInfo5 field = (ColumnInfo5)hiddenFields[l];
                itemCount = field.GetItems().GetCount();
                for (int k = 0; k < itemCount; k++)
                {
                    NavigationItem item = field.GetItems()[k];
                    if (field.GetItems()[k].IsOpen())
                    {
                        Hashtable keys = excluded[field.Base.Index];
                        if (keys == null)
                        {
                            keys = new Hashtable();
                            excluded[field.Base.Index] = keys;
                            filterCount++;
                        }
                        keys[item.GetItemIndex()] = true;
                    }
                }
            }
        }
        // Each row must first agree with every bqum pair [column, expected index], and a null
        // value in that column counts as agreement. With pairs [[0, 3]], a row whose column 0
        // holds index 3 or null is kept and one holding index 4 is skipped.
        int rowCount = rows.Count;
        for (int l = 0; l < rowCount; l++)
        {
            CellValue5[] values = rows[l];
            bool matches = true;
            if (this.bqum != null)
            {
                int pairCount = this.bqum.Length;
                for (int m = 0; m < pairCount; m++)
                {
                    int column = this.bqum[m][0];
                    int expected = this.bqum[m][1];
                    if (values[column] != null && values[column].GetIndex() != expected)
                    {
                        matches = false;
                        break;
                    }
                }
                if (!matches)
                {
                    continue;
                }
            }
            // A row is dropped when any column that has a table holds an Index-kind value whose
            // index is a key there; null values and values of other kinds never cause a drop in
            // this test.
            if (filterCount != 0)
            {
                int columnCount = excluded.Length;
                for (int c = 0; c < columnCount; c++)
                {
                    if (excluded[c] != null)
                    {
                        Hashtable keys = excluded[c];
                        if (values[c] != null && values[c].GetKind() == ValueKind6.Index)
                        {
                            if (keys[values[c].GetIndex()] != null)
                            {
                                matches = false;
                                break;
                            }
                        }
                    }
                }
                if (!matches)
                {
                    continue;
                }
            }
            // Each surviving row is wrapped in a new Candidate, so bqul keeps the source row
            // order.
            this.bqul.Add(new Candidate(values));
        }
    }

    /// <summary>
    /// Adds the open items of each non-excluded field in store to the table for the field's
    /// Base.Index column, creating that table on first use and counting it in the returned total.
    /// Items whose (position, item index) pair ContainsPair finds are skipped. A grouped field with
    /// a revision other than -1 expands each item through ResolveCellIndices into one key per
    /// matching grouped value position; otherwise the item index is the key. Passing 1 with two
    /// fields that each gain a new table returns 3.
    /// </summary>
    int CollectKeys(CacheItemStore store, Hashtable[] excluded, int filterCount)
    {
        int result = filterCount;
        for (int i = 0; i < store.GetCount(); i++)
        {
            ColumnInfo5 field = store[i];
            if (!field.IsExcluded())
            {
                int itemCount = field.GetItems().GetCount();
                for (int j = 0; j < itemCount; j++)
                {
                    NavigationItem item = field.GetItems()[j];
                    if (field.GetItems()[j].IsOpen())
                    {
                        if (!this.ContainsPair(field.GetPosition(), item.ItemIndex))
                        {
                            Hashtable keys = excluded[field.Base.Index];
                            if (keys == null)
                            {
                                keys = new Hashtable();
                                excluded[field.Base.Index] = keys;
                                result++;
                            }
                            if (field.Grouping != null && field.Grouping.Settings != null && field.Grouping.Settings.Revision != -1)
                            {
                                // Add throws if a resolved position repeats within the list or was
                                // already added for an earlier item of the same column.
                                foreach (int current in this.ResolveCellIndices(field, item))
                                {
                                    keys.Add(current, true);
                                }
                            }
                            else
                            {
                                keys.Add(item.GetItemIndex(), true);
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns, as an ArrayList of fields, every field on no axis that has a header source on the
    /// source's sheet; the list may be empty but is not null. Headers come from ActiveHandle's
    /// index collection when one is set and from the sheet list otherwise, and headers whose name
    /// matches no field are ignored. A field named by two headers appears twice.
    /// </summary>
    ArrayList FindMatchingNodes()
    {
        ArrayList sources = new ArrayList();
        int sheetIndex = this.bque.Source.SheetIndex;
        if (this.ActiveHandle != null)
        {
            IndexCollection indexes = this.ActiveHandle.GetIndexes();
            int count = indexes.Count;
            for (int i = 0; i < count; i++)
            {
                HeaderSource2 header = indexes[i].GetHeaderSource();
                if (header.SheetId == sheetIndex)
                {
                    sources.Add(header);
                }
            }
        }
        else
        {
            ItemCollection13 headers = this.bque.GetSheetList().GetHeaders();
            int count2 = headers.Count;
            for (int i = 0; i < count2; i++)
            {
                HeaderSource2 header = headers[i];
                if (header.SheetId == sheetIndex)
                {
                    sources.Add(header);
                }
            }
        }
        int sourceCount = sources.Count;
        CacheItemStore fields = this.bque.AllFields();
        ArrayList result = new ArrayList();
        for (int l = 0; l < sourceCount; l++)
        {
            HeaderSource2 header = (HeaderSource2)sources[l];
            ColumnInfo5 field = fields.FindField(header.GetFieldName());
            if (field != null)
            {
                if (field.Axis == LayoutMode.None)
                {
                    result.Add(field);
                }
            }
        }
        return result;
    }

    internal ArrayList ProjectRows(List<Candidate> candidates, DataRow2 row, bool skipMode, CacheItemStore store)
    {
        return null;
    }

    /// <summary>
    /// Keeps the candidates whose values agree with the item this row selects at each level of
    /// store, returned in a new list. An empty action gives an empty list, and IsAll returns the
    /// candidates list itself, not a copy, even when it is null, since that check precedes the null
    /// test. Levels run from 0 in column layout and from row.GetStart() otherwise, up to GetEnd();
    /// with skipMode set, level bqup is ignored. Checked items, positions past the item count and
    /// fields with a negative Index impose no constraint.
    /// </summary>
    internal List<Candidate> FilterByCell(List<Candidate> candidates, DataRow2 row, bool skipMode, CacheItemStore store)
    {
        List<Candidate> list = new List<Candidate>();
        if (row.GetAction() == ActionKind.Empty)
        {
            return list;
        }
        if (row.IsAll())
        {
            return candidates;
        }
        if (candidates == null)
        {
            return list;
        }
        bool matches = true;
        ColumnInfo5 field = null;
        int start = 0;
        for (int i = 0; i < candidates.Count; i++)
        {
            Candidate candidate = candidates[i];
            matches = true;
            if (store.GetLayoutMode() == LayoutMode.Column)
            {
                start = 0;
            }
            else
            {
                start = row.GetStart();
            }
            for (int j = start; j < row.GetEnd(); j++)
            {
                if (!skipMode || j != this.bqup)
                {
                    field = store[j];
                    // row[j] is the item position chosen at level j; a position at or past the
                    // field's item count leaves that level unchecked.
                    if (row[j] < field.GetItems().GetCount() && field.Index >= 0)
                    {
                        NavigationItem item = field.GetItems()[row[j]];
                        if (!item.IsChecked())
                        {
                            // A grouped column-axis field with a revision passes a candidate only
                            // if its value in the revision column Matches that of some row in
                            // row.Candidates; the scan stops unmatched at the first null on either
                            // side. This branch does not leave the level loop, but once matches is
                            // false it stays false for this candidate.
                            if (field.Grouping != null && field.Grouping.Settings != null && field.Axis == LayoutMode.Column && field.Grouping.Settings.Revision != -1)
                            {
                                int revision = field.Grouping.Settings.Revision;
                                bool found = false;
                                int otherCount = (row.Candidates == null) ? 0 : row.Candidates.Count;
                                for (int k = 0; k < otherCount; k++)
                                {
                                    Candidate other = row.Candidates[k];
                                    if (candidate.Values[revision] == null || other.Values[revision] == null)
                                    {
                                        break;
                                    }
                                    if (candidate.Values[revision].Matches(other.Values[revision]))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    matches = false;
                                }
                            }
                            else
                            {
                                // Plain fields compare the candidate's index in column field.Index
                                // with the item's index; a null value or a different index rejects
                                // the candidate and ends the level loop.
                                if (candidate.Values[field.Index] == null)
                                {
                                    matches = false;
                                    break;
                                }
                                if (candidate.Values[field.Index].GetIndex() != item.GetItemIndex())
                                {
                                    matches = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (matches)
            {
                list.Add(candidate);
            }
        }
        return list;
    }

    /// <summary>
    /// Moves untaken candidates whose value in column is Index kind and equals key into a new list,
    /// marking them in taken so later calls skip them. ColumnOffset advances over the leading run
    /// of taken entries and is not reset here, so repeated calls over the same taken array start
    /// past what is already consumed. With taken [true, true, false, true] and ColumnOffset 0,
    /// ColumnOffset becomes 2 and scanning starts at 2. taken must be at least as long as
    /// candidates, and each untaken candidate needs a non-null value in column, since GetKind is
    /// called on it directly.
    /// </summary>
    internal List<Candidate> TakeRowsByValue(List<Candidate> candidates, int column, int key, bool[] taken)
    {
        List<Candidate> list = new List<Candidate>();
        int count = candidates.Count;
        int i;
        int index;
        for (i = this.ColumnOffset; i < count; i++)
        {
            if (!taken[i])
            {
                break;
            }
            this.ColumnOffset++;
        }
        for (index = i; index < count; index++)
        {
            if (!taken[index])
            {
                Candidate candidate = candidates[index];
                CellValue5 value = candidate.Values[column];
                if (value.GetKind() == ValueKind6.Index && value.GetIndex() == key)
                {
                    list.Add(candidate);
                    taken[index] = true;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the positions of grouped values that fall into the period numbered key. Outside
    /// discrete grouping it walks the values of the field at AllFields()[fieldIndex] and tests each
    /// date against filter.Unit, adding blank values only in the case described below.
    /// </summary>
    ArrayList MatchPeriodIndices(int key, ColumnInfo5 field, NavigationItem item, int fieldIndex)
    {
        int i = 0;
        int count = 0;
        ArrayList result = new ArrayList();
        ReportSettings settings = field.Grouping.Settings;
        // Discrete grouping returns the positions in the layout list that hold this key. The loop
        // runs up to but not including GetCount.
        if (settings.GetStatus() == ColumnKind.Discrete)
        {
            IntList layout = settings.Layout;
            for (i = 0; i < layout.GetCount(); i++)
            {
                if (layout[i] == key)
                {
                    result.Add(i);
                }
            }
            return result;
        }
        PlaybackWindow filter = settings.Filter;
        ColumnInfo5 source = this.bque.AllFields()[fieldIndex];
        count = source.Grouping.Values.Count;
        // Blank values are added only for key 0 when the item has a non-null value whose text
        // starts with a pooled prefix; in every other case blank values are not returned.
        bool matchesBlank = key == 0 && item.GetValue() != null && item.GetText().StartsWith(StringPool.Lookup(-187698629));
        for (i = 0; i < count; i++)
        {
            ColumnDef cell = (ColumnDef)source.Grouping.Values[i];
            if (cell.GetKind() == ValueKind6.DateTime)
            {
                DateTime date = cell.GetDate();
                switch (filter.Unit)
                {
                    case DatePart.Quarters:
                    {
                        // The quarter is the month divided by three and rounded up: August gives
                        // ceil(8 / 3.0) = 3. Quarter and month keys of 0 or past the last period
                        // match no date, so these two units need no end-key guard.
                        int quarter = (int)Math.Ceiling((double)date.Month / 3.0);
                        if (key == quarter)
                        {
                            result.Add(i);
                        }
                        break;
                    }
                    case DatePart.Months:
                    {
                        if (key == date.Month)
                        {
                            result.Add(i);
                        }
                        break;
                    }
                    case DatePart.Years:
                    {
                        // For years, days, hours, minutes and seconds, key 0 and the last entry
                        // key (Entries.Count - 1) select nothing. The year comes from the item's
                        // string value with three pooled substrings removed: its first four
                        // characters if they form a localized number, else its last four. The
                        // value must be a string with at least four characters left after removal,
                        // since no exception is caught here.
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            string expression = (string)item.GetValue();
                            expression = expression.Replace(StringPool.Lookup(-187698629), string.Empty).Replace(StringPool.Lookup(-187698678), string.Empty).Replace(StringPool.Lookup(-187751041), string.Empty);
                            string yearText = expression.Substring(0, 4);
                            if (!NumericText.IsLocalizedNumber(yearText))
                            {
                                yearText = expression.Substring(expression.Length - 4);
                            }
                            int year = ColorCodec.ParseInt(yearText);
                            if (date.Year == year)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Days:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            // Days compare DayOfYear directly, without the shift that
                            // MatchDateCells applies in years not divisible by four.
                            int dayOfYear = date.DayOfYear;
                            if (key == dayOfYear)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Hours:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            // Hour, minute and second keys are one above the component: key 1
                            // matches hour 0 and key 13 matches hour 12.
                            int hour = date.Hour;
                            if (hour == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Minutes:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int minute = date.Minute;
                            if (minute == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Seconds:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int second = date.Second;
                            if (second == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                }
            }
            else if (cell.GetKind() == ValueKind6.Blank & matchesBlank)
            {
                result.Add(i);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true when value equals either of two pooled strings. By operator precedence the test
    /// reads (value non-null and equal to the first) or equal to the second; text is assigned in
    /// the first operand every time, so a null value reaches only the second comparison.
    /// </summary>
    bool IsTruthyString(string value)
    {
        string text;
        if ((text = value) != null && (text == StringPool.Lookup(-187768896)) || text == StringPool.Lookup(-188083099))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns positions in this field's own grouped values that fall in the item's bucket;
    /// quarters, months, days and time parts use key, while years and number ranges are read from
    /// the item's text. An item whose value is null or accepted by IsTruthyString counts as blank
    /// and collects only Blank values, and discrete grouping yields an empty list. Since blank
    /// items never reach the date and number branches, text is non-null there.
    /// </summary>
    ArrayList MatchDateCells(DateTime start, int key, ColumnInfo5 field, NavigationItem item)
    {
        int i = 0;
        ArrayList result = new ArrayList();
        string text;
        object value = item.GetValue();
        bool isBlank = value == null || this.IsTruthyString(value.ToString());
        text = null;
        if (value != null)
        {
            text = value.ToString();
        }
        ReportSettings settings = field.Grouping.Settings;
        if (settings.GetStatus() == ColumnKind.Discrete)
        {
            return result;
        }
        PlaybackWindow filter = settings.Filter;
        for (i = 0; i < field.Grouping.Values.Count; i++)
        {
            ColumnDef cell = (ColumnDef)field.Grouping.Values[i];
            if (isBlank)
            {
                if (cell.GetKind() == ValueKind6.Blank)
                {
                    if (isBlank)
                    {
                        result.Add(i);
                    }
                }
            }
            else if (cell.GetKind() == ValueKind6.DateTime)
            {
                DateTime date = cell.GetDate();
                switch (filter.Unit)
                {
                    // Quarters and months test month ranges explicitly: key 2 accepts April to
                    // June for quarters, key 12 accepts December for months, and any other key
                    // matches nothing.
                    case DatePart.Quarters:
                    {
                        if (key == 1)
                        {
                            if (date.Month >= 1 && date.Month <= 3)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 2)
                        {
                            if (date.Month >= 4 && date.Month <= 6)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 3)
                        {
                            if (date.Month >= 7 && date.Month <= 9)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 4 && date.Month >= 10 && date.Month <= 12)
                        {
                            result.Add(i);
                        }
                        break;
                    }
                    case DatePart.Months:
                    {
                        if (key == 1)
                        {
                            if (date.Month == 1)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 2)
                        {
                            if (date.Month == 2)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 3)
                        {
                            if (date.Month == 3)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 4)
                        {
                            if (date.Month == 4)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 5)
                        {
                            if (date.Month == 5)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 6)
                        {
                            if (date.Month == 6)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 7)
                        {
                            if (date.Month == 7)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 8)
                        {
                            if (date.Month == 8)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 9)
                        {
                            if (date.Month == 9)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 10)
                        {
                            if (date.Month == 10)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 11)
                        {
                            if (date.Month == 11)
                            {
                                result.Add(i);
                            }
                        }
                        else if (key == 12 && date.Month == 12)
                        {
                            result.Add(i);
                        }
                        break;
                    }
                    case DatePart.Years:
                    {
                        int year;
                        try
                        {
                            // The year is the first four characters of the text; if reading or
                            // parsing them throws, continue moves to the next grouped value
                            // without adding this one.
                            year = ColorCodec.ParseInt(text.Substring(0, 4));
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (date.Year == year)
                        {
                            result.Add(i);
                        }
                        break;
                    }
                    case DatePart.Days:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int dayOfYear = date.DayOfYear;
                            // Outside years divisible by four, days from the 60th on are shifted
                            // up by one so every date uses a 366-day numbering: 1 March in such a
                            // year (day 60) becomes 61, the same key as 1 March in a year
                            // divisible by four.
                            if (date.Year % 4 != 0 && dayOfYear >= 60)
                            {
                                dayOfYear++;
                            }
                            if (key == dayOfYear)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Hours:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int hour = date.Hour;
                            if (hour == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Minutes:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int minute = date.Minute;
                            if (minute == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                    case DatePart.Seconds:
                    {
                        if (key != 0 && key != field.Grouping.Settings.Entries.Count - 1)
                        {
                            int second = date.Second;
                            if (second == key - 1)
                            {
                                result.Add(i);
                            }
                        }
                        break;
                    }
                }
            }
            else if (cell.GetKind() == ValueKind6.Number)
            {
                // Number values are tested against a range read from the item text. A '<' anywhere
                // selects the less-than form with the limit after the first character; otherwise a
                // '-' splits the text at its first dash into inclusive bounds; any other text uses
                // what follows the first character as an exclusive lower limit. "10-20" accepts
                // 10, 15 and 20, and "<-5" takes the first branch with limit -5.
                double number = cell.GetNumber();
                if (text.IndexOf('<') != -1)
                {
                    double limit = ColorCodec.ParseNumber(text.Substring(1));
                    // The comparisons are negated, so a NaN number also passes, since every
                    // comparison with NaN is false.
                    if (!(number >= limit))
                    {
                        result.Add(i);
                    }
                }
                else if (text.IndexOf('-') != -1)
                {
                    int separator = text.IndexOf('-');
                    double lower = ColorCodec.ParseNumber(text.Substring(0, separator));
                    double upper = ColorCodec.ParseNumber(text.Substring(separator + 1));
                    if (!(number < lower) && !(number > upper))
                    {
                        result.Add(i);
                    }
                }
                else
                {
                    double limit = ColorCodec.ParseNumber(text.Substring(1));
                    if (!(number <= limit))
                    {
                        result.Add(i);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Buckets candidates by the index of their Index-kind value in column, keeping their original
    /// order inside each bucket; null values and other kinds are left out, and a negative column
    /// returns null. Candidates with indexes 2, 5, 2 give {2: [c0, c2], 5: [c1]}.
    /// </summary>
    static Hashtable GroupByKey(int column, List<Candidate> candidates)
    {
        if (column < 0)
        {
            return null;
        }
        Hashtable hashtable = new Hashtable();
        for (int i = 0; i < candidates.Count; i++)
        {
            Candidate candidate = candidates[i];
            CellValue5 value = candidate.Values[column];
            if (value != null && value.GetKind() == ValueKind6.Index)
            {
                int key = value.GetIndex();
                List<Candidate> list = hashtable[key] as List<Candidate>;
                if (list == null)
                {
                    list = new List<Candidate>();
                    hashtable[key] = list;
                }
                list.Add(candidate);
            }
        }
        return hashtable;
    }

    /// <summary>
    /// Builds node's children for the field at level: each item that is not open and is either
    /// enabled or shown when empty gets a CellBinding with its rows. Each child is then expanded at
    /// the next level before ApplyRowRules, the removal of rows marked Removed and auto sort run on
    /// this node, so rules and sorting act bottom-up, after the subtree below exists.
    /// </summary>
    void ExpandBranch(CellBinding node, CacheItemStore store, int level, EvalContext context)
    {
        ColumnInfo5 field = store[level];
        bool showEmpty = field.ShowsEmpty();
        bool isValues = field.IsValuesField();
        PivotItemCollection items = field.GetItems();
        int itemCount = items.GetCount();
        int[] order = null;
        // Custom-sorted fields visit items in the order held by BackwardMap for row layout and by
        // ForwardMap otherwise; loop index i then maps to order[i], and grouped items pass their
        // own position through the same map.
        if (field.IsCustomSorted())
        {
            order = ((store.GetLayoutMode() == LayoutMode.Row) ? ((this.BackwardMap == null) ? null : this.BackwardMap[level]) : ((this.ForwardMap == null) ? null : this.ForwardMap[level]));
        }
        bool grouped = field.Grouping != null && field.Grouping.Settings != null;
        bool ordered = order != null;
        int column = field.Base.Index;
        // A grouped field with a revision of 0 or more groups rows by the revision column instead
        // of its own column.
        if (grouped)
        {
            int revision = field.Grouping.Settings.Revision;
            if (revision >= 0)
            {
                column = revision;
            }
        }
        List<Candidate> rows = node.Rows;
        if (rows == null)
        {
            return;
        }
        Hashtable groups = GroupByKey(column, rows);
        for (int i = 0; i < itemCount; i++)
        {
            // Every 1000 items, beginning at item 1000, CancellationChecker.Check gets a chance to
            // stop a long expansion.
            if (i > 0 && i % 1000 == 0)
            {
                this.bqui.CancellationChecker.Check();
            }
            int position = ordered ? order[i] : i;
            NavigationItem item = items[position];
            if (!item.IsOpen())
            {
                if (!item.IsDisabled() || field.ShowsEmpty())
                {
                    // Values fields, and checked items when IncludeChecked is set, get a child
                    // that shares the parent's row list instance rather than a filtered copy, so
                    // removals made through either node change both.
                    if (isValues || (field.IncludeChecked && item.IsChecked()))
                    {
                        CellBinding child = new CellBinding();
                        node.Children.Add(child);
                        child.Item = item;
                        child.Position = position;
                        child.Rows = node.Rows;
                    }
                    else
                    {
                        List<Candidate> list = null;
                        int childPosition = position;
                        // Grouped items gather the rows of every grouped value position they
                        // resolve to, and their child position comes from the item's own position,
                        // passed through the custom order when there is one.
                        if (grouped && field.Grouping.Settings.Revision != -1)
                        {
                            list = this.GatherRowsByIndex(field, item, groups);
                            childPosition = (ordered ? order[item.GetPosition()] : item.GetPosition());
                        }
                        else
                        {
                            // With a negative column GroupByKey returned null, so plain items are
                            // skipped.
                            if (column < 0)
                            {
                                continue;
                            }
                            list = (List<Candidate>)groups[item.ItemIndex];
                        }
                        // An item with no rows is dropped unless the field shows empty items, in
                        // which case it gets an empty list, so a child's Rows is not left null.
                        if (list == null || list.Count == 0)
                        {
                            if (!showEmpty)
                            {
                                continue;
                            }
                            if (list == null)
                            {
                                list = new List<Candidate>();
                            }
                        }
                        CellBinding child = new CellBinding();
                        node.Children.Add(child);
                        child.Item = item;
                        child.Position = childPosition;
                        child.Rows = list;
                    }
                }
            }
        }
        int childCount = node.Children.Count;
        int levelCount = store.GetCount();
        for (int j = 0; j < childCount; j++)
        {
            CellBinding child = (CellBinding)node.Children[j];
            // Recursion stops at the store's last level, and children whose item reports
            // IsSelected are not expanded.
            if (!child.Item.IsSelected() && child.Rows != null && level + 1 != levelCount)
            {
                this.ExpandBranch(child, store, level + 1, context);
            }
        }
        this.ApplyRowRules(node, context, field);
        // Walks backwards so RemoveAt does not shift entries not yet visited.
        for (int k = node.Rows.Count - 1; k >= 0; k--)
        {
            if (node.Rows[k].Removed)
            {
                node.Rows.RemoveAt(k);
            }
        }
        if (!isValues && field.IsAutoSort())
        {
            int sortField = field.GetAutoSortField();
            // Auto sort runs only for non-values fields whose sort field index is within [0,
            // BranchCount).
            if (sortField >= 0 && sortField < this.BranchCount)
            {
                this.SortSiblings(node, field, sortField, context);
            }
        }
    }

    /// <summary>
    /// Maps a grouped item to the positions of matching grouped values. A field with no grouped
    /// values of its own goes to MatchPeriodIndices, which reads values from the field at the
    /// revision index; otherwise MatchDateCells is used, given the filter's start time for
    /// DateRange grouping and DateTime.MinValue otherwise. Both return a list, possibly empty, and
    /// never null.
    /// </summary>
    ArrayList ResolveCellIndices(ColumnInfo5 field, NavigationItem item)
    {
        ArrayList arrayList = null;
        ReportSettings settings = field.Grouping.Settings;
        int revision = settings.Revision;
        if (field.Grouping.Values == null || field.Grouping.Values.Count == 0)
        {
            arrayList = this.MatchPeriodIndices(item.GetItemIndex(), field, item, revision);
        }
        else if (field.Grouping.Values != null)
        {
            arrayList = this.MatchDateCells((settings.GetStatus() == ColumnKind.DateRange) ? settings.EnsureFilter().StartTime : DateTime.MinValue, item.GetItemIndex(), field, item);
        }
        return arrayList;
    }

    /// <summary>
    /// Concatenates, in the order ResolveCellIndices returns the positions, the row lists groups
    /// holds for them; positions with no list or an empty one add nothing.
    /// </summary>
    List<Candidate> GatherRowsByIndex(ColumnInfo5 field, NavigationItem item, Hashtable groups)
    {
        ArrayList indices = this.ResolveCellIndices(field, item);
        List<Candidate> list = new List<Candidate>();
        int count = indices.Count;
        for (int i = 0; i < count; i++)
        {
            List<Candidate> group = (List<Candidate>)groups[(int)indices[i]];
            if (group != null && group.Count != 0)
            {
                list.AddRange(group);
            }
        }
        return list;
    }

    /// <summary>
    /// Applies to node's children the field's auto-show setting and then every rule in the comment
    /// collection that concerns this field. Rules of kind 13 or lower go to FilterChildren when
    /// rule.FieldIndex equals the field's position and the field is not a values field. Higher
    /// kinds need a data field index in [0, BranchCount) and rule.FieldIndex equal to field.Index,
    /// and run as top count or top values through OrderChildren or as a value filter through
    /// FilterByCriteria.
    /// </summary>
    void ApplyRowRules(CellBinding node, EvalContext context, ColumnInfo5 field)
    {
        ColumnRule rule;
        if (field.IsAutoShow())
        {
            int showField = field.GetAutoShowField();
            if (showField >= 0)
            {
                ColumnInfo5 dataField = this.bque.DataFields()[showField];
                this.OrderChildren(dataField, node, field.IsAutoShowTop(), field.GetAutoShowCount(), context);
            }
        }
        if (this.bque.CommentCollection() != null && this.bque.CommentCollection().Count > 0)
        {
            int position = field.GetPosition();
            int count = this.bque.CommentCollection().Count;
            for (int i = 0; i < count; i++)
            {
                rule = this.bque.CommentCollection()[i];
                int fieldIndex = rule.FieldIndex;
                if ((int)rule.GetKind() <= 13)
                {
                    if (!field.IsValuesField() && fieldIndex == position)
                    {
                        this.FilterChildren(fieldIndex, node, rule, context);
                    }
                }
                else
                {
                    int dataIndex = rule.GetDataFieldIndex();
                    if (this.BranchCount != 0 && dataIndex >= 0 && dataIndex < this.BranchCount)
                    {
                        ColumnInfo5 dataField = this.bque.DataFields()[dataIndex];
                        AutoFilter criteria = rule.GetFilter();
                        if (fieldIndex == field.Index)
                        {
                            if (rule.Operator == OperatorKind.TopCount || rule.Operator == OperatorKind.TopValues)
                            {
                                RowSource conditions = criteria.Conditions;
                                int conditionCount = conditions.Count;
                                for (int j = 0; j < conditionCount; j++)
                                {
                                    CodeEmitter2 condition = conditions.GetAt(j);
                                    if (condition.GetKind() == ElementKind7.Percentile)
                                    {
                                        PercentileRule percentile = (PercentileRule)condition.Value;
                                        bool isTop = percentile.IsTop();
                                        bool isPercent = percentile.IsPercent();
                                        int limit = percentile.GetCount();
                                        if (isPercent)
                                        {
                                            // Percent limits scale the total number of matched
                                            // rows in bqul, not this node's children, using
                                            // integer division with a floor of 1: 10 percent of 25
                                            // rows gives 250 / 100 = 2, and 3 percent of 20 gives
                                            // 0, raised to 1.
                                            limit = limit * this.bqul.Count / 100;
                                            if (limit == 0)
                                            {
                                                limit = 1;
                                            }
                                        }
                                        this.OrderChildren(dataField, node, isTop, limit, context);
                                        // Only the first percentile condition of the rule is
                                        // applied.
                                        break;
                                    }
                                }
                            }
                            else if (CellLinker.IsValueFilter(rule.Operator))
                            {
                                this.FilterByCriteria(dataField, node, criteria, context);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the label and value cells for page field index, the adjacent cells [row, col] and
    /// [row, col + 1] of bquf. Entries are numbered from 1 within blocks of GetSpacing() entries,
    /// and remainder 0 marks the last entry of a block. Fill mode 0 runs a block down the rows with
    /// blocks three columns apart; other modes run a block across in steps of three columns with
    /// blocks one row apart. GetSpacing() must not be zero.
    /// </summary>
    CellEditor[] GetPeriodCells(CellRange6 range, int index)
    {
        int column = (index + 1) % this.bque.GetSpacing();
        int block = (index + 1) / this.bque.GetSpacing();
        int row = range.StartRow;
        int col = range.StartColumn;
        // With fill mode 0 and spacing 4: index 0 gives remainder 1 and block 0, so StartRow and
        // StartColumn; index 3 gives remainder 0 and block 1, so EndRow and StartColumn; index 4
        // gives StartRow and StartColumn + 3.
        if (this.bque.GetFillMode() == 0)
        {
            if (column > 0)
            {
                row += column - 1;
            }
            else
            {
                row = range.EndRow;
            }
            if (block > 0)
            {
                col += block * 3;
                if (column == 0)
                {
                    col -= 3;
                }
            }
        }
        else
        {
            // With another fill mode and spacing 4: index 1 lands at StartRow and StartColumn + 3,
            // index 3 at StartRow and EndColumn - 1, and index 4 at StartRow + 1 and StartColumn.
            if (block > 0)
            {
                row += block;
                if (column == 0)
                {
                    row--;
                }
            }
            if (column > 0)
            {
                col += (column - 1) * 3;
            }
            else
            {
                col = range.EndColumn - 1;
            }
        }
        return new CellEditor[]
        {
            this.bquf[row, col],
            this.bquf[row, col + 1]
        };
    }

    /// <summary>
    /// Writes each page field's name into its label cell and its current selection into the value
    /// cell beside it, with border styling on both. The loop covers every page field, but nothing
    /// is written when RowCount2 is 0. The value cell shows a single item's value with its format,
    /// Caption when every item is hidden, or Footnote otherwise.
    /// </summary>
    void ApplyCellValues()
    {
        int count = this.bque.PageFields().GetCount();
        if (this.RowCount2 == 0)
        {
            return;
        }
        CellEditor cell = null;
        for (int j = 0; j < count; j++)
        {
            CellEditor[] cells = this.GetPeriodCells(this.Anchor, j);
            ColumnInfo5 field = this.bque.PageFields()[j];
            int itemCount = field.GetItems().GetCount();
            cell = cells[0];
            if (cell != null)
            {
                // A null or empty display name falls back to the field's name.
                if (field.GetDisplayName() != null && field.GetDisplayName().Length > 0)
                {
                    cell.SetText(field.GetDisplayName());
                }
                else
                {
                    cell.SetText(field.GetName());
                }
                this.ApplyBorderStyle(cell, j, 0);
            }
            // A field that allows multiple selections, has more than one item and selected index
            // 32765 is switched to multi-select here; the branches below see the change and it
            // stays on the field.
            if (field.AllowsMultiple() && field.GetSelectedIndex() == 32765 && field.GetItems().GetCount() > 1)
            {
                field.SetMultiSelect(true);
            }
            // A multi-select field with selected index 32765 and exactly one item shows that
            // item's value.
            if (field.GetSelectedIndex() == 32765 && field.IsMultiSelect() && itemCount == 1)
            {
                cell = cells[1];
                if (cell != null)
                {
                    NavigationItem item = field.GetItems()[0];
                    object value = this.GetValueObject(item);
                    cell.SetValue(value);
                    CellFormat7 format = this.GetItemFormat(field, item);
                    // The item's format is applied only to a date value or when it has a number
                    // format or a nonzero format id; other values get no ApplyStyle call.
                    if (value is DateTime || !format.GetNumberFormat().Equals(string.Empty) || format.GetFormatId() != 0)
                    {
                        cell.ApplyStyle(format);
                    }
                    this.ApplyBorderStyle(cell, j, 1);
                }
            }
            else
            {
                // The condition reduces to selected index 32765 or multi-select; either way, a
                // field whose items are all hidden shows Caption and moves to the next field.
                if ((field.GetSelectedIndex() == 32765 && !field.IsMultiSelect()) || field.IsMultiSelect())
                {
                    if (itemCount == field.GetHiddenCount())
                    {
                        cell = cells[1];
                        if (cell != null)
                        {
                            cell.SetText(this.Caption);
                            this.ApplyBorderStyle(cell, j, 1);
                        }
                        continue;
                    }
                }
                // Single select, or multi-select with exactly one item not counted by
                // CountVisible, shows one item: the first item that is not open for multi-select,
                // and the item at the selected index otherwise.
                if (!field.IsMultiSelect() || (field.IsMultiSelect() && itemCount - field.GetItems().CountVisible() == 1))
                {
                    cell = cells[1];
                    NavigationItem selected = null;
                    if (field.IsMultiSelect())
                    {
                        for (int i = 0; i < itemCount; i++)
                        {
                            if (!field.GetItems()[i].IsOpen())
                            {
                                selected = field.GetItems()[i];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A single-select field still at 32765 with some item not hidden shows
                        // Footnote instead of an item.
                        if (field.GetSelectedIndex() == 32765)
                        {
                            cell.SetText(this.Footnote);
                            this.ApplyBorderStyle(cell, j, 1);
                            continue;
                        }
                        selected = field.GetItems()[field.GetSelectedIndex()];
                    }
                    object value = this.GetValueObject(selected);
                    cell.SetValue(value);
                    CellFormat7 format = this.GetItemFormat(field, selected);
                    if (value is DateTime || !format.GetNumberFormat().Equals(string.Empty) || format.GetFormatId() != 0)
                    {
                        cell.ApplyStyle(format);
                    }
                    this.ApplyBorderStyle(cell, j, 1);
                }
                else if (field.IsMultiSelect())
                {
                    // Multi-select with any other number of items outside CountVisible shows
                    // Footnote.
                    cell = cells[1];
                    if (cell != null)
                    {
                        cell.SetText(this.Footnote);
                        this.ApplyBorderStyle(cell, j, 1);
                    }
                }
            }
        }
    }
}
