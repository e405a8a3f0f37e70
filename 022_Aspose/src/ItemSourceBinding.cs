/// <summary>
/// Settings object with one bindable value of type PropertyBindings5. It exposes that value to the
/// inherited binding list through boxed getter and setter delegates, with two names taken from the
/// string table.
/// </summary>
internal sealed class ItemSourceBinding : SettingsBase
{
    private PropertyBindings5 selectedItem;

    public ItemSourceBinding()
    {
        global::System.Collections.Generic.List<BindingDescriptor> bindingList = bindings;
        Provider<object> getter = new Provider<object>(GetSelectedItemBoxed);
        global::System.Action<object> setter = new global::System.Action<object>(SetSelectedItemBoxed);
        global::System.Type type = typeof(PropertyBindings5);
        string[] names = new string[2];
        names[0] = StringTable.DecodeString(2109651499);
        names[1] = StringTable.DecodeString(2109500516);
        bindingList.Add(new BindingDescriptor(getter, setter, type, names));
    }

    public PropertyBindings5 GetSelectedItem()
    {
        return selectedItem;
    }

    public void SetSelectedItem(PropertyBindings5 value)
    {
        selectedItem = value;
    }

    private object GetSelectedItemBoxed()
    {
        return GetSelectedItem();
    }

    private void SetSelectedItemBoxed(object value)
    {
        // The cast throws InvalidCastException for an object of another type; null passes through.
        SetSelectedItem((PropertyBindings5)value);
    }
}
