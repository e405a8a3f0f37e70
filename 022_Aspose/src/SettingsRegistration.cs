/// <summary>
/// Adds one binding descriptor to the base class's adhe list. The descriptor links a decoded key
/// string and the ItemBinding type to getter and setter delegates over this instance's settings
/// field.
/// </summary>
internal sealed class SettingsRegistration : SettingsBase
{
    private ItemBinding settings;
    public SettingsRegistration()
    {
        Provider<object> getter = null;
        System.Action<object> setter = null;
        System.Collections.Generic.List<BindingDescriptor> bindings = adhe;
        // getter and setter start as null, so both branches always run and bind to this instance's
        // GetValue and SetValue.
        if (getter == null)
        {
            getter = new Provider<object>(GetValue);
        }

        Provider<object> provider = getter;
        if (setter == null)
        {
            setter = new System.Action<object>(SetValue);
        }

        System.Action<object> action = setter;
        System.Type type = typeof(ItemBinding);
        string[] keys = new string[1];
        keys[0] = StringTable.DecodeString(2109651642);
        bindings.Add(new BindingDescriptor(provider, action, type, keys));
    }

    public ItemBinding Settings()
    {
        return settings;
    }

    public void Settings(ItemBinding value)
    {
        settings = value;
    }

    private object GetValue()
    {
        return Settings();
    }

    private void SetValue(object value)
    {
        // The cast throws InvalidCastException for a value that is not an ItemBinding; null passes
        // through.
        Settings((ItemBinding)value);
    }
}
