/*
 * Abstract two-dimensional array of cells. Subclasses supply the row and column counts, item
 * access and sub-arrays. The shared members return fixed type values and send value extraction,
 * constant building and text output through ResolveItem, each with its own writer object.
 */
using System;
using System.Linq;
using System.Text;

internal abstract class ArrayType : Calculator
{
    public abstract int GetRowCount();

    public abstract int GetColumnCount();

    public abstract Cell2 GetBounds();

    public abstract Cell2 GetItem(int row, int column);

    public abstract ArrayType GetSubArray(int firstRow, int rowCount, int firstColumn, int columnCount);

    internal abstract Cell2 GetItemAt(int row, int column);

    internal abstract Expression2 GetItemFormat(int row, int column, EvalContext2 context);

    internal abstract object GetItemValue(int row, int column, EvalContext context);

    internal abstract void WriteItem(int row, int column, StringBuilder builder, FormatOptions2 options);

    public virtual Cell2 ElementAt(int index)
    {
        int w = GetColumnCount();
        // Row-major mapping: with 4 columns, index 9 gives row 2, column 1.
        return GetItem(index / w, index % w);
    }

    protected abstract object ResolveItem(IBufferWriter writer);

    public override ValueKind4 GetElementType()
    {
        return ValueKind4.Array;
    }

    public override CellFlags GetElementCode()
    {
        return (CellFlags)96;
    }

    public override CellFlags GetElementCodeFor(EvalContext context)
    {
        return (CellFlags)96;
    }

    public override bool IsAssignable(EvalContext context) { return true; }

    public override byte GetRank()
    {
        return 32;
    }

    public override bool IsVector()
    {
        return false;
    }

    public override object GetValueOf(EvalContext context)
    {
        return ResolveItem(new ArrayValueWriter(this, context));
    }

    public override Expression2 GetValuesArray(EvalContext2 context)
    {
        // The cast requires ResolveItem to return an Expression2[][] when it is given a PageTable.
        return new ArrayConstant((Expression2[][])ResolveItem(new PageTable(this, context)));
    }

    public override void WriteTo(StringBuilder builder, FormatOptions2 options)
    {
        int p = GetRowCount();
        int cn = GetColumnCount();
        // Caps the text preview at about 15 cells. For example, 2 rows by 20 columns shows 7
        // columns, 10 rows by 3 columns shows 5 rows, and anything at least 5 by 5 shows 3 by 3.
        if (p < 5)
        {
            cn = System.Math.Min(cn, 15 / p);
        }
        else if (cn < 5)
        {
            p = System.Math.Min(p, 15 / cn);
        }
        else
        {
            p = 3;
            cn = 3;
        }
        ResolveItem(new ObjectFormatter(this, options, builder, p, cn));
    }

    public override Cell2 GetNextIndex(int[] position, EvalContext context)
    {
        // position[0] holds a row index, and a negative value counts from the end (-1 is the last
        // row). The row count is written back into position[0], and one full-width row is
        // returned.
        int m = position[0];
        position[0] = GetRowCount();
        return GetSubArray((m < 0) ? (m + position[0]) : m, 1, 0, GetColumnCount());
    }

    public override Cell2 GetPreviousIndex(int[] position, EvalContext context)
    {
        // Works like GetNextIndex but for a column: position[0] receives the column count, and a
        // one-column, full-height slice is returned.
        int n = position[0];
        position[0] = GetColumnCount();
        return GetSubArray(0, GetRowCount(), (n < 0) ? (n + position[0]) : n, 1);
    }
}
