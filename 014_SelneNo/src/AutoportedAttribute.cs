/*
 * Marker attribute for classes, structs, enums and interfaces that may appear at most once per
 * type and is not inherited by derived types. It carries an optional name, set through the
 * constructor or the property.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
[PortingNote("Autoporter functionality. Not needed in java.")]
internal sealed class AutoportedAttribute : Attribute
{
    private string _name;

    public AutoportedAttribute()
    {
    }

    public AutoportedAttribute(string name)
    {
        _name = name;
    }

    public string Name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
        }
    }
}
