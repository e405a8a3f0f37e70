/*
 * Presents another IValueArray in reverse order by mapping each index i to lastIndex - i and
 * forwarding to the wrapped array. Reads, searches, formatting and slicing are translated this
 * way. Bulk copies fetch the mirrored range from the inner array and then reverse the copied block
 * in place. All three assignment methods throw FormulaException, so the view cannot be written
 * through.
 */
using System.Text;

internal sealed class ReversedArray : IValueArray
{
    private readonly IValueArray inner;
    /// <summary>
    /// Captured once from source.Length at construction, and every index translation in this class
    /// uses it.
    /// </summary>
    private readonly int lastIndex;

    internal ReversedArray(IValueArray source)
    {
        this.inner = source;
        this.lastIndex = source.Length - 1;
    }

    public ArrayLayout Layout
    {
        get { return this.inner.Layout; }
    }

    public int Length
    {
        get { return this.inner.Length; }
    }

    public void AppendTo(StringBuilder builder)
    {
        // A fixed prefix is written before the inner array's own text.
        builder.Append(StringPool.Lookup(-187807817));
        this.inner.AppendTo(builder);
    }

    public bool CanAccept(int index, Cell2 value)
    {
        return this.inner.CanAccept(this.lastIndex - index, value);
    }

    public IValueArray AssignArray(int index, int count, Cell2[] values, int offset, int length, bool flag)
    {
        // Assignment through the reversed view is rejected with a formula error.
        throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187807872));
    }

    public IValueArray AssignView(int index, int count, IValueArray values, int offset, int length, bool flag)
    {
        throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187807872));
    }

    public IValueArray AssignCell(int index, int count, Cell2 value, int length, bool flag)
    {
        throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187807872));
    }

    public IValueArray Slice(int start, int count)
    {
        // A reversed range start..start+count-1 maps to the inner range beginning at lastIndex -
        // start - count + 1. For example, with length 10 and Slice(2, 3), the inner slice starts
        // at 5 and covers 5..7, and wrapping it again yields 7, 6, 5.
        return new ReversedArray(this.inner.Slice(this.lastIndex - start - count + 1, count));
    }

    public int LastIndexOf(int start, Cell2 value)
    {
        // A backward search in this view is a forward search in the inner array from the mirrored
        // start, and the reverse also holds below. Negative not-found results pass through without
        // mapping.
        var index = this.inner.FirstIndexOf(this.lastIndex - start, value);
        return index < 0 ? index : this.lastIndex - index;
    }

    public int FirstIndexOf(int start, Cell2 value)
    {
        var index = this.inner.LastIndexOf(this.lastIndex - start, value);
        return index < 0 ? index : this.lastIndex - index;
    }

    public Cell2 GetItem(int index)
    {
        return this.inner.GetItem(this.lastIndex - index);
    }

    public Expression2 Evaluate(int index, EvalContext2 context)
    {
        return this.inner.Evaluate(this.lastIndex - index, context);
    }

    public object GetValue(int index, EvalContext context)
    {
        return this.inner.GetValue(this.lastIndex - index, context);
    }

    public void AppendPart(int index, StringBuilder builder, FormatOptions2 options)
    {
        this.inner.AppendPart(this.lastIndex - index, builder, options);
    }

    public void ReverseValues(int start, Cell2[] target, int offset, int count)
    {
        // The mirrored block is copied in inner order, then swapped end to end. With count 4, the
        // loop swaps positions 0↔3 and 1↔2.
        this.inner.ReverseValues(this.lastIndex - start - count + 1, target, offset, count);
        if (count > 1)
        {
            for (var i = 0; i < count / 2; i++)
            {
                var temp = target[offset + i];
                target[offset + i] = target[offset + count - i - 1];
                target[offset + count - i - 1] = temp;
            }
        }
    }

    public Cell2 ReverseDoubles(int start, double[] target, int offset, int count, EvalContext context, CopyOptions options)
    {
        var result = this.inner.ReverseDoubles(this.lastIndex - start - count + 1, target, offset, count, context, options);
        // When shf() is true, the result is returned without reordering target.
        if (result.shf())
        {
            return result;
        }
        if (result.shd())
        {
            // When shd() is true, only the number of entries given by axdw() on the result,
            // starting at offset, is reversed instead of the requested count.
            count = ((NumberValue)(object)result).axdw();
        }
        if (count > 1)
        {
            for (var i = 0; i < count / 2; i++)
            {
                var temp = target[offset + i];
                target[offset + i] = target[offset + count - i - 1];
                target[offset + count - i - 1] = temp;
            }
        }
        return result;
    }
}
