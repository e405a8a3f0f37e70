/*
 * An attribute carrying a name fixed at construction and read through GetName, plus a separately
 * settable Alias. It can mark almost any program element, at most once per target, and isn't
 * inherited by derived types or overriding members.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Assembly | AttributeTargets.Module, Inherited = false)]
internal sealed class LookupNameAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string alias;

    /// <summary>
    /// The parameterless form leaves the name null.
    /// </summary>
    public LookupNameAttribute()
    {
    }

    public LookupNameAttribute(string name)
    {
        this.name = name;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Unlike name, Alias can change after construction. Like both fields, it is hidden from
    /// debugger variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Alias
    {
        get
        {
            return alias;
        }
        set
        {
            alias = value;
        }
    }
}
