/*
 * Static predicates that walk linked node chains and report whether some child meets or fails a
 * test. b runs e over a chain of blocks, and e checks doa children itself and Ipa containers
 * through d. Rows and cells recurse into each other: g tests each cell with j, and j tests each
 * cell child, passing nested rows back to g and then moving on to the cell nla.m returns. h
 * searches the same row and cell shape for a qualifying line, and k and l share one Row/Line test;
 * no method keeps state.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

namespace ZenbeMex.utils;

internal sealed class Upa
{
    internal static bool a(ooa node)
    {
        return (node.E().B() || node.J().la()) && !Upa.b(node);
    }

    internal static bool b(ooa node)
    {
        // Walks from node.y() via o(), stopping at null or at the first block whose q() is true;
        // that stopping block is not passed to e.
        for (ela block = node.y(); block != null && !((cla)block).q(); block = block.o())
        {
            if (Upa.e(block))
            {
                return true;
            }
        }

        return false;
    }

    internal static bool c(ooa node)
    {
        return !node.J().Qoa1RIJ();
    }

    internal static bool d(Ipa container)
    {
        // Returns false on the first child whose K(false) is false, so an Ipa with no children
        // yields true.
        for (ooa child = container.w(); child != null; child = child.A())
        {
            if (child.K(false) == false)
            {
                return false;
            }
        }

        return true;
    }

    internal static bool e(ela block)
    {
        for (cla child = block.e(); child != null; child = child.C())
        {
            if (child is doa)
            {
                doa mark = child as doa;
                if (mark.S(false) == false && mark.t() == false)
                {
                    return true;
                }
            }
            else if (child is Ipa && !Upa.d(child as Ipa))
            {
                return true;
            }
        }

        return false;
    }

    internal static bool f(qoa row)
    {
        bool flag = false;
        // The body runs at most once: every path either breaks or sets flag, so the result is true
        // when x() holds or when the row has a first cell and g passes.
        while (!flag)
        {
            if (row.Vka1RIq().x())
            {
                flag = true;
                break;
            }

            if (((gla)row).y() == null ||
                !Upa.g(row))
            {
                break;
            }

            flag = true;
        }

        return flag;
    }

    private static bool i(kna line)
    {
        if (line.ma().q())
        {
            return true;
        }
        else
        {
            for (Qoa run = line.na(); run != null; run = run.Ga())
            {
                if (run.Qoa1RIJ() == false)
                {
                    return false;
                }
            }

            return true;
        }
    }

    internal static bool j(jla cell)
    {
        gla child;

        for (child = ((hla)cell).q(); child != null; child = child.gla1RIu())
        {
            if (child is kna)
            {
                if (Upa.i(child as kna) == false)
                {
                    return false;
                }
            }
            else if (Upa.g(child as qoa) == false)
            {
                return false;
            }
        }

        // j also requires the cell nla.m returns to pass, so each call keeps walking onward cell
        // by cell while Vka1RIr().q() is non-null.
        bool hasNext = (cell.Vka1RIr().q() != null);
        if (hasNext == false) return true;
        return Upa.j(nla.m(cell));
    }

    internal static bool g(qoa row)
    {
        // Cells are visited until one whose i() is true, which ends the walk without being
        // checked; a row with no cells yields true.
        for (jla cell = row.y(); cell != null && !cell.i(); cell = cell.gla1RIu() as jla)
        {
            if (Upa.j(cell) == false)
            {
                return false;
            }
        }

        return true;
    }

    internal static bool h(qoa row)
    {
        // Rows where E().B() is false count as matching without any cell being inspected.
        if (!row.Vka1RIq().E().B())
        {
            return true;
        }

        for (jla cell = row.y(); cell != null && !cell.i(); cell = (jla)cell.gla1RIu())
        {
            // For Z() values 3 and 2 the cell nla.m returns is searched instead, and a null result
            // skips this cell.
            jla target = cell.Vka1RIr().Z() == (Qna)3 || cell.Vka1RIr().Z() == (Qna)2 ? nla.m(cell) : cell;
            if (target == null)
            {
                continue;
            }

            gla child;

            for (child = ((hla)target).q(); child != null; child = child.gla1RIu())
            {
                if (child.gla1RIj() == foa.Line)
                {
                    kna line = child as kna;
                    if (line.ma().s() == false &&
                        line.ma().S(false) == false)
                    {
                        return true;
                    }
                }
                else if (child.gla1RIj() == foa.Row)
                {
                    qoa nestedRow = child as qoa;
                    if (Upa.h(nestedRow))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    internal static Nla k(hla owner)
    {
        // Only nodes whose gla1RIk() is owner are visited, starting at owner.r() and moving on via
        // gla1RIv().
        for (gla current_node = owner.r(); current_node != null && current_node.gla1RIk() == owner; current_node = current_node.gla1RIv())
        {
            switch (current_node.gla1RIj())
            {
                case foa.Row:
                    {
                        qoa row = (qoa)current_node;

                        if (!row.P())
                        {
                            return row;
                        }

                        break;
                    }
                case foa.Line:
                    {
                        kna line = (kna)current_node;

                        if (!line.ma().s())
                        {
                            return line;
                        }

                        // A line that fails the test moves the walk to line.ma().w(), so the
                        // loop's advance resumes from the node after it.
                        current_node = line.ma().w();
                        break;
                    }
                default:
                    // Any node type other than Row or Line throws.
                    throw new InvalidOperationException(iEb.i(-613162074));
            }
        }

        return null;
    }

    internal static bool l(Nla node)
    {
        switch (node.gla1RIj())
        {
            case foa.Row:
                {
                    qoa row = (qoa)node;
                    return !row.P();
                }
            case foa.Line:
                {
                    kna line = (kna)node;
                    return !line.ma().s();
                }
            default:
                throw new InvalidOperationException(iEb.i(-613162074));
        }
    }
}
