/*
 * Comparison node list that exposes a settable IComparisonStyle2 element and builds its text
 * lazily from its children.
 */
using System.Collections;
using System.Diagnostics;
using Text = System.Text;

internal sealed class SectionWrapper : ComparisonNodeList, ComparableBreak, IChangeGroup, IStyledChange, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IComparisonStyle2 element;

    internal sealed override IComparisonStyle2 Element()
    {
        return element;
    }

    internal sealed override void Element(IComparisonStyle2 value)
    {
        this.element = value;
    }

    public override string GetText()
    {
        // Built once and cached in text: each child's text is preceded by a space, so children "a"
        // and "b" give " a b", and having no children gives an empty string, which is cached too.
        if (text == null)
        {
            var builder = new Text.StringBuilder();
            IStyledChange[] nodes = GetChildren(false);

            for (int index = 0; index < nodes.Length; ++index)
            {
                builder.Append(' ');
                builder.Append(nodes[index].GetText());
            }

            text = builder.ToString();
        }

        return text;
    }
}
