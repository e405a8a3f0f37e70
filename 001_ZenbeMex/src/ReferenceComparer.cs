/*
 * Compares ContentSource2 instances by their header and footer content. Two sources are equal when
 * their erwa() maps have the same keys, equal djdi() for each value, and identical rendered text.
 * Text is rendered by visiting each layout entry with this object, so resolver and textBuilder are
 * shared state that GetContentText resets on every call. GetHashCode sums the values for each
 * entry, so map order does not affect it, just as it does not affect Equals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using ZenbeMex;

internal sealed class ReferenceComparer: NodeVisitor, IEqualityComparer<ContentSource2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NodeResolver3 resolver;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StringBuilder textBuilder = new StringBuilder();

    public ReferenceComparer()
    {
    }

    public override void VisitCell(RunSequence d)
    {
        // With a resolver that returns segments, each segment's three parts are appended in turn.
        // A null resolver or a null set falls back to appending d as text through ToString.
        System.Collections.Generic.ISet<TextSegment2> set = this.resolver?.ecei(d);
        if (set != null)
        {
            foreach (TextSegment2 item in set)
            {
                this.textBuilder.Append(item.bwld());
                this.textBuilder.Append(item.bwlc());
                this.textBuilder.Append(item.bwle());
            }

            return;
        }

        this.textBuilder.Append(d);
    }

    public bool Equals(ContentSource2 x, ContentSource2 y)
    {
        // Two nulls are equal, and one null is unequal to any instance.
        if ((object)x == null || (object)y == null)
        {
            return (object)x == (object)y;
        }

        // Both sources must agree on whether ervz() is null and must hold the same number of
        // entries before the keys are compared one by one.
        if ((x.ervz() == null) == (y.ervz() == null) && x.erwa().Count == y.erwa().Count)
        {
            foreach (ZenbeMex.HeaderFooterType key in x.erwa().Keys)
            {
                if (!y.erwa().ContainsKey(key) || x.erwa()[key].djdi() != y.erwa()[key].djdi() || GetContentText(x.erwa()[key], x.ervz()) != GetContentText(y.erwa()[key], y.ervz()))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public int GetHashCode(ContentSource2 o)
    {
        int num = 17;
        foreach (KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent> item in o.erwa())
        {
            // For example, a key hash of 2 and a text hash of 5 give (46 ^ 5) = 43, so one entry
            // yields 17 + 43 = 60.
            int entry = item.Key.GetHashCode() * 23;
            // A null value adds only the key part to the sum.
            entry ^= item.Value == null ? 0 : GetContentText(item.Value, o.ervz()).GetHashCode();
            num += entry;
        }

        return num;
    }

    private string GetContentText(HeaderFooterContent d, NodeResolver3 e)
    {
        // Resets the shared resolver and builder, so the text comes only from this content's
        // layout entries.
        resolver = e;
        textBuilder.Clear();
        foreach (LayoutContext8 item in d.ehvk())
        {
            item.GetLayoutInfo().Accept(this);
        }

        return textBuilder.ToString();
    }
}
