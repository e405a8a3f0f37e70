/*
 * Attaches one or more name strings to a method or property, and may be applied several times to
 * the same member.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property,
    Inherited = false, AllowMultiple = true)]
internal sealed class NameListAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string[] names;

    public NameListAttribute(string path)
    {
        this.names = new string[1] { path };
    }

    public NameListAttribute(params string[] paths)
    {
        // Calling with no arguments stores an empty array. GetNames returns this same array, so
        // changes a caller makes to it show up in the attribute.
        this.names = paths;
    }

    public string[] GetNames()
    {
        return this.names;
    }
}
