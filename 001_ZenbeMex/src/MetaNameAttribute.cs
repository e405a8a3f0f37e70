/*
 * Marks a property or field, at most one per member, with a name string that Name() returns
 * exactly as it was given.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class MetaNameAttribute : BaseMarkerAttribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;

    public MetaNameAttribute(string str)
    {
        name = str;
    }

    public string Name()
    {
        return name;
    }
}
