/*
 * Brings a pivot-style sheet graphic back in line with its refreshed data source. CreateSheetView
 * checks the entry kind, recalculates its formula and builds a PivotView. It returns null when the
 * entry is already shared and isForCalc is false, or when the entry's value is pending. ApplyView
 * stores the graphic and its source in fields that every other instance method reads, then runs
 * its steps in a fixed order. Those steps prune or ungroup removed calculated fields, rebuild each
 * field's items, copy item lists into the row, column and page areas, remap and drop headers,
 * prune links, and remove workbook header items owned by the source.
 */
using System;
using System.Collections;

internal sealed class PivotCacheRefresher
{
    /// <summary>
    /// The graphic being refreshed. ApplyView sets it, and every other instance method reads it,
    /// including the internal SyncCacheItems.
    /// </summary>
    private SheetGraphic graphic;

    /// <summary>
    /// The graphic's source entry, captured with graphic; its children define the field order that
    /// SyncCacheItems and UpdateFieldItems follow.
    /// </summary>
    private EntryBase source;

    internal Workbook3 GetCacheRoot()
    {
        return graphic.Owner.Host.Workbook;
    }

    internal PivotView CreateSheetView(bool isForCalc, EntryBase entry)
    {
        // Only Sheet and Consolidation entries are supported; a null entry or any other kind
        // throws FormulaException with ErrorKind.UnsupportedFeature.
        if (entry == null)
        {
            throw new FormulaException(ErrorKind.UnsupportedFeature, StringPool.Lookup(-188060727));
        }

        if (entry.CreateNode() != BuiltinKind.Sheet && entry.CreateNode() != BuiltinKind.Consolidation)
        {
            throw new FormulaException(ErrorKind.UnsupportedFeature, StringPool.Lookup(-188060727));
        }

        // A view is built only for an entry not yet shared, or whenever isForCalc is true;
        // otherwise null is returned. Null is also returned when a sheet-kind formula still has no
        // value after Recalculate.
        if (false == entry.IsShared || isForCalc)
        {
            entry.Formula.Recalculate();
            if (IsValuePending(entry))
            {
                return null;
            }

            PivotView view = new PivotView(entry);
            if (entry.CreateNode() == BuiltinKind.Sheet)
            {
                entry.Refresh(view);
            }
            else if (entry.CreateNode() == BuiltinKind.Consolidation)
            {
                entry.Refresh(view);
            }

            // The view is attached and detached again before the entry is flagged shared, so a
            // later call without isForCalc returns null.
            entry.Attach(view);
            entry.Detach(view);
            entry.IsShared = true;
            return view;
        }

        return null;
    }

    internal void ApplyView(SheetGraphic sheet, bool isForCalc, PivotView view)
    {
        this.graphic = sheet;
        this.source = sheet.Source;
        if (view == null)
        {
            return;
        }

        sheet.ActiveView = null;
        // For a consolidation source with more than two fields, the field at index 2 is prepared
        // for refresh before the other steps.
        if (this.source.CreateNode() == BuiltinKind.Consolidation && sheet.AllFields().ItemCount() > 2)
        {
            sheet.AllFields()[2].PrepareRefresh();
        }

        // The order matters. UpdateFieldItems records each changed field's PreviousItems, and
        // CopyItemLists copies the rebuilt lists into the areas. RemoveInvalidHeaders then remaps
        // references through PreviousItems, clears them and checks ranges, and the pruning steps
        // check indices against the rebuilt lists.
        this.RefreshRemovedFields(view);
        this.UpdateFieldItems(view);
        CopyItemLists(view);
        this.RemoveInvalidHeaders(view);
        this.RemoveEmptyLinks();
        this.RemoveDeletedHeaders();
    }

