/*
 * An attribute for properties and methods, inherited by overrides, that carries an Order and a
 * VersionLevel provider.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = true)]
internal sealed class SortOrderAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private VersionLevel provider;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int order;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public VersionLevel Provider
    {
        get { return provider; }
        set { provider = value; }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Order
    {
        get { return order; }
        set { order = value; }
    }

    /// <summary>
    /// Order starts at -1 when not set; Provider keeps the default value of VersionLevel.
    /// </summary>
    public SortOrderAttribute()
    {
        Order = -1;
    }
}
