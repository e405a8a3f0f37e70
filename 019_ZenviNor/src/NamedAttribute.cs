/*
 * Adds a name to PlaneRectangle and reports its kind as the byte value of the '}' character.
 */
using System;

internal sealed class NamedAttribute : PlaneRectangle
{
    private string name;

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() {
        return Convert.ToByte('}');
    }
}
