/// <summary>
/// Exposes a label, an index and a selected item as three bindings in the inherited entries list,
/// each pairing a getter and a setter that work on object with the value's type and two names.
/// </summary>
internal sealed class ValueBindingSet : PropertyContainer
{
    private string label;
    private int index;
    private NullableSettings selectedItem;
    public ValueBindingSet()
    {
        // Bindings are added in the order label, index, selected item.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetLabelValue), new global::System.Action<object>((global::System.Object value) =>
        {
            // The setters cast the object to the bound type; a value of another type throws
            // InvalidCastException.
            SetLabel((string)value);
            return ;
        }), typeof(string), new string[] { StringTable.GetString(1523055121), StringTable.GetString(1522932355) }));
        // For the index the object must be a boxed int; unboxing null to int throws.
        entries.Add(new ActionBinding(new ValueFactory<object>(GetIndexValue), new global::System.Action<object>(SetIndexValue), typeof(int), new string[] { StringTable.GetString(1522738403), StringTable.GetString(1522687968) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSelectedItemValue), new global::System.Action<object>((global::System.Object value) =>
        {
            SetSelectedItem((NullableSettings)value);
            return ;
        }), typeof(NullableSettings), new string[] { StringTable.GetString(1522730051), StringTable.GetString(1522738390) }));
        return ;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
        return ;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
        return ;
    }

    public NullableSettings GetSelectedItem()
    {
        return selectedItem;
    }

    public void SetSelectedItem(NullableSettings value)
    {
        selectedItem = value;
        return ;
    }

    private object GetLabelValue()
    {
        return GetLabel();
    }

    private object GetIndexValue()
    {
        return GetIndex();
    }

    private void SetIndexValue(object value)
    {
        SetIndex((int)value);
        return ;
    }

    private object GetSelectedItemValue()
    {
        return GetSelectedItem();
    }
}
