/*
 * Holds a column of 32-bit integers behind the IValueArray interface and keeps that compact form
 * as long as the incoming values allow it. The splice and insert methods join the range [start,
 * end) of this column with new values. When append is true the new values go after that range, and
 * otherwise before it. The result widens to a DoubleArray when a non-integral number arrives, and
 * to a generic ArrayValue of cells when a non-numeric cell arrives. Reads, run skipping and bulk
 * copies index the backing array directly.
 */
using System;
using System.Text;

internal sealed class IntColumn : IValueArray {
    /// <summary>
    /// The constructor stores the caller's array reference, so the caller, Items(), and any
    /// whole-range Slice all see the same array.
    /// </summary>
    private readonly int[] items;
    public IntColumn(int[] values) {
        items = values;
    }
    internal int[] Items() {
        return items;
    }
    public ArrayLayout Kind {
        get { return ArrayLayout.Integer; }
    }
    public int Count {
        get { return items.Length; }
    }
    /// <summary>
    /// A single element prints as "[v]". Otherwise the output is the count, a pooled string and the
    /// values, then a closing bracket. Fewer than five values are listed in full with commas, e.g.
    /// {1,2,3} gives "3", the pooled string, "1,2,3]". Longer columns show only the first value,
    /// another pooled string and the last value. This path reads items[0], so it expects at least
    /// one element.
    /// </summary>
    public void AppendTo(StringBuilder builder) {
        if (items.Length == 1) {
            builder.Append('[');
            builder.Append(items[0]);
            builder.Append(']');
            return;
        }
        builder.Append(items.Length);
        builder.Append(StringPool.Lookup(-187800088));
        if (items.Length < 5) {
            builder.Append(items[0]);
            for (int i = 1; i < items.Length; i++) {
                builder.Append(',');
                builder.Append(items[i]);
            }
        } else {
            builder.Append(items[0]);
            builder.Append(StringPool.Lookup(-187800077));
            builder.Append(items[items.Length - 1]);
        }
        builder.Append(']');
    }
    /// <summary>
    /// Compares as doubles, so a numeric cell holding 3.0 matches a stored 3. A non-numeric cell
    /// never matches.
    /// </summary>
    public bool MatchesAt(int index, Cell2 value) {
        if (!value.IsNumeric()) {
            return false;
        }
        return ((NumberValue)value).DoubleValue() == items[index];
    }
    /// <summary>
    /// Scans values[from, to) once to choose the narrowest result layout: int, double or generic
    /// cells. The retained range of this column is always copied in full alongside the new values.
    /// </summary>
    public IValueArray SpliceWith(int start, int end, Cell2[] values, int from, int to, bool append) {
        bool allIntegers = true;
        for (int i = from; i < to; i++) {
            if (values[i].IsNumeric()) {
                if (allIntegers && !((NumberValue)values[i]).IsInteger()) {
                    allIntegers = false;
                }
            } else {
                // The first non-numeric cell ends the scan at once. All new cells, including ones
                // not yet checked, are then copied unchanged into a generic ArrayValue, and the
                // retained integers are boxed as NumberValue.
                int count = to - from;
                Cell2[] cells = new Cell2[end - start + count];
                if (append) {
                    for (int j = start; j < end; j++) {
                        cells[j - start] = new NumberValue(items[j]);
                    }
                    Array.Copy(values, from, cells, end - start, count);
                } else {
                    Array.Copy(values, from, cells, 0, count);
                    for (int j = start; j < end; j++) {
                        cells[count + j - start] = new NumberValue(items[j]);
                    }
                }
                return new ArrayValue(cells);
            }
        }
        // Reached only when every new cell is numeric but at least one is fractional. For example,
        // {1,2,3} plus {4, 5.5} appended gives the doubles {1,2,3,4,5.5}.
        if (!allIntegers) {
            double[] doubles = new double[end - start + to - from];
            if (append) {
                for (int j = start; j < end; j++) {
                    doubles[j - start] = items[j];
                }
                int offset = end - start;
                for (int j = from; j < to; j++) {
                    doubles[offset + j - from] = ((NumberValue)values[j]).DoubleValue();
                }
            } else {
                for (int j = from; j < to; j++) {
                    doubles[j - from] = ((NumberValue)values[j]).DoubleValue();
                }
                int offset = to - from;
                for (int j = start; j < end; j++) {
                    doubles[offset + j - start] = items[j];
                }
            }
            return new DoubleArray(doubles);
        }
        // Every new cell is an integral number here, so the result stays an IntColumn, filled
        // through IntValue().
        int length = end - start;
        int[] ints = new int[length + to - from];
        if (append) {
            Array.Copy(items, start, ints, 0, length);
            for (int j = from; j < to; j++) {
                ints[length + j - from] = ((NumberValue)values[j]).IntValue();
            }
        } else {
            for (int j = from; j < to; j++) {
                ints[j - from] = ((NumberValue)values[j]).IntValue();
            }
            Array.Copy(items, start, ints, to - from, length);
        }
        return new IntColumn(ints);
    }
    /// <summary>
    /// Picks the result layout from the other column's Kind. An integer source gives a plain int
    /// copy, a double source gives an int or double result, and any other kind gives a cell array.
    /// </summary>
    public IValueArray SpliceColumn(int start, int end, IValueArray other, int from, int to, bool append) {
        if (other.Kind == ArrayLayout.Integer) {
            int count = to - from;
            int length = end - start;
            int[] ints = new int[length + count];
            if (append) {
                Array.Copy(items, start, ints, 0, length);
                Array.Copy(((IntColumn)other).Items(), from, ints, length, count);
            } else {
                Array.Copy(((IntColumn)other).Items(), from, ints, 0, count);
                Array.Copy(items, start, ints, count, length);
            }
            return new IntColumn(ints);
        }
        if (other.Kind == ArrayLayout.Double) {
            // Only a partial range of a double column is tested for integral values. A whole
            // double column is always merged as doubles.
            if (from != 0 || to != other.Count) {
                double[] source = ((DoubleArray)other).GetValues();
                bool integral = true;
                for (int i = from; i < to; i++) {
                    // The round trip through int detects a fractional part. For example, 2.5 casts
                    // to 2, which differs from 2.5, so the range stays double.
                    if ((int)source[i] != source[i]) {
                        integral = false;
                        break;
                    }
                }
                if (integral) {
                    int length = end - start;
                    int[] ints = new int[length + to - from];
                    if (append) {
                        Array.Copy(items, start, ints, 0, length);
                        for (int i = from; i < to; i++) {
                            ints[length + i - from] = (int)source[i];
                        }
                    } else {
                        for (int i = from; i < to; i++) {
                            ints[i - from] = (int)source[i];
                        }
                        Array.Copy(items, start, ints, to - from, length);
                    }
                    return new IntColumn(ints);
                }
            }
            int count = to - from;
            double[] doubles = new double[end - start + count];
            if (append) {
                for (int i = start; i < end; i++) {
                    doubles[i - start] = items[i];
                }
                Array.Copy(((DoubleArray)other).GetValues(), from, doubles, end - start, count);
            } else {
                Array.Copy(((DoubleArray)other).GetValues(), from, doubles, 0, count);
                for (int i = start; i < end; i++) {
                    doubles[count + i - start] = items[i];
                }
            }
            return new DoubleArray(doubles);
        }
        // For other layouts, both sides copy themselves into one cell array through FillElements,
        // in the order that append selects.
        int ownLength = end - start;
        int otherLength = to - from;
        Cell2[] cells = new Cell2[ownLength + otherLength];
        if (append) {
            FillElements(start, cells, 0, ownLength);
            other.FillElements(from, cells, ownLength, otherLength);
        } else {
            other.FillElements(from, cells, 0, otherLength);
            FillElements(start, cells, otherLength, ownLength);
        }
        // Taking the whole other column wraps the cells directly. A partial range is passed to
        // ValueFactory2.BuildTypedArray with a null final argument.
        if (from == 0 && otherLength == other.Count) {
            return new ArrayValue(cells);
        }
        return ValueFactory2.BuildTypedArray(cells, 0, cells.Length, null);
    }
    /// <summary>
    /// Inserts repeat copies of value before or after the retained range, choosing the layout from
    /// the value. A non-numeric value gives cells, an integral number gives ints, and any other
    /// number gives doubles. For example, {1,2} with 7 repeated three times and append false gives
    /// {7,7,7,1,2}.
    /// </summary>
    public IValueArray InsertRepeated(int start, int end, Cell2 value, int repeat, bool append) {
        if (!value.IsNumeric()) {
            Cell2[] cells = new Cell2[end - start + repeat];
            if (append) {
                for (int i = start; i < end; i++) {
                    cells[i - start] = new NumberValue(items[i]);
                }
                // When repeat is greater than 1, the tail from end - start to the array's length
                // is filled. Otherwise only the last slot is written.
                if (repeat > 1) {
                    ArrayHelper.Fill(cells, end - start, cells.Length, value);
                } else {
                    cells[cells.Length - 1] = value;
                }
            } else {
                // When prepending, the first repeat slots hold the value, and the retained
                // integers start at index repeat.
                if (repeat > 1) {
                    ArrayHelper.Fill(cells, 0, repeat, value);
                } else {
                    cells[0] = value;
                }
                for (int i = start; i < end; i++) {
                    cells[repeat + i - start] = new NumberValue(items[i]);
                }
            }
            return new ArrayValue(cells);
        }
        NumberValue number = (NumberValue)value;
        if (number.IsInteger()) {
            int length = end - start;
            int[] ints = new int[length + repeat];
            if (append) {
                Array.Copy(items, start, ints, 0, length);
                if (repeat > 1) {
                    ArrayHelper.Fill(ints, length, ints.Length, number.IntValue());
                } else {
                    ints[length] = number.IntValue();
                }
            } else {
                if (repeat > 1) {
                    ArrayHelper.Fill(ints, 0, repeat, number.IntValue());
                } else {
                    ints[0] = number.IntValue();
                }
                Array.Copy(items, start, ints, repeat, length);
            }
            return new IntColumn(ints);
        }
        // A fractional number reaches this point, so every retained integer is widened to double.
        double[] doubles = new double[end - start + repeat];
        if (append) {
            for (int i = start; i < end; i++) {
                doubles[i - start] = items[i];
            }
            if (repeat > 1) {
                ArrayHelper.Fill(doubles, end - start, doubles.Length, number.DoubleValue());
            } else {
                doubles[end - start] = number.DoubleValue();
            }
        } else {
            if (repeat > 1) {
                ArrayHelper.Fill(doubles, 0, repeat, number.DoubleValue());
            } else {
                doubles[0] = number.DoubleValue();
            }
            for (int i = start; i < end; i++) {
                doubles[repeat + i - start] = items[i];
            }
        }
        return new DoubleArray(doubles);
    }
    public IValueArray Slice(int start, int count) {
        // A request for the whole column returns this same instance instead of a copy.
        if (start == 0 && count == items.Length) {
            return this;
        }
        int[] result = new int[count];
        Array.Copy(items, start, result, 0, count);
        return new IntColumn(result);
    }
    /// <summary>
    /// If the element at index equals the integral value, this moves past the run of equal values
    /// and returns the first index that differs. For example, {5,5,7} at index 0 with 5 returns 2.
    /// It returns -1 when the run reaches the end. It returns index unchanged when the value is
    /// non-numeric or fractional, or differs from the element at index.
    /// </summary>
    public int SkipRunForward(int index, Cell2 value) {
        if (!value.IsNumeric()) {
            return index;
        }
        NumberValue number = (NumberValue)value;
        if (!number.IsInteger()) {
            return index;
        }
        int target = number.IntValue();
        if (items[index] != target) {
            return index;
        }
        for (index++; index < items.Length; index++) {
            if (items[index] != target) {
                return index;
            }
        }
        return -1;
    }
    /// <summary>
    /// Mirrors SkipRunForward toward index 0. For example, {7,5,5} at index 2 with 5 returns 0, and
    /// {5,5} at index 1 with 5 returns -1.
    /// </summary>
    public int SkipRunBackward(int index, Cell2 value) {
        if (!value.IsNumeric()) {
            return index;
        }
        NumberValue number = (NumberValue)value;
        if (!number.IsInteger()) {
            return index;
        }
        int target = number.IntValue();
        if (items[index] != target) {
            return index;
        }
        for (index--; index > -1; index--) {
            if (items[index] != target) {
                return index;
            }
        }
        return -1;
    }
    /// <summary>
    /// Each call builds a new NumberValue from the stored integer.
    /// </summary>
    public Cell2 ElementAt(int index) {
        return new NumberValue(items[index]);
    }
    public Expression2 GetIntElement(int index, EvalContext2 context) {
        return NumericValue.FromInt(items[index]);
    }
    /// <summary>
    /// The boxed result is a double, not an int, even though the storage holds integers.
    /// </summary>
    public object GetBoxedValue(int index, EvalContext context) {
        return (double)items[index];
    }
    public void AppendElement(int index, StringBuilder builder, FormatOptions2 options) {
        builder.Append(items[index]);
    }
    /// <summary>
    /// Copies count elements from start into target at offset, boxing each as a new NumberValue.
    /// The caller sizes target to hold them.
    /// </summary>
    public void FillElements(int start, Cell2[] target, int offset, int count) {
        for (int i = 0; i < count; i++) {
            target[offset + i] = new NumberValue(items[start + i]);
        }
    }
    /// <summary>
    /// Widens count integers into target starting at offset and returns the number copied as a
    /// NumberValue. For example, copying 4 elements returns a NumberValue holding 4.
    /// </summary>
    public Cell2 FillDoubles(int start, double[] target, int offset, int count, EvalContext context, CopyOptions options) {
        for (int i = 0; i < count; i++) {
            target[i + offset] = items[i + start];
        }
        return new NumberValue(count);
    }
}
