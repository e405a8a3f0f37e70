/*
 * Layout node holding a text string, taken either from its owner's Substring() or passed in
 * directly. SetText rejects null, ToString returns the text, and IsValid hands the text to
 * TextFlow.jop.
 */
using System;

internal sealed class NamedTextNode : LayoutNode2
{
    private string _text;

    internal NamedTextNode(StringSlice slice, LayoutNode2 parent) : base(slice, parent)
    {
        _text = GetOwner().Substring();
    }

    internal NamedTextNode(StringSlice slice, LayoutNode2 parent, string text) : base(slice, parent)
    {
        _text = text;
    }

    internal string GetText()
    {
        return _text;
    }

    internal void SetText(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678621788));
        }

        _text = text;
    }

    public override string ToString()
    {
        return _text;
    }

    internal bool IsValid()
    {
        return TextFlow.jop(_text);
    }
}
