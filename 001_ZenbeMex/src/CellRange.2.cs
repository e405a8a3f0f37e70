/*
 * Represents an enumerable range of cells lying between a start run and an end run. The
 * constructor has xpc.fbpy compute the count and the first and last runs once. Each enumeration
 * then creates a fresh CellEnumerator, which walks from the first run to the last through farv and
 * builds each element from the current run and index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class CellRange : IEnumerable<vdt>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int count;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IRunCollection first;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IRunCollection last;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool inclusive;

    /// <summary>
    /// includeEnd is used both by fbpy and later by every enumerator, while expand only affects the
    /// bounds and count computed here.
    /// </summary>
    public CellRange(IRunCollection start, IRunCollection end, bool includeEnd, bool expand)
    {
        inclusive = includeEnd;
        count = xpc.fbpy(start, end, expand, includeEnd, out first, out last);
    }

    /// <summary>
    /// The container's bdbp and bdbs give the start and end runs.
    /// </summary>
    public CellRange(Container container, bool includeEnd, bool expand) : this(container.bdbp(), container.bdbs(), includeEnd, expand)
    {
    }

    public IEnumerator<vdt> GetEnumerator()
    {
        return new CellEnumerator(first, last, inclusive);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal int GetCount()
    {
        return count;
    }

    private sealed partial class CellEnumerator : IEnumerator<vdt>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRunCollection start;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRunCollection end;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool inclusive;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRunCollection currentRun;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRunCollection pendingRun;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int currentIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pendingIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool reachedEnd;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRunCollection cursor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRunCollection lastRun;

        public CellEnumerator(IRunCollection first, IRunCollection last, bool includeEnd)
        {
            inclusive = includeEnd;
            start = first;
            end = last;
        }

        public bool MoveNext()
        {
            // If fbpy yields no first or last run, the sequence is empty.
            if (start == null || end == null)
                return false;
            // A pending run is served before the cursor moves on, so the same cursor can yield
            // several elements.
            if (pendingRun != null)
            {
                dsxu();
                return true;
            }
            if (reachedEnd)
                return false;
            // The first call begins at start; each later call moves to the next run through farv.
            // This step is outside the try, so a failure here propagates.
            cursor = cursor == null ? start : cursor.farv();
            currentRun = null;
            currentIndex = 0;
            try
            {
                // reachedEnd is set before the end run is processed, so once that run is done
                // MoveNext returns false.
                if (cursor == end)
                {
                    reachedEnd = true;
                    return dsxv();
                }
                return dsxw();
            }
            catch
            {
                // Any exception while a run is processed is reported as the end for this call, but
                // reachedEnd is not set by this path.
                return false;
            }
        }

        /// <summary>
        /// reachedEnd is cleared, so an enumerator that hit the end restarts from the first run
        /// after Reset.
        /// </summary>
        public void Reset()
        {
            reachedEnd = false;
            currentRun = null;
            // Clearing pendingRun and cursor makes the next MoveNext begin again at start instead
            // of continuing a pending step.
            pendingRun = null;
            cursor = null;
            lastRun = null;
        }

        public vdt Current
        {
            get
            {
                // Each read builds a new vdt from the current run and index.
                return new vdt(currentRun, currentIndex);
            }
        }

        public void Dispose()
        {
        }
    }
}
