using System.Text;
using ZenbeMex;

/// <summary>
/// Doubles the backslash that escapes a colon in the text of a run.
/// </summary>
internal sealed class BackslashEscaper : NodeVisitor2
{
    private string mText;

    internal BackslashEscaper(BarcodeResult result)
        : base(result)
    {
    }

    protected override StringBuilder AppendEscaped(StringBuilder buf, char ch, int index)
    {
        if (ch == ':')
        {
            if (index > 0 && mText[index - 1] == '\\')
            {
                // Escaped colon, write an extra backslash.
                buf = base.AppendEscaped(buf, '\\', index);
            }
        }

        return base.AppendEscaped(buf, ch, index);
    }

    protected override bool MatchNodes(Node left, Node right)
    {
        mText = (right.NodeType == NodeType.Run) ? ((Run)right).Text : null;
        return base.MatchNodes(left, right);
    }

    protected override EscapeToken AppendToken(EscapeToken token, ElementToken element, int index)
    {
        return base.AppendToken(token, element, index);
    }
}
