/*
 * Groups consecutive IRunCollection items around a given one into a range, spreads a line budget
 * across them, and links every member back to the range. Build finds the start and end on either
 * side, derives the budget, and runs Distribute before ApplyStartFormat. Only then does it hand
 * the range to each member through faqm. Distribute fills the fit mode, gap step and remainder
 * that the getters expose. ApplyStartFormat copies the start item's format onto the other members.
 * Iteration walks forward from start to end and skips items whose fkvs is zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class NodeRange2 : IEnumerable<IRunCollection>
{
    #region Private Constructors

    private NodeRange2(IRunCollection start, IRunCollection end, int lineStep)
    {
        this.m_lineStep = lineStep;
        m_start = start;
        m_end = end;
    }

    #endregion Private Constructors

    #region Public Static Methods

    internal static void Build(IRunCollection primary)
    {
        // Each call returns the farthest item with a non-zero fkvs reached before a boundary in
        // that direction. Primary itself is checked first, so the result is null if primary is a
        // boundary.
        IRunCollection prevPrimary = FindBoundary(primary, false);
        IRunCollection nextPrimary = FindBoundary(primary, true);

        // When the end's fkvw count exceeds one and both searches landed on the same item, the
        // start becomes the entry ccit returns at index fkvw - 1.
        if (nextPrimary.fkvw > 1)
        {
            IRunCollection lastItem = nextPrimary.ccit(nextPrimary.fkvw - 1);
            if (prevPrimary == nextPrimary)
                prevPrimary = lastItem;
        }

        // If farl is set, the budget is didd().aqhu() minus 1000, clamped at 0; for example, 1500
        // gives 500 and 800 gives 0. Otherwise the budget is eoak of the start item's layout.
        int startLineNo = prevPrimary.farl()
            ? System.Math.Max(prevPrimary.didd().aqhu() - 1000, 0)
            : prevPrimary.fasd().dsaw().eoak();

        NodeRange2 localCollection = new NodeRange2(prevPrimary, nextPrimary, startLineNo);

        // Order matters: the computed fields must be set before the format copy and before any
        // member receives the range.
        localCollection.Distribute();
        localCollection.ApplyStartFormat();

        foreach (IRunCollection local in localCollection)
            local.faqm(localCollection);
    }

    internal static bool IsMarkedRun(Container container)
    {
        return container.bdcr() && HasNonSpecialRun(container);
    }

    internal static bool IsSpecialCode(int code)
    {
        return ans.adzi(code) || code == 10754;
    }

    #endregion Public Static Methods

    #region Properties

    internal IRunCollection GetStart()
    {
        return m_start;
    }

    internal IRunCollection GetEnd()
    {
        return m_end;
    }

    internal int GetMaxSize()
    {
        return m_lineStep;
    }

    internal int GetFitMode()
    {
        return m_lineStart;
    }

    internal int GetGapExtra()
    {
        return m_paraStep;
    }

    internal int GetGapRemainder()
    {
        return m_remainder;
    }

    /// <summary>
    /// int.MinValue is the marker Distribute stores when the new line total already fits the
    /// budget.
    /// </summary>
    internal bool IsUnlimited()
    {
        return m_lineStart == int.MinValue;
    }

    #endregion Properties

    #region Methods

    private rvg GetStartFormat()
    {
        return GetStart().fasd().dsar();
    }

    #endregion Methods

    #region Public Methods

    /// <summary>
    /// Gets enumerator which iterates over the items in this range.
    /// </summary>
    public IEnumerator<IRunCollection> GetEnumerator()
    {
        return new NodeRangeEnumerator(GetStart(), GetEnd());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Distribute the line breaks evenly over this secondary list.
    /// </summary>
    private void Distribute()
    {
        int numOldLines = 0;
        int numNewLines = 0;
        int itemCount = 0;

        // The totals cover every member: old lines from cciv, new lines from faqx applied to that
        // count, and items from fkvw.
        foreach (IRunCollection info in this)
        {
            numOldLines += info.cciv();
            numNewLines += info.faqx(info.cciv());
            itemCount += info.fkvw;
        }

        int lineBreaksToSpread;
        // There are three cases. If the new lines fit, the range is unlimited and all of them are
        // spread. If only the old lines fit, the mode is 100. Otherwise a scaled percentage is
        // used.
        if (numNewLines <= GetMaxSize())
        {
            m_lineStart = int.MinValue;
            lineBreaksToSpread = numNewLines;
        }
        else if (numOldLines <= GetMaxSize())
        {
            m_lineStart = 100;
            lineBreaksToSpread = numOldLines;
        }
        else
        {
            // The mode is the percentage of old lines that fits. For example, a budget of 50 with
            // 200 old lines gives 25. Any result below 1 is raised to 1.
            m_lineStart = System.Math.Max((int)(100.0f * GetMaxSize() / numOldLines), 1);

            lineBreaksToSpread = 0;
            foreach (IRunCollection info in this)
            {
                // The count to spread is rebuilt per member through eiz.aync at that percentage,
                // rather than scaled from the total.
                lineBreaksToSpread += eiz.aync(info.cciv(), m_lineStart);
            }
        }

        // The leftover is shared across the gaps between items. With 10 left and 4 items, each of
        // the 3 gaps gets 3 and the remainder is 1. With one item or none, the step stays 0 and
        // the whole leftover is the remainder.
        int cLinesRemainder = GetMaxSize() - lineBreaksToSpread;

        if (itemCount > 1)
        {
            m_paraStep = cLinesRemainder / (itemCount - 1);
            m_remainder = cLinesRemainder % (itemCount - 1);
        }
        else
        {
            m_remainder = cLinesRemainder;
        }
    }

    private void ApplyStartFormat()
    {
        // Nothing is copied when the start format equals rvg.duqn. Otherwise each member except
        // the start gets a copy of its own format from drza, with the start format applied by
        // dryz, stored back through faqm.
        if (GetStartFormat().Equals(rvg.duqn))
            return;

        foreach (IRunCollection info in this)
        {
            if (info == GetStart()) continue;
            RunFormatting newStorage = RunFormatting.drza(info.fasd());
            newStorage.dryz(GetStartFormat());
            info.faqm(RunFormatting.drzb(newStorage));
        }
    }

    #endregion Public Methods

    #region Private Static Methods

    private static IRunCollection FindBoundary(IRunCollection primary, bool isAfter)
    {
        vku layout = primary.fasd().dsaw();

        // Boundaries are judged against the eoaj value of primary's own layout.
        int start = layout.eoaj();
        IRunCollection result = null;

        while (primary != null)
        {
            // Items with a zero fkvs are passed over and never become the result.
            if (primary.fkvs != 0)
            {
                if (IsBoundary(primary, start))
                    break;

                result = primary;
            }

            primary = isAfter ? primary.farv() : primary.fart();
        }

        return result;
    }

    private static bool IsBoundary(IRunCollection info, int start)
    {
        // Any non-special code is a boundary. A special code is a boundary only when farl is false
        // and its layout's eoaj differs from the starting value.
        if (IsSpecialCode(info.fkvs))
        {
            if (!info.farl())
                return info.fasd().dsaw().eoaj() != start;
            return false;
        }
        return true;
    }

    private static bool HasNonSpecialRun(Container container)
    {
        // The scan runs forward from bdbp via farz and skips zero codes. It returns false at the
        // first code ans.adzk accepts, and returns true at the first non-special code found before
        // that.
        for (IRunCollection info = container.bdbp(); info != null; info = info.farz())
        {
            if (info.fkvs != 0)
            {
                if (ans.adzk(info.fkvs))
                    break;
                if (!IsSpecialCode(info.fkvs))
                    return true;
            }
        }
        return false;
    }

    #endregion Private Static Methods

    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [ZenbeMex.XAttr.xzi]
    private readonly IRunCollection m_start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [ZenbeMex.XAttr.xzi]
    private readonly IRunCollection m_end;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int m_lineStep;
    /// <summary>
    /// Fit mode written by Distribute: int.MinValue, 100, or a percentage of at least 1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_lineStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_paraStep;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_remainder;

    #endregion Fields

    #region NodeRangeEnumerator

    private sealed class NodeRangeEnumerator : IEnumerator<IRunCollection>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IRunCollection current;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRunCollection start;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IRunCollection end;

        internal NodeRangeEnumerator(IRunCollection start, IRunCollection end)
        {
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// The first call yields start without comparing it to end. Later calls step forward via
        /// farv, skip items with a zero fkvs, and stop once end has been returned. End must be
        /// reachable forward from start. Reset returns to the state before start.
        /// </summary>
        public bool MoveNext()
        {
            if (current == null)
            {
                current = start;
                return true;
            }
            if (current == end)
                return false;

            current = current.farv();
            while (current.fkvs == 0)
            {
                current = current.farv();
            }

            return true;
        }

        public void Reset()
        {
            current = null;
        }

        public void Dispose()
        {
        }

        public IRunCollection Current => current;

        object IEnumerator.Current => current;
    }

    #endregion NodeRangeEnumerator
}
