/// <summary>
/// Attribute usable on any target that stores one, two or three strings, in argument order, as its
/// Values array.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.All)]
internal sealed class NameListAttribute : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string[] values;
    public NameListAttribute(string value)
    {
        Values = new string[] { value };
    }
    public NameListAttribute(string first, string second)
    {
        Values = new string[2] { first, second };
    }
    public NameListAttribute(string first, string second, string third)
    {
        Values = new string[3] { first, second, third };
    }
    /// <summary>
    /// Values has a public setter, so it can also be assigned as a named argument, replacing the
    /// array the constructor stored.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string[] Values
    {
        get
        {
            return values;
        }
        set
        {
            values = value;
        }
    }
}
