/*
 * A selector node that carries text, either taken from the key's value or passed in directly.
 * SetText rejects null, ToString returns the text, and HasText is false when the text is only
 * white space.
 */
using System;

internal sealed class TextIdentifier : SelectorNode
{
    private string text;

    internal TextIdentifier(SubstringView key, SelectorNode parent) : base(key, parent)
    {
        text = GetKey().GetValue();
    }

    internal TextIdentifier(SubstringView key, SelectorNode parent, string text) : base(key, parent)
    {
        this.text = text;
    }

    internal string GetText()
    {
        return text;
    }

    internal void SetText(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        text = value;
    }

    public override string ToString()
    {
        return text;
    }

    internal bool HasText()
    {
        return !TextDirectionHelper.IsWhiteSpaceOnly(text);
    }
}
