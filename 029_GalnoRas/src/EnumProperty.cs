/*
 * Wraps an Enum value in a ValueNode whose base constructor is given 19; a null value is replaced
 * by the private Sentinel.Value.
 */
#nullable disable
using System;

internal sealed class EnumProperty : ValueNode
{
    private Enum value;

    public EnumProperty() : base(19)
    {
    }

    public EnumProperty(Enum value) : this()
    {
        this.value = value ?? (Enum)Sentinel.Value;
    }

    private enum Sentinel : int
    {
        Value = 0,
    }
}
