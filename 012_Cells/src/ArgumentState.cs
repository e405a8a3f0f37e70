/*
 * Holds the state of one item in a filter list, its index plus marked and excluded flags, and
 * carries a change of the marked flag into the workbook. SetMarkedAndUpdate refuses to unmark the
 * only marked item, then either rebuilds an AutoFilter on the matching table from the display text
 * of every marked item, or hides or shows the matching pivot item in each sheet graphic that uses
 * the same pivot source. The owner's bxxo flag selects the same table or cached-source branch in
 * GetDisplayText and ResolveValue.
 */
using System.Collections;

#nullable disable
internal sealed class ArgumentState
{
    [Tracked]
    private FontCollection collection;
    /// <summary>
    /// Row offset in the table branch; in the pivot branch, position in the cached column list and
    /// the item value looked up by FindItemIndex.
    /// </summary>
    internal int index;
    internal bool marked;
    internal bool excluded;

    internal ArgumentState(FontCollection owner) => this.collection = owner;

    internal void CopyStateFrom(ArgumentState other)
    {
        this.excluded = other.excluded;
        this.marked = other.marked;
        this.index = other.index;
    }

    internal bool IsIncluded() => !this.excluded;

    public bool IsMarked() => this.marked;

    public void SetMarkedAndUpdate(bool value)
    {
        // Counted before the flag changes, so it includes this item's old state. Example: with
        // only this item marked, unmarking it returns with nothing changed, while marking any item
        // proceeds.
        int num = this.CountMarked(this.collection);
        if (num == 1 && this.IsMarked() && !value)
            return;
        this.marked = value;
        if (this.collection.Owner.bxxo)
        {
            this.ApplyFilterToTable(this.collection.Owner);
        }
        else
        {
            // Passes hidden as the inverse of the new mark, together with the count taken before
            // the change.
            this.UpdatePivotItems(!this.marked, num);
        }
    }

    private void ApplyFilterToTable(HeaderSource2 source)
    {
        int position = source.bxxp;
        int column = source.bxye().uxw();
        // The table is found by position across all worksheets; when none matches, no filter is
        // touched.
        Table table = this.FindTable(source.bxyh(), position);
        if (table == null)
            return;
        AutoFilter filter = table.EnsureFilter();
        // bnjr runs before the values are built and bnjx after the emitter is passed to
        // filter.bnjh.bkam.
        filter.bnjr();
        CodeEmitter2 emitter = new CodeEmitter2(filter.bnjh, column, false, false);
        emitter.arkc((ElementKind7) 3);
        FilterValues values = new FilterValues(emitter);
        emitter.cdhy = (object) values;
        int num = this.collection.Count();
        // Every marked item, this one included with its new value, contributes its trimmed display
        // text.
        for (int i = 0; i < num; ++i)
        {
            ArgumentState state = this.collection[i];
            if (state.marked)
                values.AddTrimmedValue(state.GetDisplayText());
        }
        filter.bnjh.bkam(emitter);
        filter.bnjx();
    }

    private Table FindTable(Workbook3 workbook, int position)
    {
        // Returns the first table whose position matches, scanning sheets and then their tables in
        // order; null when none does.
        int count = workbook.Count;
        for (int index1 = 0; index1 < count; ++index1)
        {
            ShapeCollection tables = workbook[index1].oqe();
            int count1 = tables.Count;
            for (int index2 = 0; index2 < count1; ++index2)
            {
                if (tables[index2].GetPosition() == position)
                    return tables[index2];
            }
        }
        return (Table) null;
    }

    private int CountMarked(FontCollection states)
    {
        int num = 0;
        foreach (object obj in states)
        {
            if (((ArgumentState) obj).IsMarked())
                ++num;
        }
        return num;
    }

