/// <summary>
/// Gives each fixed integer key a bool getter and a same-named setter overload that take no
/// argument and a bool argument. Getters read through the injected store's emup, and setters box
/// the bool and pass it to emun. The class keeps no state of its own beyond the store reference, so
/// every read and write goes straight to the store.
/// </summary>
internal sealed class ReadOnlyFlags
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly IValueStore store;
    internal ReadOnlyFlags(IValueStore valueStore)
    {
        store = valueStore;
    }
    public bool Flag126()
    {
        // This is an unboxing cast, so a null stored value throws NullReferenceException and any
        // non-bool value throws InvalidCastException.
        return (bool)GetValue(126);
    }
    public void Flag126(bool value)
    {
        SetValue(126, (object)value);
    }
    public bool Flag120()
    {
        return (bool)GetValue(120);
    }
    public void Flag120(bool value)
    {
        SetValue(120, (object)value);
    }
    public bool Flag123()
    {
        return (bool)GetValue(123);
    }
    public void Flag123(bool value)
    {
        SetValue(123, (object)value);
    }
    public bool Flag127()
    {
        return (bool)GetValue(127);
    }
    public void Flag127(bool value)
    {
        SetValue(127, (object)value);
    }
    public bool Flag121()
    {
        return (bool)GetValue(121);
    }
    public void Flag121(bool value)
    {
        SetValue(121, (object)value);
    }
    public bool Flag119()
    {
        return (bool)GetValue(119);
    }
    public void Flag119(bool value)
    {
        SetValue(119, (object)value);
    }
    public bool Flag122()
    {
        return (bool)GetValue(122);
    }
    public void Flag122(bool value)
    {
        SetValue(122, (object)value);
    }
    public bool Flag828()
    {
        return (bool)GetValue(828);
    }
    public void Flag828(bool value)
    {
        SetValue(828, (object)value);
    }
    public bool Flag125()
    {
        return (bool)GetValue(125);
    }
    public void Flag125(bool value)
    {
        SetValue(125, (object)value);
    }
    public bool Flag124()
    {
        return (bool)GetValue(124);
    }
    public void Flag124(bool value)
    {
        SetValue(124, (object)value);
    }
    /// <summary>
    /// All getters funnel through this one call into the store.
    /// </summary>
    private object GetValue(int key)
    {
        return store.emup(key);
    }
    /// <summary>
    /// All setters funnel through this one call into the store.
    /// </summary>
    private void SetValue(int key, object value)
    {
        store.emun(key, value);
    }
}
