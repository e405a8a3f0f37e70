/*
 * Holds non-negative integers, given directly or as a comma-separated string, and hands them to a
 * BoundedIndexEnumerator for each cursor request.
 */
using System;

internal sealed class IntervalLayout : InterpolatorPattern
{
    private readonly int[] _numbers;

    internal IntervalLayout(params int[] numbers)
    {
        CheckNumbers(numbers);

        // Cloned so later changes to the caller's array do not reach this instance.
        _numbers = (int[])numbers.Clone();
    }

    /// <summary>
    /// Each piece is trimmed and parsed with int.Parse, so "3, 0,12" yields {3, 0, 12}; an
    /// unparsable piece throws FormatException before the range check runs.
    /// </summary>
    internal IntervalLayout(string str)
    {
        var v = new IntList();
        foreach (var numberStr in str.Split(','))
        {
            var number = int.Parse(numberStr.Trim());
            v.Add(number);
        }
        _numbers = new int[v.Count()];
        v.CopyTo(_numbers);
        CheckNumbers(_numbers);
    }

    private static void CheckNumbers(int[] numbers)
    {
        for (var i = 0; i < numbers.Length; i++)
        {
            if (numbers[i] < 0)
            {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076675005), StringTable2.Lookup(-2076674952));
            }
        }
    }

    public override IntEnumeratorBase CreateCursor(int r)
    {
        return new BoundedIndexEnumerator(_numbers, r);
    }
}
