/*
 * Attribute carrying a key string fixed at construction and read through GetValue, plus an
 * optional Description that can be set afterwards as a named argument.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Inherited = false means derived classes do not report the attribute from their base type.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method, Inherited = false)]
internal sealed class ResourceKeyAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string description;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    public ResourceKeyAttribute(string key)
    {
        value = key;
    }

    public string GetValue()
    {
        return value;
    }
}
