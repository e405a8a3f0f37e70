/*
 * A text leaf that escapes four characters as it appends itself, and that decides whether it is
 * empty at a boundary check.
 */
using System;
using System.Text;

internal sealed class EscapedTextNode : LayoutNode6
{
    private readonly String text;

    private Boolean isEmpty;

    internal EscapedTextNode(String d)
    {
        text = d;
    }

    internal override void AppendTo(StringBuilder d, NamespaceScopeStack e)
    {
        // Each '&', '<', '>' and no-break space (U+00A0) is replaced by its own string table
        // entry. Every other character is copied unchanged.
        for (Int32 x = 0; x < text.Length; x++)
        {
            Char y = text[x];
            if (y != '&')
            {
                if (y == '\u00A0')
                {
                    d.Append(StringTable.Get(1247731177));
                }
                else if (y == '<')
                {
                    d.Append(StringTable.Get(1247086472));
                }
                else
                {
                    if (y == '>')
                    {
                        d.Append(StringTable.Get(1247086469));
                        continue;
                    }
                    d.Append(y);
                }
            }
            else
            {
                d.Append(StringTable.Get(1247086492));
            }
        }
    }

    internal override Boolean IsBreakable()
    {
        return false;
    }

    internal override Boolean IsEmptyNode()
    {
        return isEmpty;
    }

    internal String GetText()
    {
        return text;
    }

    /// <summary>
    /// Returns true on every path. With d false nothing changes. With e true the node is marked
    /// empty. Otherwise it is empty only when CharClass finds the text whitespace-only.
    /// </summary>
    protected override Boolean AppendBoundary(Boolean d, Boolean e)
    {
        if (!d)
        {
            return true;
        }
        if (e)
        {
            isEmpty = true;
        }
        else
        {
            isEmpty = CharClass.IsWhitespaceOnly(text, true);
        }
        return true;
    }
}
