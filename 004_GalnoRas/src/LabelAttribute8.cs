/*
 * Declares an attribute that attaches one settable text label to a class, struct, enum or
 * interface.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
internal sealed class LabelAttribute8 : Attribute
{
    public LabelAttribute8(string label)
    {
        Label = label;
    }

    public string Label { get; set; }
}
