/*
 * Merges layout nodes that sit next to one another in their container's ehvk() list into single
 * TypeTagNode objects, each built from the concatenated GetItems() of the pair. MergeAdjacent
 * locates each input node in that list, computes a vertical gap to its neighbours from bounds
 * bottoms, and merges with a neighbour outside the input set when Proximity allows it.
 * RelinkShapes combines a multi-child node with the last preceding entry that passes chej, but
 * only when Overlap holds. Both methods change the container list through ehvm and ehvn while they
 * walk it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class ChainMerger
{
    public static void MergeAdjacent(IEnumerable<TypeTagNode> nodes)
    {
        foreach (TypeTagNode item in nodes)
        {
            Container<LayoutContext8> container = item.zjx();
            // Nodes without a container or children are skipped, because the gap calculation below
            // indexes GetChildren()[0].
            if (container == null || item.zjw().GetChildren().Count == 0)
            {
                continue;
            }

            // Linear search by reference. If the node is not in its container's list, it is
            // skipped.
            int num = 0;
            while (num < container.ehvk().Count && (object)container.ehvk()[num] != item)
            {
                num++;
            }

            if (num == container.ehvk().Count)
            {
                continue;
            }

            // Neighbours at offsets -2 to +2 are read. Out-of-range entries, and entries that are
            // not TypeTagNode, become null.
            TypeTagNode previous = ((num == 0) ? null : (container.ehvk()[num - 1] as TypeTagNode));
            TypeTagNode current = item;
            TypeTagNode next = ((num == container.ehvk().Count - 1) ? null : (container.ehvk()[num + 1] as TypeTagNode));
            TypeTagNode afterNext = ((num >= container.ehvk().Count - 2) ? null : (container.ehvk()[num + 2] as TypeTagNode));
            var beforePrevious = ((num < 2) ? null : (container.ehvk()[num - 2] as TypeTagNode));
            // With beforePrevious present, the gap is the bottom of previous's first child minus
            // beforePrevious's bottom, e.g. 120 - 100 = 20. With only previous present, it is the
            // item's first-child bottom minus previous.zju().Bottom. Otherwise it is 0.
            var gapBefore = ((beforePrevious != null) ? ((previous == null || previous.zjw().GetChildren().Count == 0) ? 0f : (previous.zjw().GetChildren()[0].Bounds().Bottom - beforePrevious.zjw().Bounds().Bottom)) : ((previous != null) ? (item.zjw().GetChildren()[0].Bounds().Bottom - previous.zju().Bottom) : 0f));
            // Without afterNext, a fixed 1 stands in when next has children, and 0 when it has
            // none.
            var gapAfter = ((afterNext != null) ? ((next == null || afterNext.zjw().GetChildren().Count == 0) ? 0f : (afterNext.zjw().GetChildren()[0].Bounds().Bottom - next.zjw().Bounds().Bottom)) : ((next != null && next.zjw().GetChildren().Count != 0) ? 1f : 0f));
            // Only neighbours outside the input set are merged here.
            if (previous != null && !nodes.Contains(previous))
            {
                // A pair counts as narrow when each has one child and a width under half of
                // arqz().Width, e.g. 40 * 2 < 100. Such pairs are never merged.
                bool bothNarrow = item.zjw().GetChildren().Count == 1 && previous.zjw().GetChildren().Count == 1 && (item.zju().Width * 2f < item.zjx()?.arqz().Width) && (previous.zju().Width * 2f < item.zjx()?.arqz().Width);
                if (!bothNarrow && IsClose(previous, current, gapBefore))
                {
                    // current is passed by ref, so the merge with next below starts from the
                    // combined node.
                    MergeInto(container, previous, ref current);
                }
            }

            if (next != null && !nodes.Contains(next))
            {
                bool bothNarrow = item.zjw().GetChildren().Count == 1 && next.zjw().GetChildren().Count == 1 && (item.zju().Width * 2f < item.zjx()?.arqz().Width) && (next.zju().Width * 2f < item.zjx()?.arqz().Width);
                if (!bothNarrow && IsClose(current, next, gapAfter))
                {
                    MergeInto(container, current, ref next);
                }
            }
        }
    }

    public static void RelinkShapes(IEnumerable<TypeTagNode> nodes)
    {
        foreach (TypeTagNode item in nodes)
        {
            Container<LayoutContext8> parentSection = item.zjx();
            foreach (TypeTagNode paragraph in parentSection.ehvk().OfType<TypeTagNode>().ToList())
            {
                ItemHolder itemHolder = new ItemHolder();
                itemHolder.chei = paragraph;
                LinkHolder linkHolder = new LinkHolder();
                if (itemHolder.chei.zjw().GetChildren().Count < 2)
                {
                    continue;
                }

                // TakeWhile stops at the first entry that fails chej. target is the last entry
                // before that point.
                TypeTagNode target = parentSection.ehvk().TakeWhile(new Func<LayoutContext8, bool>(itemHolder.chej)).LastOrDefault() as TypeTagNode;
                if (target == null || target.zjw().GetChildren().Count < 2 || !new Overlap(target.zjw(), itemHolder.chei.zjw()).axgx())
                {
                    continue;
                }

                List<TypeTagNode> others = parentSection.ehvk().OfType<TypeTagNode>().Except(new TypeTagNode[1] { itemHolder.chei }).ToList();
                // If any other node besides target also satisfies chej, the match is ambiguous and
                // is skipped.
                if (others.Any(o => (object)o != target && itemHolder.chej(o)))
                {
                    continue;
                }

                linkHolder.chek = Combine(target, itemHolder.chei);
                if (!others.Any(new Func<TypeTagNode, bool>(linkHolder.chel)))
                {
                    continue;
                }

                // The paragraph is removed before the combined node is inserted relative to
                // target, and then it receives target's zjx() and zjy().
                parentSection.ehvm(itemHolder.chei);
                parentSection.ehvn(target, linkHolder.chek);
                linkHolder.chek.zjv(target.zjx());
                linkHolder.chek.zjv(target.zjy());
            }
        }
    }

    private static bool HasAlignedLeftEdges(LayoutContext8 d, LayoutContext8 e)
    {
        // Both the left edges of the bounds and the left edges of the first children must agree
        // within 0.1. First() throws when e has no children.
        if (FloatComparer.ztq(e.zjw().Bounds().Left, d.zjw().Bounds().Left, 0.1))
        {
            return FloatComparer.ztq(e.zjw().GetChildren().First().Bounds().Left, d.zjw().GetChildren().First().Bounds().Left, 0.1);
        }

        return false;
    }

    private static bool IsClose(TypeTagNode d, TypeTagNode e, float x)
    {
        // A null node passes a null into Proximity.
        Proximity proximity = new Proximity(d?.zjw(), e?.zjw(), x);
        return proximity.axgx();
    }

    private static void MergeInto(Container<LayoutContext8> d, TypeTagNode e, ref TypeTagNode x)
    {
        // x is removed first, then the combined node is inserted relative to e. Because x is
        // passed by ref, the caller sees the new node.
        d.ehvm(x);
        x = Combine(e, x);
        d.ehvn(e, x);
        x.zjv(e.zjy());
        x.zjv(e.zjx());
    }

    private static TypeTagNode Combine(TypeTagNode d, TypeTagNode e)
    {
        // d's items come first, followed by e's.
        return new TypeTagNode(new ParagraphBoundsGroup(d.zjw().GetItems().Concat(e.zjw().GetItems()).ToArray()));
    }

    private sealed partial class ItemHolder
    {
        public TypeTagNode chei;

        public ItemHolder()
        {
        }
    }

    private sealed partial class LinkHolder
    {
        public TypeTagNode chek;

        public LinkHolder()
        {
        }
    }
}
