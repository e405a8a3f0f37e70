/*
 * Attribute carrying two fixed strings set by its constructor and four optional strings settable
 * as named arguments. It can be applied to any target, repeated on the same target, and is not
 * inherited by derived types. Every field and property is hidden from debugger variable windows.
 */
using System.Diagnostics;

[System.AttributeUsage(System.AttributeTargets.All, Inherited = false, AllowMultiple = true)]
internal sealed class MetadataAttribute : System.Attribute
{
    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string firstValue;

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string secondValue;

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string alias;

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string category;

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string group;

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string label;

    /// <summary>
    /// The positional arguments n and v are stored as the first and second values and exposed
    /// through the two getters.
    /// </summary>
    public MetadataAttribute(string n, string v)
    {
        firstValue = n;
        secondValue = v;
    }

    public string GetFirstValue()
    {
        return firstValue;
    }

    public string GetSecondValue()
    {
        return secondValue;
    }

    /// <summary>
    /// Alias, Category, Group and Label stay null unless set.
    /// </summary>
    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Alias
    {
        get { return alias; }
        set { alias = value; }
    }

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Category
    {
        get { return category; }
        set { category = value; }
    }

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Group
    {
        get { return group; }
        set { group = value; }
    }

    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Label
    {
        get { return label; }
        set { label = value; }
    }
}
