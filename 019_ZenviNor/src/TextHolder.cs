using System;
using System.Runtime.CompilerServices;

internal sealed class TextHolder : StyledElement
{
    private string text;
    internal string GetText()
    {
        return text;
    }
    internal void SetText(string value)
    {
        text = value;
    }

    [SpecialName]
    internal override byte GetKind()
    {
        // The kind code is fixed for every instance of this element type.
        return Convert.ToByte('\u0016');
    }
}