    private void RefreshRemovedFields(PivotView view)
    {
        // Runs only for a sheet-kind formula that has a value.
        if (this.source.Formula.Kind() != BuiltinKind.Sheet)
        {
            return;
        }

        NameFormula formula = (NameFormula)this.source.Formula;
        if (formula.GetValue() == null)
        {
            return;
        }

        if (view.HasRemovedItems)
        {
            // Walks the fields from last to first so RemoveField does not shift indices still to
            // be visited. Only calculated fields are touched. One past the source's field count is
            // removed when its grouping base index is flagged in RemovedFlags, and one within that
            // count loses its grouping when its own index is flagged.
            for (int num = graphic.AllFields().ItemCount() - 1; num >= 0; num--)
            {
                ColumnInfo5 field = graphic.AllFields()[num];
                if (!field.IsCalculated())
                {
                    continue;
                }

                if (num >= graphic.Source.GetCount())
                {
                    int num2 = field.Field.Grouping.BaseIndex;
                    if (view.HasRemovedItems && num2 >= 0 && num2 < view.RemovedFlags.Length && view.RemovedFlags[num2])
                    {
                        graphic.RemoveField(field);
                    }
                }
                else if (view.RemovedFlags[num])
                {
                    field.Field.Grouping = null;
                }
            }
        }

        // Fields are resynced when the view reports a change or when the field count differs from
        // the source's child count. Prepare and Complete bracket SyncCacheItems, and references
        // are remapped last.
        if (view.IsChanged || graphic.AllFields().ItemCount() != graphic.Source.CountChildren())
        {
            view.Prepare(graphic);
            this.SyncCacheItems(view);
            view.Complete(graphic);
            RemapLinkReferences(view);
        }
    }

    private void RemapLinkReferences(PivotView view)
    {
        // There is nothing to remap when there are no links and no headers, or when the view
        // removed no names.
        int num = graphic.GetLinks().Count;
        if (num < 1 && graphic.Headers.Count < 1)
        {
            return;
        }

        if (view.RemovedNames == null || view.RemovedNames.Count == 0)
        {
            return;
        }

        for (int i = 0; i < num; i++)
        {
            ArrayList arrayList = graphic.GetLinks()[i].States;
            for (int j = 0; j < arrayList.Count; j++)
            {
                DrawState state = (DrawState)arrayList[j];
                this.RemapStateReferences(state, view);
            }
        }

        int count2 = graphic.Headers.Count;
        for (int k = 0; k < count2; k++)
        {
            IHeaderSource header = graphic.Headers[k];
            this.RemapStateReferences(header.State, view);
        }
    }

    private void RemapStateReferences(DrawState state, PivotView view)
    {
        CellList commands = state.Commands;
        for (int i = 0; i < commands.Count; i++)
        {
            CellValue4 cell = commands[i];
            // Only cells whose sheet index is 65534 are remapped here; IsInvalidReference measures
            // that index against the data-field count.
            if (cell.GetSheetIndex() != 65534)
            {
                continue;
            }

            ArrayList references = cell.References;
            // Runs backwards so RemoveAt does not skip entries. A MapItemIndex result of -1 drops
            // a reference, -2 leaves it as is, and any other value replaces it; references [0, 3]
            // with 3 mapped to 1 become [0, 1].
            for (int num = references.Count - 1; num >= 0; num--)
            {
                int num2 = view.MapItemIndex((int)references[num]);
                if (num2 == -1)
                {
                    references.RemoveAt(num);
                }
                else if (num2 != -2)
                {
                    references[num] = num2;
                }
            }
        }
    }

    internal void SyncCacheItems(PivotView view)
    {
        CacheItemStore store = graphic.Fields.Store;
        // The current items are cloned into a pool of leftovers, and store.Items is rebuilt in the
        // source's child order. Each child reuses the first pooled field whose name matches
        // ignoring case and takes its position; otherwise a new field with area Undefined is
        // created. Pool [A, B, C] with children [b, D] gives [B at 0, new D at 1].
        ArrayList arrayList = (ArrayList)store.Items.Clone();
        int count = 0;
        if (source.Children != null)
        {
            count = source.Children.Count;
        }

        store.Items = new ArrayList(count);
        for (int i = 0; i < count; i++)
        {
            PivotField pivotField = (PivotField)source.Children[i];
            bool flag = false;
            for (int j = 0; j < arrayList.Count; j++)
            {
                ColumnInfo5 existing = (ColumnInfo5)arrayList[j];
                if (StringHelpers.EqualsIgnoreCase(existing.GetName(), pivotField.Name))
                {
                    store.Add(existing);
                    existing.Position = i;
                    arrayList.RemoveAt(j);
                    flag = true;
                    break;
                }
            }

            if (!flag)
            {
                ColumnInfo5 created = new ColumnInfo5(store);
                created.Area = LayoutMode.Undefined;
                created.Field = pivotField;
                created.Position = i;
                store.Items.Add(created);
            }
        }

        if (arrayList.Count <= 0)
        {
            return;
        }

        // Fields left in the pool have no matching source child and are removed from the graphic,
        // which is A and C in the example above.
        for (int k = 0; k < arrayList.Count; k++)
        {
            ColumnInfo5 obj = (ColumnInfo5)arrayList[k];
            graphic.RemoveField(obj);
        }
    }

