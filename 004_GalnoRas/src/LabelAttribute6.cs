/// <summary>
/// A custom attribute that holds one name string, read through GetName; it can be placed more than
/// once on the same constructor, method or property.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property, AllowMultiple = true)]
internal sealed class LabelAttribute6 : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string name;
    public LabelAttribute6(string name)
    {
        this.SetName(name);
    }

    public string GetName()
    {
        return this.name;
    }

    private void SetName(string name)
    {
        this.name = name;
    }
}
