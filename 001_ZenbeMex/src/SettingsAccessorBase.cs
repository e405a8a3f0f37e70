/// <summary>
/// Gives subclasses access to a PropertyStore2. GetValue reads through the store's GetValue,
/// GetRawValue reads only the local value, and SetValue writes a local value. IsFlagSet reads
/// GroupUH as a bool.
/// </summary>
internal abstract class SettingsAccessorBase
{
    private readonly PropertyStore2 store;

    protected SettingsAccessorBase(PropertyStore2 table)
    {
        store = table;
    }

    protected object GetValue(PropertyKey2 id)
    {
        return store.GetValue(id);
    }

    protected object GetRawValue(PropertyKey2 id)
    {
        return store.GetLocalValue(id);
    }

    protected void SetValue(PropertyKey2 id, object value)
    {
        store.SetLocalValue(id, value);
    }

    internal bool IsFlagSet()
    {
        // The unboxing cast throws if the stored value is null or not a bool.
        return (bool)GetValue(PropertyKey2.GroupUH);
    }
}
