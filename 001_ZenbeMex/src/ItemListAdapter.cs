/*
 * Adapts a list of kxi to hms, reading item text and positions straight from the list by index.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemListAdapter : hms
{
    private readonly System.Collections.Generic.List<kxi> items;

    internal ItemListAdapter(System.Collections.Generic.List<kxi> items)
    {
        this.items = items;
    }

    protected override string GetItemText(int index)
    {
        return items[index].cndq();
    }

    protected override tox CreateItem(int index, string text, int offset, int version, string author)
    {
        // The position is the item's cnds() plus the caller's offset; for example, 40 plus 5 gives
        // 45.
        return new tox(items[index].cnds() + offset, -1, -1, version, author);
    }

    protected override tox CreateHeaderItem(SettingsRecord record, int index)
    {
        return new tox(0, -1, -1, record.Version, record.Author);
    }

    protected override int ItemCount()
    {
        return items.Count;
    }
}
