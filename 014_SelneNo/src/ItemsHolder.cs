/*
 * Exposes one list of DocumentOptions through the inherited entries collection, as a binding whose
 * getter and setter reach the items field and whose name comes from the string table.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemsHolder : PropertyContainer
{
    private List<DocumentOptions> items;

    public ItemsHolder()
    {
        entries.Add(new ActionBinding(
            new ValueFactory<object>(() => GetItems()),
            new Action<object>(SetItemsFromObject),
            typeof(List<DocumentOptions>),
            new string[] { StringTable.GetString(1522739092) }));
    }

    public List<DocumentOptions> GetItems()
    {
        return items;
    }

    public void SetItems(List<DocumentOptions> value)
    {
        items = value;
    }

    /// <summary>
    /// A null value is stored as null; a value of any other type throws InvalidCastException.
    /// </summary>
    private void SetItemsFromObject(object value)
    {
        SetItems((List<DocumentOptions>)value);
    }
}