    private void RemoveDeletedHeaders()
    {
        ItemCollection13 headerItems = GetCacheRoot().GetHeaderItems();
        HeaderSource2 headerItem = null;
        for (int i = 0; i < headerItems.Count; i++)
        {
            headerItem = headerItems[i];
            // Header items owned by the source are removed, and a source Id of -1 matches none.
            // After a successful TryRemove the same index is checked again, so no item is skipped
            // when the removal shortens headerItems.
            if (source != null && -1 != source.Id && (long)headerItem.OwnerId == source.Id && headerItem.TryRemove())
            {
                i--;
            }
        }
    }

    private void RemoveEmptyLinks()
    {
        ArrayList arrayList = null;
        CellList commands = null;
        // Prunes in three levels: invalid cells from each state, then states left with no cells,
        // then links left with no states. Each RemoveAt steps its index back so the next element
        // is not skipped.
        for (int i = 0; i < graphic.GetLinks().Count; i++)
        {
            arrayList = graphic.GetLinks()[i].States;
            for (int j = 0; j < arrayList.Count; j++)
            {
                commands = ((DrawState)arrayList[j]).Commands;
                for (int k = 0; k < commands.Count; k++)
                {
                    if (this.IsInvalidReference(commands[k]))
                    {
                        commands.RemoveAt(k);
                        k--;
                    }
                }

                if (commands.Count == 0)
                {
                    arrayList.RemoveAt(j);
                    j--;
                }
            }

            if (arrayList.Count == 0)
            {
                graphic.GetLinks().RemoveAt(i);
                i--;
            }
        }
    }

    private bool IsInvalidReference(CellValue4 cell)
    {
        int sheetIndex = cell.GetSheetIndex();
        // num becomes the item limit for the cell: the data-field count for index 65534, otherwise
        // the point count of the field at that index. An index past the field list, a field
        // without Field, or a limit of 0 makes the cell invalid.
        int num = -1;
        if (sheetIndex == 65534)
        {
            num = graphic.DataFields().ItemCount();
        }
        else
        {
            if (sheetIndex >= graphic.AllFields().ItemCount())
            {
                return true;
            }

            if (graphic.AllFields()[sheetIndex].Field != null)
            {
                num = graphic.AllFields()[sheetIndex].Field.Points.Count;
            }
        }

        if (num == -1 || num == 0)
        {
            return true;
        }

        ArrayList references = cell.References;
        // A cell with no references is kept.
        if (references.Count == 0)
        {
            return false;
        }

        // References at or above the limit are removed in place, and the cell is invalid only if
        // none remain; with limit 3, [1, 4] becomes [1] and is kept, while [5] becomes [] and is
        // removed.
        for (int i = 0; i < references.Count; i++)
        {
            if ((int)references[i] >= num)
            {
                references.RemoveAt(i);
                i--;
            }
        }

        return references.Count == 0;
    }

