/*
 * Expands a comparison key into child keys. Only the Composite and Container kinds have children,
 * fetched through awfh().clxa(d.afwd()); every other kind returns an empty list.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeExpander : NodeExpanderBase
{
    public NodeExpander(ComparisonSource d, Boolean e) : base(d, e)
    {
    }

    public override List<ComparisonKey> ExpandNode(ComparisonKey d)
    {
        List<ComparisonKey> list = new List<ComparisonKey>();
        switch (d.afwe())
        {
        case ChildKind.Leaf:
        case ChildKind.Text:
            return list;
        default:
            return list;
        case ChildKind.Composite:
        case ChildKind.Container:
            IList<IChildNode> children = this.awfh().clxa(d.afwd());
            for (int i = 0; i < children.Count; i++)
            {
                IChildNode child = children[i];
                // Each child passes through the three helpers in this fixed order, and the last
                // helper receives true only for the final child.
                this.awfh(list, child);
                awfj(list, child);
                this.awfh(list, child, i == children.Count - 1);
            }
            return list;
        }
    }
}
