/*
 * Holds an int array of evenly spaced values, built from a start, count and step (step 1 when
 * omitted) or taken as given. GetValues returns the stored array itself, so changes made through
 * it show here.
 */
using System;
using System.Collections.Generic;

internal sealed class ArithmeticSequence
{
    private int[] values;

    public ArithmeticSequence(int start, int count) : this(start, count, 1)
    {
    }

    public ArithmeticSequence(int start, int count, int step)
    {
        List<int> list = new List<int>(ArithmeticSequence.CreateSequence(start, count, step));
        this.SetValues(list.ToArray());
    }

    public ArithmeticSequence(int[] values)
    {
        this.values = values;
    }

    public int[] GetValues()
    {
        return this.values;
    }

    public void SetValues(int[] values)
    {
        this.values = values;
    }

    /// <summary>
    /// Rejects a count below 1 and a negative start; step may be zero or negative. Example: start
    /// 2, count 3, step 4 gives 2, 6, 10.
    /// </summary>
    public static IEnumerable<int> CreateSequence(int start, int count, int step)
    {
        int[] result = new int[count];
        if (count < 1)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405837120));
        }
        if (start < 0)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405837076));
        }
        for (int i = 0; i < count; i++)
        {
            result[i] = start + i * step;
        }
        return result;
    }

    /// <summary>
    /// Returns the value at index wrapped in a one-element array.
    /// </summary>
    public int[] ValueAt(int index)
    {
        if (index < 0 || index >= this.values.Length)
        {
            throw new InvalidSampleIndexException(ResourceStrings.GetString(-1405837291));
        }
        return new int[]
        {
            this.values[index]
        };
    }
}
