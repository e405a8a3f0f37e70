/*
 * Produces the integers between two bounds, counting up or down. The outer class only stores the
 * bounds. Each enumeration gets its own enumerator with its own position. That enumerator picks
 * its direction from the order of the bounds. It then steps Current by one toward end until end is
 * reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class RangeEnumerable : IEnumerable<int>, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int end;

    public RangeEnumerable(int start, int end)
    {
        this.start = start;
        this.end = end;
    }

    public IEnumerator<int> GetEnumerator()
    {
        // A new enumerator per call means separate foreach loops over one instance never share a
        // position.
        return new RangeEnumerator(start, end);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private sealed partial class RangeEnumerator : IEnumerator<int>, IDisposable, IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int current;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int start;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int end;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int step;

        public RangeEnumerator(int start, int end)
        {
            this.start = start;
            this.end = end;
            // Equal bounds count as ascending. For example, start 5 and end 2 give step -1, so
            // bysy receives 6, one step before start.
            step = start <= end ? 1 : -1;
            bysy(this.start - step);
        }

        public int Current
        {
            get
            {
                return current;
            }
        }

        public bool MoveNext()
        {
            // Stepping stops once Current equals end, so end is the last value reached. With step
            // -1 the comparison flips to greater-than.
            if (step > 0 && Current < end || step < 0 && Current > end)
            {
                bysy(Current + step);
                return true;
            }
            return false;
        }

        public void Reset()
        {
            // This passes the same value as the constructor, one step before start.
            bysy(start - step);
        }

        public void Dispose()
        {
            aagp(true);
            GC.SuppressFinalize(this);
        }
    }
}
