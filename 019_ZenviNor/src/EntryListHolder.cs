/*
 * Holds a replaceable list of DrawingContext entries that starts empty; GetItems returns the live
 * list, so edits to it change the holder.
 */
using System.Collections.Generic;

internal sealed class EntryListHolder
{
    private IList<DrawingContext> items = new List<DrawingContext>();

    public EntryListHolder()
    {
    }

    public IList<DrawingContext> GetItems()
    {
        return items;
    }

    public void SetItems(IList<DrawingContext> value)
    {
        items = value;
    }
}
