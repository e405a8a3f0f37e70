/*
 * Holds a list of text styles that starts empty, and SetItems replaces the list reference that
 * GetItems returns.
 */
using System.Collections.Generic;

internal sealed class ItemCollectionHolder : SizedFilter
{
    private List<ITextStyle> items = new List<ITextStyle>();
    public ItemCollectionHolder()
    {
    }
    public List<ITextStyle> GetItems()
    {
        return items;
    }
    public void SetItems(List<ITextStyle> value)
    {
        items = value;
    }
}
