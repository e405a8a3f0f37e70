/*
 * Delimited element that holds a transparent-color index. The index is parsed from text and
 * applied to the document's raster image when the element is accepted.
 */
#pragma warning disable CS1591
using System;

internal sealed class IndexedStatement : DelimitedElement
{
    private int _value;

    public override string GetName() => ResourceStrings2.GetString(-922802238);

    public int GetIndex() => this._value;

    public void SetIndex(int value)
    {
        this._value = value;
    }

    public override int IndexOf(string content)
    {
        // This strips two leading characters and one trailing character before parsing, so "ab12c"
        // yields 12. Non-numeric text throws.
        this._value = Int32.Parse(
            content.Substring(2, content.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // This is the only effect of this element: the parsed index becomes the raster image's
        // transparent color index.
        state.GetRasterImage().SetTransparentIndex(this._value);
    }

    public override string ToString()
    {
        return string.Concat(
            NumericFormatBase.TextSeparator,
            ResourceStrings2.GetString(-922802232).Replace(ResourceStrings2.GetString(-923331296), this._value.ToString()));
    }
}
