/*
 * Enumerates every integer from the start value to the max value inclusive, as nullable ints.
 * Current is null before the first MoveNext and after Reset or Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal class IntRangeEnumerator : IEnumerator<int?>, IDisposable, IEnumerator
{

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int startValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int maxValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? current;

    public IntRangeEnumerator(int startValue, int maxValue)
    {
        if (startValue > maxValue)
        {
            throw new ArgumentException("MaxValue can't be less than StartValue");
        }
        this.startValue = startValue;
        this.maxValue = maxValue;
        Reset();
    }

    public int? Current
    {
        get
        {
            return current;
        }
    }

    public int GetStart()
    {
        return startValue;
    }

    public int GetEnd()
    {
        return maxValue;
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    public bool MoveNext()
    {
        // A null current means enumeration has not started, so the first call yields startValue.
        // For (3, 5) the calls yield 3, 4, 5 and then false; equal bounds yield one value.
        if (!current.HasValue)
        {
            current = startValue;
            return true;
        }
        // Comparing before incrementing means a maxValue of int.MaxValue stops without
        // overflowing.
        if (current < maxValue)
        {
            current = current.HasValue ? current.GetValueOrDefault() + 1 : (int?)null;
            return true;
        }
        return false;
    }

    public void Reset()
    {
        current = null;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Clearing current means a later MoveNext starts over from startValue.
            current = null;
        }
    }
}
