/*
 * Holds one string and reports the kind byte 18, the code of the control character U+0012.
 */
using System;

internal sealed class TextRecord4 : StyledElement
{
    private string text;

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string a)
    {
        this.text = a;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('\u0012');
    }
}
