/*
 * Wraps a non-empty string as a named layout item whose name comes from a string-table entry;
 * GetText and ToString both return that string.
 */
using System;

/// <summary>
/// A plain text item.
/// </summary>
internal sealed class LiteralText : NamedItem
{
    private readonly string text;

    public LiteralText(StringSlice slice, LayoutNode2 node, bool designMode, string text)
        : base(slice, node, StringTable.Lookup(678561418), designMode)
    {
        if (TextFlow.IsNullOrEmpty(text))
        {
            throw new ArgumentException("Value cannot be null or empty.", nameof(text));
        }

        this.text = text;
    }

    public string GetText()
    {
        return text;
    }

    public override string ToString()
    {
        return text;
    }
}
