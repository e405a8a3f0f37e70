/*
 * Numeric keyword holding an integer index. The index is parsed from text and written back through
 * a placeholder template, and the keyword has no effect on document state.
 */
#pragma warning disable CS1591
using System;

internal sealed class IndexedKeyword : NumericFormatBase
{
    private int _value;

    public override string GetName() => ResourceStrings2.GetString(-922802624);

    public int GetIndex() => this._value;

    public void SetIndex(int value) => this._value = value;

    public override int IndexOf(string content)
    {
        // The first two characters and the last one are dropped and the rest is parsed, so "ab12c"
        // gives 12. Text that is not numeric makes Int32.Parse throw.
        this._value = Int32.Parse(
            content.Substring(2, content.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        // The output is the shared separator followed by a template whose placeholder is replaced
        // with the stored index.
        return string.Concat(
            NumericFormatBase.TextSeparator,
            ResourceStrings2.GetString(-922802602).Replace(ResourceStrings2.GetString(-923331296), this._value.ToString()));
    }
}
