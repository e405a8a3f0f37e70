/*
 * Holds a generic list of ValueHolder5 items; the private object-typed pair casts to that list and
 * throws on any other type.
 */
using System.Collections.Generic;

internal sealed class ItemListContainer<T> : ComponentBase2
{
    private List<ValueHolder5<T>> items;

    public List<ValueHolder5<T>> Items()
    {
        return items;
    }

    public void SetItems(List<ValueHolder5<T>> value)
    {
        items = value;
    }

    private object GetItemsObject()
    {
        return Items();
    }

    private void SetItemsObject(object value)
    {
        SetItems((List<ValueHolder5<T>>)value);
    }
}
