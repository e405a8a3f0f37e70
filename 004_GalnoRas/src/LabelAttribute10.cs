/*
 * Attribute carrying one string label that can be applied to types, members, constructors and
 * fields; the label is set only through the constructor and read through Value().
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
internal sealed class LabelAttribute10 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    public LabelAttribute10(string value)
    {
        SetValue(value);
    }

    public string Value()
    {
        return value;
    }

    private void SetValue(string newValue)
    {
        value = newValue;
    }
}
