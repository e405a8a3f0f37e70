/*
 * Stores two lists, one of ValueRegistration<T0> and one of ValueRegistration<int>, and exposes
 * them to PropertyContainer through its inherited entries collection. The constructor adds one
 * ActionBinding per list, pairing a getter and setter delegate with the list type and two string
 * names. Both lists stay null until they are set.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemLists<T0> : PropertyContainer
{
    private List<ValueRegistration<T0>> primaryItems;
    private List<ValueRegistration<int>> secondaryItems;

    public ItemLists()
    {
        this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetPrimaryValue), new Action<object>(this.SetPrimaryValue), typeof(List<ValueRegistration<T0>>), new string[] { StringTable.GetString(1522737984), StringTable.GetString(1522932355) }));
        this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetSecondaryValue), new Action<object>(this.SetSecondaryValue), typeof(List<ValueRegistration<int>>), new string[] { StringTable.GetString(1522737968), StringTable.GetString(1522928618) }));
    }

    public List<ValueRegistration<T0>> GetPrimaryItems()
    {
        return this.primaryItems;
    }

    public void SetPrimaryItems(List<ValueRegistration<T0>> value)
    {
        this.primaryItems = value;
    }

    public List<ValueRegistration<int>> GetSecondaryItems()
    {
        return this.secondaryItems;
    }

    public void SetSecondaryItems(List<ValueRegistration<int>> value)
    {
        this.secondaryItems = value;
    }

    private object GetPrimaryValue()
    {
        return this.GetPrimaryItems();
    }

    /// <summary>
    /// The object is cast to the list type, so a value of another type throws InvalidCastException,
    /// while null passes through.
    /// </summary>
    private void SetPrimaryValue(object value)
    {
        this.SetPrimaryItems((List<ValueRegistration<T0>>)value);
    }

    private object GetSecondaryValue()
    {
        return this.GetSecondaryItems();
    }

    private void SetSecondaryValue(object value)
    {
        this.SetSecondaryItems((List<ValueRegistration<int>>)value);
    }
}
