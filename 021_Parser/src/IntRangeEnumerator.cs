using System;
using System.Collections.Generic;

/// <summary>
/// Internal enumerator for int interval
/// </summary>
internal class IntRangeEnumerator : IEnumerator<int?>, IDisposable
{
    /// <summary>
    /// start value
    /// </summary>
    private readonly int start;

    /// <summary>
    /// end value
    /// </summary>
    private readonly int end;

    /// <summary>
    /// Current value
    /// </summary>
    private int? current;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="a">Start of interval</param>
    /// <param name="s">End of interval</param>
    public IntRangeEnumerator(int a, int s)
    {
        if (a > s)
        {
            throw new ArgumentException(ResourceStrings.GetString(844098101));
        }
        this.start = a;
        this.end = s;
        // Current stays null until the first MoveNext, which distinguishes "not started" from a
        // real value.
        Reset();
    }

    /// <summary>
    /// Gets current value
    /// </summary>
    public int? Current
    {
        get
        {
            return current;
        }
    }

    /// <summary>
    /// Gets min value
    /// </summary>
    /// <returns>Min value</returns>
    public int GetStart()
    {
        return start;
    }

    /// <summary>
    /// Gets max value
    /// </summary>
    /// <returns>Max value</returns>
    public int GetEnd()
    {
        return end;
    }

    /// <summary>
    /// Gets non generic object value
    /// </summary>
    object System.Collections.IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    /// <summary>
    /// Disposes resource
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize((object)this);
        Dispose3(true);
    }

    /// <summary>
    /// Move to next value
    /// </summary>
    /// <returns>True if not the end</returns>
    public bool MoveNext()
    {
        // The first call always succeeds, because the constructor guarantees that start is not
        // greater than end.
        if (current == null)
        {
            current = start;
            return true;
        }
        // current is compared with end before the step, because when end is int.MaxValue,
        // current + 1 would overflow to a negative number and the enumeration would wrap around.
        if (current < end)
        {
            current = current + 1;
            return true;
        }
        // After the end is reached, further calls keep returning false and Current stays on end.
        return false;
    }

    /// <summary>
    /// Reset current state
    /// </summary>
    public void Reset()
    {
        current = default;
    }

    /// <summary>
    /// Disposes resource
    /// </summary>
    protected virtual void Dispose3(bool a)
    {
        bool s = a;
        if (s)
        {
            current = default;
        }
    }
}
