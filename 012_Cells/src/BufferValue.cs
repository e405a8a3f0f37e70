/*
 * Stores an array of cells as bits in a BitArrayBase, showing each set bit as BoolValue.ayqx and
 * each clear bit as BoolValue.ayqy. The splice methods join the range [start, end) of these bits
 * with incoming values. When append is true this range goes first, and otherwise it goes after the
 * incoming values. The result stays a BufferValue while every incoming value passes she() and is
 * read through a BoolValue cast. Any other value makes the method build a Cell2 array wrapped in
 * ArrayValue.
 */
using System;
using System.Text;
internal sealed class BufferValue : IValueArray
{
    private readonly BitArrayBase bits;
    public BufferValue(BitArrayBase values)
    {
        bits = values;
    }
    public BufferValue(bool[] values)
    {
        // Calls bglq with one entry per input bool and copies each bool by index, so the array
        // passed in is not kept.
        bits = BitArrayBase.bglq(values.Length);
        for (int i = 0;i < values.Length;i++)
        {
            bits[i] = values[i];
        }
    }
    internal BitArrayBase GetBits()
    {
        return bits;
    }
    public int Length()
    {
        return bits.skp();
    }
    public ArrayLayout Kind()
    {
        return ArrayLayout.Bits;
    }
    public void AppendTo(StringBuilder builder)
    {
        builder.Append(bits);
    }
    public bool MatchesAt(int index, Cell2 value)
    {
        // Only a value that passes she() can match, and it is compared with the bit after a
        // BoolValue cast; every other value gives false.
        if (value.she())
        {
            return ((BoolValue)value).ayra() == bits[index];
        }
        return false;
    }
    /// <summary>
    /// Example with start 2, end 5, from 1, to 4 and append true: there are 3 bits and 3 items,
    /// giving 6 entries, with the bits in slots 0 to 2 and the items in slots 3 to 5.
    /// </summary>
    public IValueArray SpliceElements(int start, int end, Cell2[] items, int from, int to, bool append)
    {
        // At the first item that fails she(), the method switches to a Cell2 array and returns
        // from inside the loop, so the bit path below runs only if all items pass.
        for (int i = from;i < to;i++)
        {
            if (!items[i].she())
            {
                // From here to is the item count, not an end index.
                to -= from;
                Cell2[] array = new Cell2[end - start + to];
                if (append)
                {
                    for (int j = start;j < end;j++)
                    {
                        array[j - start] = ((!bits[j]) ? BoolValue.ayqy : BoolValue.ayqx);
                    }
                    Array.Copy(items, from, array, end - start, to);
                }
                else
                {
                    Array.Copy(items, from, array, 0, to);
                    // Shifting to by start lets to + j put bit start at slot to; with 3 items and
                    // start 2, to becomes 1 and bit 2 lands in slot 3.
                    to -= start;
                    for (int j = start;j < end;j++)
                    {
                        array[to + j] = ((!bits[j]) ? BoolValue.ayqy : BoolValue.ayqx);
                    }
                }
                return new ArrayValue(array);
            }
        }
        // From here end is the bit count, and the result holds those bits plus to - from items.
        end -= start;
        BitArrayBase result = BitArrayBase.bglq(end + to - from);
        if (append)
        {
            bits.bgls(start, result, 0, end);
            // Shifting end by from makes end + j put item from right after the copied bits; with 3
            // bits and from 1, end becomes 2 and item 1 lands in slot 3.
            end -= from;
            for (int j = from;j < to;j++)
            {
                result[end + j] = ((BoolValue)items[j]).ayra();
            }
        }
        else
        {
            for (int j = from;j < to;j++)
            {
                result[j - from] = ((BoolValue)items[j]).ayra();
            }
            // The bits are written after the items, starting at slot to - from.
            bits.bgls(start, result, to - from, end);
        }
        return new BufferValue(result);
    }
    public IValueArray SpliceVector(int start, int end, IValueArray other, int from, int to, bool append)
    {
        // Both ranges are turned into counts here, and every later offset is measured in these
        // counts.
        end -= start;
        to -= from;
        if (other.Kind() == ArrayLayout.Bits)
        {
            BitArrayBase result = BitArrayBase.bglq(end + to);
            if (append)
            {
                bits.bgls(start, result, 0, end);
                ((BufferValue)other).bits.bgls(from, result, end, to);
            }
            else
            {
                ((BufferValue)other).bits.bgls(from, result, 0, to);
                bits.bgls(start, result, to, end);
            }
            return new BufferValue(result);
        }
        // For a Values array whose element 0 passes she(), all of its to slots are filled with
        // element 0's bool, so the result stays as bits; elements after 0 are not read.
        if (other.Kind() == ArrayLayout.Values && other.GetElement(0).she())
        {
            BitArrayBase result = BitArrayBase.bglq(end + to);
            if (append)
            {
                bits.bgls(start, result, 0, end);
                // Fills from end up to result.skp(), the same measure that Length returns, which
                // covers the to slots after the copied bits.
                result.skq(end, result.skp(), ((BoolValue)other.GetElement(0)).ayra());
            }
            else
            {
                result.skq(0, to, ((BoolValue)other.GetElement(0)).ayra());
                bits.bgls(start, result, to, end);
            }
            return new BufferValue(result);
        }
        // Any other layout falls back to CopyElements on both sides, giving Cell2 entries in an
        // ArrayValue.
        Cell2[] array = new Cell2[end + to];
        if (append)
        {
            CopyElements(start, array, 0, end);
            other.CopyElements(from, array, end, to);
        }
        else
        {
            other.CopyElements(from, array, 0, to);
            CopyElements(start, array, to, end);
        }
        return new ArrayValue(array);
    }
    /// <summary>
    /// A count above 1 is written with a fill, and any other count with a single slot write.
    /// </summary>
    public IValueArray SpliceElement(int start, int end, Cell2 value, int count, bool append)
    {
        if (!value.she())
        {
            Cell2[] array = new Cell2[end - start + count];
            if (append)
            {
                for (int i = start;i < end;i++)
                {
                    array[i - start] = ((!bits[i]) ? BoolValue.ayqy : BoolValue.ayqx);
                }
                if (count > 1)
                {
                    ArrayHelper.Fill(array, array.Length - count, array.Length, value);
                }
                else
                {
                    array[array.Length - 1] = value;
                }
            }
            else
            {
                if (count > 1)
                {
                    ArrayHelper.Fill(array, 0, count, value);
                }
                else
                {
                    array[0] = value;
                }
                // After start is subtracted, count + i puts bit start at slot count, the same
                // offset trick as in SpliceElements.
                count -= start;
                for (int i = start;i < end;i++)
                {
                    array[count + i] = ((!bits[i]) ? BoolValue.ayqy : BoolValue.ayqx);
                }
            }
            return new ArrayValue(array);
        }
        // A value that passes she() keeps the result as bits: end becomes the bit count and count
        // slots are added for the value.
        end -= start;
        BitArrayBase result = BitArrayBase.bglq(end + count);
        if (append)
        {
            bits.bgls(start, result, 0, end);
            if (count > 1)
            {
                result.skq(end, result.skp(), ((BoolValue)value).ayra());
            }
            else
            {
                result[end] = ((BoolValue)value).ayra();
            }
        }
        else
        {
            if (count > 1)
            {
                result.skq(0, count, ((BoolValue)value).ayra());
            }
            else
            {
                result[0] = ((BoolValue)value).ayra();
            }
            bits.bgls(start, result, count, end);
        }
        return new BufferValue(result);
    }
    /// <summary>
    /// Returns this instance itself when the request covers all bits from 0; otherwise copies
    /// length bits from start into a new BufferValue.
    /// </summary>
    public IValueArray Slice(int start, int length)
    {
        if (start == 0 && length == bits.skp())
        {
            return this;
        }
        BitArrayBase result = BitArrayBase.bglq(length);
        bits.bgls(start, result, 0, length);
        return new BufferValue(result);
    }
    /// <summary>
    /// Returns index unchanged when value fails she() or when bit index differs from it. Otherwise
    /// it scans forward and returns the first later position whose bit differs, or -1 when the run
    /// reaches the last bit. With bits 1,1,0, index 0 and a true value, the result is 2.
    /// </summary>
    public int FindRunEnd(int index, Cell2 value)
    {
        if (!value.she())
        {
            return index;
        }
        bool flag = ((BoolValue)value).ayra();
        if (bits[index] != flag)
        {
            return index;
        }
        index++;
        for (;index < bits.skp();index++)
        {
            if (bits[index] != flag)
            {
                return index;
            }
        }
        return -1;
    }
    /// <summary>
    /// Scans backward, mirroring FindRunEnd: with bits 0,1,1, index 2 and a true value the result
    /// is 0, and it is -1 when the run reaches bit 0.
    /// </summary>
    public int FindRunStart(int index, Cell2 value)
    {
        if (!value.she())
        {
            return index;
        }
        bool flag = ((BoolValue)value).ayra();
        if (bits[index] != flag)
        {
            return index;
        }
        index--;
        for (;index > -1;index--)
        {
            if (bits[index] != flag)
            {
                return index;
            }
        }
        return -1;
    }
    public Cell2 GetElement(int index)
    {
        return bits[index] ? BoolValue.ayqx : BoolValue.ayqy;
    }
    public Expression2 GetElementAt(int index, EvalContext2 context)
    {
        return bits[index] ? BoolValue.ayqx : BoolValue.ayqy;
    }
    /// <summary>
    /// Returns the bit as a boxed bool rather than as a BoolValue.
    /// </summary>
    public object GetObjectAt(int index, EvalContext context)
    {
        return bits[index];
    }
    public void AppendBit(int index, StringBuilder builder, FormatOptions2 options)
    {
        // options is not read, and the text is always TRUE or FALSE.
        builder.Append(bits[index] ? "TRUE" : "FALSE");
    }
    public void CopyElements(int index, Cell2[] target, int offset, int count)
    {
        for (int i = 0;i < count;i++)
        {
            target[offset + i] = ((!bits[index + i]) ? BoolValue.ayqy : BoolValue.ayqx);
        }
    }
    /// <summary>
    /// Writes 1.0 or 0.0 for each bit only when IsFlag2Set holds for options.GetKind() or
    /// context.bkyd.oqq() is true. Otherwise nothing is written: a non-null GetPrimaryCap error is
    /// returned first, and then NumberValue.axds is returned when IsEnabled() is true. The
    /// remaining cases return a NumberValue holding count.
    /// </summary>
    public Cell2 CopyValues(int index, double[] target, int offset, int count, EvalContext context, CopyOptions options)
    {
        if (ValueFactory2.IsFlag2Set(options.GetKind()) || context.bkyd.oqq())
        {
            for (int i = 0;i < count;i++)
            {
                target[i + offset] = ((!bits[i + index]) ? 0.0 : 1.0);
            }
        }
        else
        {
            ErrorValue error = options.GetPrimaryCap();
            if (error != null)
            {
                return error;
            }
            if (options.IsEnabled())
            {
                return NumberValue.axds;
            }
        }
        return new NumberValue(count);
    }
}