    private void UpdatePivotItems(bool hidden, int markedCount)
    {
        HeaderSource2 owner = this.collection.GetOwner();
        Workbook3 workbook = owner.bxyh();
        // Nothing happens when the pivot entry is missing or no child field has the owner's name;
        // the first field with that name wins.
        EntryBase entry = workbook.bcyj().apze(owner.bxxs);
        if (entry == null)
            return;
        int fieldIndex = -1;
        IList children = entry.Children;
        PivotField field = (PivotField) null;
        for (int i = 0; i < children.Count; ++i)
        {
            field = (PivotField) children[i];
            if (field.Name.Equals(owner.bxyo()))
            {
                fieldIndex = field.GetIndexInTable();
                break;
            }
        }
        if (fieldIndex == -1)
            return;
        ColumnInfo5 info = (ColumnInfo5) null;
        foreach (Worksheet3 sheet in workbook)
        {
            foreach (SheetGraphic graphic in sheet.opl())
            {
                // Only graphics that pass the vwt check for this sheet and use the same pivot
                // entry are updated.
                if (owner.bxyu().vwt(graphic.GetCellName(), sheet.orp()) != null && graphic.Source == entry)
                {
                    info = graphic.AllFields()[fieldIndex];
                    // The item is found by value rather than by position, falling back to this
                    // index itself when no item value matches.
                    int itemIndex = this.FindItemIndex(info.brux(), this.index);
                    info.brux()[itemIndex].qhb(hidden);
                    // When bruc is 4: no visible item gives brva(32765); otherwise brvn(true), and
                    // if exactly one item is hidden brva gets the first visible index. Example: 5
                    // items with 4 visible gives 5 - 4 = 1.
                    if (info.bruc == (LayoutMode) 4)
                    {
                        int visible = info.brux().CountVisible();
                        if (visible == 0)
                        {
                            info.brva((short) 32765 /*0x7FFD*/);
                        }
                        else
                        {
                            info.brvn(true);
                            if (info.brux().GetCount() - visible == 1)
                                info.brva((short) this.FindFirstVisible(info.brux()));
                        }
                    }
                    this.SyncRelatedFields(graphic, info, itemIndex, hidden);
                }
            }
        }
    }

    private int FindFirstVisible(PivotItemCollection items)
    {
        int num = items.GetCount();
        for (int i = 0; i < num; ++i)
        {
            if (!items[i].qhb())
                return i;
        }
        return 0;
    }

    private int FindItemIndex(PivotItemCollection items, int value)
    {
        int num = items.GetCount();
        for (int i = 0; i < num; ++i)
        {
            if (items[i].qho() == value)
                return i;
        }
        return value;
    }

    private void SyncRelatedFields(SheetGraphic graphic, ColumnInfo5 info, int itemIndex, bool hidden)
    {
        // A bruc of 0 touches no related fields; otherwise each field in the store with the same
        // brvp gets the same hidden flag at the same item index.
        if ((int) info.bruc == 0)
            return;
        CacheItemStore store = graphic.amod(info.bruc);
        ColumnInfo5 related = (ColumnInfo5) null;
        int num = store.cbmm();
        for (int i = 0; i < num; ++i)
        {
            related = store[i];
            if (related.brvp() == info.brvp())
                related.brux()[itemIndex].qhb(hidden);
        }
    }

    internal object ResolveValue()
    {
        if (this.collection.GetOwner().bxxo)
            return (object) this.GetTableCellText();
        return this.GetSourceValue();
    }

    private object GetSourceValue()
    {
        // Null when there is no cached entry, the index is past its end, or the slot holds no
        // column.
        if (this.collection.FindCachedEntry() == null)
            return (object) null;
        ColumnDef column = (ColumnDef) null;
        if (this.index < this.collection.FindCachedEntry().Count)
            column = this.collection.FindCachedEntry()[this.index];
        object obj = (object) null;
        if (column != null)
            obj = column.syj();
        return obj;
    }

    public string GetDisplayText()
    {
        if (this.collection.GetOwner().bxxo)
            return this.GetTableCellText();
        return this.GetSourceText();
    }

    private string GetTableCellText()
    {
        HeaderSource2 owner = this.collection.GetOwner();
        Table table = FontCodec.bovr(owner.bxyh(), owner.bxxp);
        // Reads the cell at row index and at the table's first column plus the owner's column
        // offset.
        return table.GetContext().GetDocument().opj()[this.index, table.GetFirstColumn() + owner.bxye().uxw()].tpg();
    }

    private string GetSourceText()
    {
        if (this.collection.FindCachedEntry() == null)
            return (string) null;
        ColumnDef column = (ColumnDef) null;
        if (this.index < this.collection.FindCachedEntry().Count)
            column = this.collection.FindCachedEntry()[this.index];
        string text = (string) null;
        if (column != null)
        {
            text = column.sym();
            // A column with null text falls back to a workbook-level string, while a missing
            // column still gives null.
            if (text == null)
                return this.collection.GetOwner().bxyh().bcwg().apni().bsns().aueo();
        }
        return text;
    }
}
