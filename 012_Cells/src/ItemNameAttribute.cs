/*
 * An attribute carrying one name string for a method; it is allowed once per method and is
 * inherited by overrides.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
internal sealed class ItemNameAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly string Name;

    public ItemNameAttribute(string name)
    {
        this.Name = name;
    }
}
