/*
 * Attribute that attaches one optional description string to a class, struct, enum or interface
 * and is not inherited by derived types. The parameterless constructor leaves the description
 * null.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
internal sealed class MetadataAttribute : System.Attribute
{
    /// <summary>
    /// Hidden from debugger views, like the property that exposes it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string description;

    public MetadataAttribute()
    {
    }

    public MetadataAttribute(string sourceName)
    {
        this.description = sourceName;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Description
    {
        get
        {
            return this.description;
        }
        set
        {
            description = value;
        }
    }
}
