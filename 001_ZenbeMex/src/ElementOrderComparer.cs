/*
 * Sorts layout elements by kind value, ascending. Simple elements are ordered by dbsx alone. For
 * other kinds, elements whose dbsu and dbsv bpkg pass FloatCompare.cvlk come first. Ties then fall
 * to dbsz with tolerance 0.5, then dbsx with 0.1, then the smaller dbsu/dbsv width difference.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Orders layout elements by kind, position and size.
/// </summary>
internal sealed class ElementOrderComparer : IComparer<LayoutElement2>
{
    public int Compare(LayoutElement2 x, LayoutElement2 y)
    {
        if (x.dbsy() != y.dbsy())
        {
            // Kinds are compared by the difference of their enum values.
            return (int)x.dbsy() - (int)y.dbsy();
        }

        if (x.dbsy() == ElementKind.Simple)
        {
            return Math.Sign(x.dbsx() - y.dbsx());
        }

        if (FloatCompare.cvlk(x.dbsu().bpkg(), x.dbsv().bpkg(), 1))
        {
            if (!FloatCompare.cvlk(y.dbsu().bpkg(), y.dbsv().bpkg(), 1))
            {
                return -1;
            }
        }
        else
        {
            if (FloatCompare.cvlk(y.dbsu().bpkg(), y.dbsv().bpkg(), 1))
            {
                return 1;
            }
        }

        if (!FloatCompare.cvlk(x.dbsz(), y.dbsz(), 0.5))
        {
            return Math.Sign(x.dbsz() - y.dbsz());
        }

        if (!FloatCompare.cvlk(x.dbsx(), y.dbsx(), 0.1f))
        {
            return Math.Sign(x.dbsx() - y.dbsx());
        }

        // Elements whose dbsu and dbsv widths differ less sort first.
        return Math.Sign(
            Math.Abs(x.dbsu().bpkh().Width - x.dbsv().bpkh().Width) -
            Math.Abs(y.dbsu().bpkh().Width - y.dbsv().bpkh().Width));
    }
}
