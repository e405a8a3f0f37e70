/*
 * Attribute holding one name string, set once in the constructor through a private setter and read
 * back with GetName. It can be placed on classes, structs, enums, interfaces, constructors,
 * methods, properties and fields.
 */
using System;

/// <summary>
/// Assigns a name to the marked element
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
internal sealed class NameAttribute : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _name;

    public NameAttribute(string name)
    {
        SetName(name);
    }

    public string GetName()
    {
        return this._name;
    }

    private void SetName(string name)
    {
        _name = name;
    }
}
