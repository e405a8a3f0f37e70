/*
 * Computes integer extents for layout nodes, using the larger of gla1RIK and gla1RIL when
 * useLargest is set. b adds a non-l() node's child position and spacing, plus LineOffset for
 * Column nodes; a also adds a column's O() and Q() values through f.
 */
namespace ZenbeMex;

internal sealed class Noa
{
    internal static int a(ila node, bool useLargest)
    {
        if (node.gla1RIj() != foa.Column)
        {
            return b(node, useLargest);
        }
        return ColumnSpacing((Bla)(object)node, useLargest);
    }

    internal static int c(Nla node, bool useLargest)
    {
        if (!useLargest)
        {
            return node.gla1RIL();
        }
        // Only gla1RIL counts unless useLargest is set; with it, values of 4 and 7 give 7.
        return System.Math.Max(node.gla1RIK(), node.gla1RIL());
    }

    private static int ColumnSpacing(Bla column, bool useLargest)
    {
        return b(column, useLargest) + f(column.O(), useLargest) + f(column.Q(), useLargest);
    }

    internal static int b(ila node, bool useLargest)
    {
        int result = 0;
        if (node == null)
        {
            return result;
        }
        if (!node.l())
        {
            gla child = node.j();
            if (child != null)
            {
                result += child.gla1RII() + c((Nla)(object)child, useLargest);
            }
        }
        foa kind = node.gla1RIj();
        if (kind == foa.Column)
        {
            result += LineOffset((Bla)(object)node, useLargest);
        }
        return result;
    }

    internal static int f(Wla node, bool useLargest)
    {
        if (node == null)
        {
            return 0;
        }
        if (!useLargest)
        {
            return node.gla1RIL();
        }
        return System.Math.Max(node.gla1RIK(), node.gla1RIL());
    }

    private static int LineOffset(Bla column, bool useLargest)
    {
        if (((hla)column).l())
        {
            return 0;
        }
        // An offset applies only when the column's first child is a Line with R() set and no e(),
        // and that child is not the column's q().
        Nla first = column.e();
        if (first.e() != null)
        {
            return 0;
        }
        if (first == ((hla)column).q())
        {
            return 0;
        }
        if (first.gla1RIj() != foa.Line)
        {
            return 0;
        }
        kna line = (kna)(object)first;
        if (!line.R())
        {
            return 0;
        }
        gla following = column.n(line);
        int lineExtent = line.gla1RII() + c(line, useLargest);
        if (following == null || ((Vka)line).m().Pa())
        {
            // With no following node, or if m().Pa() holds, the line is measured against the room
            // left in the column after O()'s extent, floored at zero.
            int space = column.M().G() - column.gla1RII();
            vma footer = column.O();
            if (footer != null)
            {
                space -= footer.gla1RIK();
                space = System.Math.Max(0, space);
            }
            int offset = space - lineExtent;
            // Only shrinking is reported: a room of 100 with a line extent of 120 gives -20, while
            // an extent of 80 gives 0.
            offset = System.Math.Min(0, offset);
            return offset;
        }
        // Otherwise the result is the signed difference of the following node's extent and the
        // line's extent.
        int followingExtent = following.gla1RII() + c((Nla)(object)following, useLargest);
        return followingExtent - lineExtent;
    }
}
