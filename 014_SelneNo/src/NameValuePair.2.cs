/*
 * Pairs a fixed name with a value that SetValue can replace later; both fields are hidden from the
 * debugger's variable view.
 */
using System.Diagnostics;

internal sealed class NameValuePair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]private string value;

    internal NameValuePair(string a, string b)
    {
        this.name = a;
        this.value = b;
    }

    public string GetName()
    {
        return this.name;
    }

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string a)
    {
        this.value = a;
    }
}
