/*
 * Holds a string key fixed at construction and a value that SetValue can replace. The debugger
 * attributes hide the raw fields from debugger views.
 */
using System.Diagnostics;

internal sealed class NamePair2 {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string key;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    internal NamePair2(string key, string value)
    {
        this.key = key;
        this.value = value;
    }

    public string GetKey() => 
        this.key;

    public string GetValue() => 
        this.value;

    public void SetValue(string value)
    {
        this.value = value;
    }
}
