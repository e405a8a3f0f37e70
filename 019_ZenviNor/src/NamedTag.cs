/*
 * Element that stores a settable label string and reports kind 7 from GetKind.
 */
using System;

internal sealed class NamedTag : StyledElement
{
    private string label;

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte(0x07);
    }
}
