/*
 * Recognizes a link-definition leaf block in one line of text, storing a normalized upper-cased
 * label and a destination. TryParseLine collapses whitespace and runs the base check, which relies
 * on the MatchOpenBracket and MatchLabelSeparator overrides to record the opening-marker index,
 * label start and separator index in fields. TryParseLine then cuts the label and destination out
 * of the line using those indices. Reset clears the indices and both strings so the instance can
 * parse another line, and GetLinkContainer wraps the destination in a MarkdownLinkTarget.
 */
using System;

internal sealed class Binding : CompositeNode4
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string label;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string destination;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int openBracketIndex = -1;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int closeBracketIndex = -1;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int labelStart;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private MarkdownLinkTarget linkContainer;

    public Binding()
        : base()
    {
    }

    internal override bool TryParseLine(string line, int
        start)
    {
        string text = CollapseWhitespace(line);
        if (!byqg(text, start))
        {
            return false;
        }

        // When the base check leaves byqv non-empty and byqw empty, the line is accepted without
        // setting a label or destination.
        if (byqv() != string.Empty && byqw() == string.Empty)
        {
            return true;
        }

        if (byqw() != string.Empty)
        {
            // For "[Foo]: /url", closeBracketIndex is 4, so Substring(1, 3) gives "Foo", stored as
            // "FOO"; invariant-culture upper-casing keeps the result independent of the current
            // culture.
            SetLabel(NormalizeLabel(text.Substring(1, closeBracketIndex - 1)).ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            // A label that still holds an unescaped '[' or ']' is rejected.
            if (MarkdownHelpers.ContainsUnescaped(GetLabel(), 0, GetLabel().Length - 1, new char[2] { '[', ']' }))
            {
                return false;
            }

            // Skips the separator and the character after it: with closeBracketIndex 4, num is 6
            // and the destination becomes "/url".
            int num = closeBracketIndex + 2;
            SetDestination(text.Substring(num, text.Length - num).TrimStart(Array.Empty<char>()));
            // The destination is accepted if it is balanced as is, or once a fixed lookup string
            // is appended.
            if (MarkdownLinkTarget.IsBalancedDestination(GetDestination().TrimStart(Array.Empty<char>()), 0, GetDestination().Length - 1) || MarkdownLinkTarget.IsBalancedDestination(GetDestination().TrimStart(Array.Empty<char>()) + StringTable2.Lookup(-2076845273), 0, GetDestination().Length))
            {
                return true;
            }
        }

        return false;
    }

    internal override bool FindMatch(Block2 block)
    {
        return false;
    }

    internal override void AcceptVisitor(MarkdownWordWriter writer)
    {
    }

    protected override string MatchOpenBracket(string line, int start)
    {
        if (start + 1 > line.Length)
        {
            return string.Empty;
        }

        // Searches one character at start and accepts only a found index of 0.
        int num = line.IndexOf(StringTable2.Lookup(-2076716280), start, 1, System.StringComparison.InvariantCulture);
        if (num != 0)
        {
            return string.Empty;
        }

        openBracketIndex = num;
        // The label begins at the character after the opening marker.
        labelStart = start + 1;
        return StringTable2.Lookup(-2076716280);
    }

    protected override string MatchLabelSeparator(string line, int start, int
        end)
    {
        if (openBracketIndex < 0)
        {
            return string.Empty;
        }

        closeBracketIndex = line.IndexOf(StringTable2.Lookup(-2076248814), labelStart, System.StringComparison.InvariantCulture);
        // A separator not found, or found at labelStart, leaves closeBracketIndex at -1, so an
        // empty label never matches.
        if (closeBracketIndex <= labelStart)
        {
            closeBracketIndex = -1;
        }

        if (closeBracketIndex != -1)
        {
            return StringTable2.Lookup(-2076248814);
        }

        return string.Empty;
    }

    protected override string MatchTitle(string line, int start)
    {
        return string.Empty;
    }

    internal void Reset()
    {
        byqi();
        openBracketIndex = -1;
        closeBracketIndex = -1;
        labelStart = -1;
        SetLabel(string.Empty);
        SetDestination(string.Empty);
    }

    internal bool HasValidDefinition()
    {
        // Requires the indices to ascend (opening marker, label start, separator), a non-empty
        // label and destination, and a balanced destination.
        return openBracketIndex != -1 && labelStart > openBracketIndex && closeBracketIndex > labelStart && GetLabel().Length > 0 && GetDestination().Length > 0 && MarkdownLinkTarget.IsBalancedDestination(GetDestination(), 0, GetDestination().Length - 1);
    }

    internal string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    internal string GetDestination()
    {
        return destination;
    }

    private void SetDestination(string value)
    {
        destination = value;
    }

    internal MarkdownLinkTarget GetLinkContainer()
    {
        // Created from the current destination on first call and reused by every later call.
        if (linkContainer == null)
        {
            linkContainer = new MarkdownLinkTarget();
            linkContainer.AppendChild(new InlineFragment(GetDestination()));
        }

        return linkContainer;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool IsAcceptingLines()
    {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockType GetBlockType()
    {
        return BlockType.LinkDefinition;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockLevel GetBlockCategory()
    {
        return BlockLevel.Leaf;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetPriority()
    {
        return 1;
    }

    private static string NormalizeLabel(string value)
    {
        // Each pass turns carriage returns and line feeds into spaces, repeating while either
        // lookup string remains; the result is then trimmed and collapsed.
        while (value.Contains(StringTable2.Lookup(-2076900927)) || value.Contains(StringTable2.Lookup(-2076895631)))
        {
            value = value.Replace('\r', ' ');
            value = value.Replace('\n', ' ');
        }

        return CollapseWhitespace(value);
    }

    private static string CollapseWhitespace(string value)
    {
        string text = value.Trim();
        // Replaces repeatedly until the searched string no longer occurs, since a single Replace
        // pass can leave new occurrences behind.
        while (text.Contains(StringTable2.Lookup(-2076937265)))
        {
            text = text.Replace(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076895500));
        }

        return text;
    }
}