    private void RemapItemReferences(DrawState state, bool isInLinkSheet)
    {
        for (int i = 0; i < state.Commands.Count; i++)
        {
            CellValue4 cell = state.Commands[i];
            // Null cells and 65534 cells are skipped; RemapStateReferences remaps the latter.
            if (cell == null || cell.GetSheetIndex() == 65534)
            {
                continue;
            }

            ArrayList references = cell.References;
            for (int j = 0; j < references.Count; j++)
            {
                int num = (int)references[j];
                int num2 = this.MapItemIndex(cell.GetSheetIndex(), num);
                // A -1 from MapItemIndex drops the reference and steps j back; any other result
                // replaces it.
                if (num2 == -1)
                {
                    references.RemoveAt(j);
                    j--;
                }
                else
                {
                    references[j] = num2;
                }
            }
        }
    }

    private void RemapAllItemReferences()
    {
        // Remaps every field layout state and every header state, then clears PreviousItems on all
        // fields. The mapping is therefore applied once, and later MapItemIndex calls return
        // indices unchanged.
        for (int i = 0; i < graphic.AllFields().ItemCount(); i++)
        {
            ColumnInfo5 field = graphic.AllFields()[i];
            if (field.Layout != null)
            {
                this.RemapItemReferences(field.Layout, isInLinkSheet: true);
            }
        }

        for (int j = 0; j < graphic.Headers.Count; j++)
        {
            IHeaderSource header = graphic.Headers[j];
            this.RemapItemReferences(header.GetState(), isInLinkSheet: false);
        }

        int count = graphic.AllFields().ItemCount();
        for (int k = 0; k < count; k++)
        {
            graphic.AllFields()[k].PreviousItems = null;
        }
    }

    private int MapItemIndex(ushort sheetIndex, int oldItemIndex)
    {
        ArrayList previousItems = graphic.AllFields()[sheetIndex].PreviousItems;
        // A field with no PreviousItems was not rebuilt, so its indices stand.
        if (previousItems == null)
        {
            return oldItemIndex;
        }

        // An index past the old list maps to -1. An index still inside the new item list is kept.
        // Otherwise the old item's value is searched among the new items by Equals or reference
        // equality, giving -1 when absent. With 5 old items and 3 new ones, index 1 stays 1, and
        // index 4 whose value now sits at position 2 maps to 2.
        if (oldItemIndex >= previousItems.Count)
        {
            return -1;
        }

        NavigationItem oldItem = (NavigationItem)previousItems[oldItemIndex];
        PivotItemCollection items = graphic.AllFields()[sheetIndex].GetItems();
        int num = items.GetCount();
        if (oldItemIndex < num)
        {
            return oldItemIndex;
        }

        for (int i = 0; i < num; i++)
        {
            NavigationItem item = items[i];
            if ((item.GetValue() != null && item.GetValue().Equals(oldItem.GetValue())) || item.GetValue() == oldItem.GetValue())
            {
                return i;
            }
        }

        return -1;
    }

    private void RemoveInvalidHeaders(PivotView view)
    {
        // References are remapped first so the range checks below see the new item indices.
        RemapAllItemReferences();
        int count = graphic.Headers.Count;
        ArrayList arrayList = new ArrayList();
        for (int i = 0; i < count; i++)
        {
            IHeaderSource header = graphic.Headers[i];
            // State.Opacity is compared as a field index here: any value other than 255 that
            // reaches the field count marks the header for removal.
            if (header.State.Opacity != 255)
            {
                if (header.State.Opacity >= graphic.AllFields().ItemCount())
                {
                    arrayList.Add(graphic.Headers[i]);
                    continue;
                }
            }

            if (header.State.Commands.Count <= 0)
            {
                continue;
            }

            for (int j = 0; j < header.State.Commands.Count; j++)
            {
                CellValue4 cell = header.State.Commands[j];
                if (cell != null)
                {
                    ushort num = cell.GetSheetIndex();
                    // A header is also removed when any cell points past the field list, holds an
                    // item index above the last point of its field, or, for index 65534, holds one
                    // above the last data field.
                    if ((num != 65534 && num >= graphic.AllFields().ItemCount()) || (num != 65534 && graphic.AllFields()[num].Field != null && graphic.AllFields()[num].Field.Points != null && HasIndexAbove(cell.References, graphic.AllFields()[num].Field.Points.Count - 1)) || (num == 65534 && HasIndexAbove(cell.References, graphic.DataFields().ItemCount() - 1)))
                    {
                        arrayList.Add(graphic.Headers[i]);
                        break;
                    }
                }
            }
        }

        // Removal waits until the scan ends so graphic.Headers does not change while it is being
        // indexed.
        foreach (IHeaderSource item in arrayList)
        {
            graphic.Headers.Remove(item);
        }
    }

    private bool HasIndexAbove(ArrayList list, int max)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if ((int)list[i] > max)
            {
                return true;
            }
        }

        return false;
    }

    private void CopyItemLists(PivotView view)
    {
        // Each row, column and page field whose base index is neither -2 nor 65534 gets a copy of
        // the item list of the field at that base index. ArrayList.Clone is shallow, so the areas
        // hold the same NavigationItem objects in separate lists.
        foreach (ColumnInfo5 rowField in graphic.RowFields().Items)
        {
            if (rowField.GetBaseIndex() == -2)
            {
                continue;
            }

            if (rowField.GetBaseIndex() != 65534)
            {
                PivotItemCollection items = rowField.Items;
                ArrayList copy = (ArrayList)graphic.AllFields()[rowField.GetBaseIndex()].Items.InnerList.Clone();
                items.InnerList = copy;
            }
        }

        foreach (ColumnInfo5 columnField in graphic.ColumnFields().Items)
        {
            if (columnField.GetBaseIndex() == -2)
            {
                continue;
            }

            if (columnField.GetBaseIndex() != 65534)
            {
                columnField.Items.InnerList = (ArrayList)graphic.AllFields()[columnField.GetBaseIndex()].Items.InnerList.Clone();
            }
        }

        foreach (ColumnInfo5 pageField in graphic.PageFields().Items)
        {
            if (pageField.GetBaseIndex() != -2 && pageField.GetBaseIndex() != 65534)
            {
                pageField.Items.InnerList = (ArrayList)graphic.AllFields()[pageField.GetBaseIndex()].Items.InnerList.Clone();
                // A page selection that is not already 32765 and lies past the end of the copied
                // list is set to 32765.
                if (pageField.GetSelectedIndex() != 32765 && pageField.GetSelectedIndex() >= pageField.Items.GetCount())
                {
                    pageField.SetSelectedIndex(32765);
                }
            }
        }

        // When ActiveFieldItem exists, its list is cleared and SelectedField receives one
        // NavigationItem per data field, with item index i and Source set to that data field.
        if (graphic.ActiveFieldItem() != null)
        {
            graphic.ActiveFieldItem().Items.InnerList.Clear();
            for (int i = 0; i < graphic.DataFields().Items.Count; i++)
            {
                ColumnInfo5 dataField = (ColumnInfo5)graphic.DataFields().Items[i];
                NavigationItem item = new NavigationItem(graphic.SelectedField.Items);
                graphic.SelectedField.Items.AddItem(item);
                item.SetItemIndex(i);
                item.Source = dataField;
            }
        }
    }

    /// <summary>
    /// True only for a sheet-kind formula whose value is still null; other formula kinds never
    /// count as pending.
    /// </summary>
    private static bool IsValuePending(EntryBase entry)
    {
        if (entry.Formula.Kind() != BuiltinKind.Sheet)
        {
            return false;
        }

        return ((NameFormula)entry.Formula).GetValue() == null;
    }

    private void UpdateFieldItems(PivotView view)
    {
        if (source == null)
        {
            return;
        }

        // Fields are paired with source children by index, and a pair whose Field already is that
        // child is skipped.
        for (int i = 0; i < source.GetCount(); i++)
        {
            ColumnInfo5 field = graphic.AllFields()[i];
            PivotField pivotField = (PivotField)source.Children[i];
            if (ReferenceEquals(pivotField, field.Field))
            {
                continue;
            }

            // The old list is saved as PreviousItems before any change so MapItemIndex can
            // translate references later; data fields stop here.
            field.PreviousItems = field.GetItems().InnerList;
            if (field.IsDataField())
            {
                continue;
            }

            // Calculated fields, and fields in area Undefined with no items, only take the new
            // Field.
            if (field.IsCalculated())
            {
                field.Field = pivotField;
                continue;
            }

            if ((field.Items == null || field.Items.GetCount() <= 0) && field.Area == LayoutMode.Undefined)
            {
                field.Field = pivotField;
                continue;
            }

            // A child without Points gives no items. If it also cannot be edited, a field in the
            // row, column or page area loses its items and leaves that area.
            if (pivotField.Points == null)
            {
                if (!pivotField.CanEdit())
                {
                    if (field.Area == LayoutMode.Row || field.Area == LayoutMode.Column || field.Area == LayoutMode.Page)
                    {
                        field.Items = null;
                        graphic.GetArea(field.Area).Remove(field);
                    }
                }

                field.Field = pivotField;
                continue;
            }

            // A page field's in-range selection is remembered so it can be found again by value
            // once the items are rebuilt.
            NavigationItem selectedItem = null;
            if (field.Area == LayoutMode.Page)
            {
                int selectedIndex = field.GetSelectedIndex();
                if (selectedIndex >= 0 && selectedIndex < field.GetItems().GetCount())
                {
                    selectedItem = field.GetItems()[selectedIndex];
                }
            }

            Hashtable hashtable = new Hashtable();
            // rebuild is true for an auto-sorted field with no sort field index, or while the
            // graphic is loading. The new list then follows point order, sorted when a sort is
            // pending, and old items are looked up by value. Otherwise the old order is kept and
            // new points are matched to it.
            bool sortPending = field.IsAutoSort() && field.GetSortFieldIndex() == -1;
            bool rebuild = sortPending || graphic.IsLoading();
            ArrayList oldItems = field.GetItems().InnerList;
            ArrayList ordered = oldItems;
            bool markNew = false;
            for (int j = 0; j < oldItems.Count; j++)
            {
                NavigationItem oldEntry = (NavigationItem)oldItems[j];
                // markNew is set if any old item is open while the field does not include new
                // items; every new item is then created open.
                if (oldEntry.IsOpen() && !field.IncludeNewItems)
                {
                    markNew = true;
                }

                object oldValue = oldEntry.GetValue();
                // Tag keeps each old item's value as read before Field is replaced below.
                // Hashtable takes no null keys, so null values use SheetGraphic.ResourceKeyD, and
                // with duplicate values the later item wins the key.
                oldEntry.Tag = oldValue;
                if (rebuild)
                {
                    hashtable[oldValue ?? SheetGraphic.ResourceKeyD] = oldEntry;
                }
            }

            field.Field = pivotField;
            field.Items.InnerList = new ArrayList();
            int pointCount = field.Field.Points.Count;
            for (int k = 0; k < pointCount; k++)
            {
                ColumnDef point = field.Field.Points[k];
                object pointValue = point.GetValue();
                NavigationItem newEntry = new NavigationItem(field.Items);
                if (markNew)
                {
                    newEntry.SetOpen(true);
                }

                // Items for missing points are locked, and each item's index is its point position
                // k.
                if (point.IsMissing)
                {
                    newEntry.SetLocked(true);
                }

                newEntry.SetItemIndex(k);
                if (rebuild)
                {
                    field.Items.InnerList.Add(newEntry);
                }
                else
                {
                    hashtable[pointValue ?? SheetGraphic.ResourceKeyD] = newEntry;
                }
            }

            if (rebuild)
            {
                if (sortPending)
                {
                    // The pending sort reorders the freshly built items using the order computed
                    // by ChartSeriesBuilder.ComputeSortOrder.
                    int[] order = ChartSeriesBuilder.ComputeSortOrder(field, field.GetItems().InnerList, false);
                    ordered = field.GetItems().InnerList;
                    field.GetItems().InnerList = new ArrayList();
                    for (int m = 0; m < order.Length; m++)
                    {
                        field.GetItems().AddItem((NavigationItem)ordered[order[m]]);
                    }
                }

                ordered = field.GetItems().InnerList;
            }

            // Pairs each item with its counterpart by value. In rebuild mode it walks the new
            // items and looks up old ones; otherwise it walks the old items by Tag, appends the
            // matched new item and removes it from the table. An old item with no counterpart is
            // locked, and a matched pair copies the open, selected and checked flags onto the new
            // item.
            for (int n = 0; n < ordered.Count; n++)
            {
                NavigationItem current = (NavigationItem)ordered[n];
                object key = rebuild ? current.GetValue() : current.Tag;
                object mapKey = key ?? SheetGraphic.ResourceKeyD;
                NavigationItem match = (NavigationItem)hashtable[mapKey];
                NavigationItem oldItem = null;
                NavigationItem newItem = null;
                if (rebuild)
                {
                    oldItem = match;
                    newItem = current;
                }
                else
                {
                    oldItem = current;
                    newItem = match;
                    if (match != null)
                    {
                        hashtable.Remove(mapKey);
                    }

                    if (newItem != null)
                    {
                        field.GetItems().InnerList.Add(newItem);
                    }
                }

                if (newItem == null)
                {
                    if (oldItem != null)
                    {
                        oldItem.SetLocked(true);
                    }
                }
                else if (oldItem != null)
                {
                    newItem.SetOpen(oldItem.IsOpen());
                    newItem.SetSelected(oldItem.IsSelected());
                    newItem.SetChecked(oldItem.IsChecked());
                }
            }

            // New points whose values were not seen before stay in the table and are passed,
            // ordered by item index, to LoadFromSortedList. Old items [B, A] with points [A, B, C]
            // give B and A from the loop above and C from here.
            if (!rebuild && hashtable.Count > 0)
            {
                SortedList remaining = new SortedList(field.Items.GetCount());
                foreach (NavigationItem leftover in hashtable.Values)
                {
                    remaining.Add(leftover.GetItemIndex(), leftover);
                }

                field.Items.LoadFromSortedList(remaining);
            }

            if (selectedItem != null)
            {
                object selectedValue = selectedItem.GetValue();
                double number = 0d;
                bool numberMatch = false;
                for (int p = 0; p < field.Items.GetCount(); p++)
                {
                    NavigationItem candidate = field.Items[p];
                    // A double selection also matches an int item of the same value, so 3.0
                    // matches 3.
                    if (selectedValue is double)
                    {
                        if (candidate.GetValue() is int)
                        {
                            number = (int)candidate.GetValue();
                        }

                        numberMatch = selectedValue.Equals(number);
                    }

                    if ((selectedValue != null && (numberMatch || selectedValue.Equals(candidate.GetValue()))) || (selectedValue == null && candidate.GetValue() == null))
                    {
                        field.SetSelectedIndex((short)p);
                        break;
                    }

                    // A null selection matches only if a null item comes before every non-null
                    // item; the first non-null item sets 32765 instead. [null, "x"] selects 0,
                    // while ["x", null] gives 32765.
                    if (selectedValue == null && candidate.GetValue() != null)
                    {
                        field.SetSelectedIndex(32765);
                        break;
                    }
                }

                // Apart from the special selection 32765, a selection that is out of range or
                // disabled falls back to the first item.
                if (field.GetSelectedIndex() != 32765 && (field.GetSelectedIndex() >= field.Items.GetCount() || field.Items[field.GetSelectedIndex()].IsDisabled()))
                {
                    field.SetSelectedIndex(0);
                }
            }
            else if (field.Area == LayoutMode.Page && field.GetSelectedIndex() == 32765 && markNew && field.Items != null)
            {
                // With no remembered selection, a page field at 32765 whose new items were created
                // open still gets a selection. A multi-select field with none gets one through
                // EnsureSingleSelection, and a single-select field takes the first item that is
                // neither open nor disabled.
                if (field.IsMultiSelect())
                {
                    if (!field.HasSelection())
                    {
                        field.GetItems().EnsureSingleSelection();
                    }
                }
                else
                {
                    int index = -1;
                    foreach (NavigationItem visible in field.Items)
                    {
                        index++;
                        if (!visible.IsOpen() && !visible.IsDisabled())
                        {
                            field.SetSelectedIndex((short)index);
                            break;
                        }
                    }
                }
            }
        }
    }
}
