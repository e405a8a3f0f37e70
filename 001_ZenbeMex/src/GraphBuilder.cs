/*
 * Checks that a sequence of range events and operations, each carried by a BlendSegment, outlines
 * one consistent region of rows and columns, and throws ConfigurationException when it does not.
 * HandleEvent opens scopes: the first primary event fixes the anchor item, start row, anchor
 * column and scope. HandleOperation closes scopes, fixes the end row and splits the column ranges
 * in the ElementRangeList held by m_cursor. Each scope goes onto the primary or the secondary
 * PendingStackSet, and a secondary event records m_pendingItem, which later targets must match
 * while the secondary set is pending. Once the primary set reports bkyc(), or Finish is called,
 * CheckCells walks the cells from the anchor to one row past the end, checking edges and widths
 * and updating each column range.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Collects range events and validates the merged region they describe.
/// </summary>
internal sealed partial class GraphBuilder
{
    private readonly CommandRequest m_request;
    private readonly RangeCursor m_cursor;
    /// <summary>
    /// Item that fixed the region's first row and column; SetAnchor sets it once, and CheckCells
    /// starts its walk from it.
    /// </summary>
    private object m_anchor;
    private object m_anchorValue;
    /// <summary>
    /// Target of the latest secondary event; while the secondary stacks are pending, CheckPending
    /// requires each new target to be this same object.
    /// </summary>
    private object m_pendingItem;
    private readonly PendingStackSet m_primaryStacks = new PendingStackSet();
    private readonly PendingStackSet m_secondaryStacks = new PendingStackSet();
    /// <summary>
    /// -1 means no anchor yet; SetAnchor relies on the negative value, and CheckColumn and
    /// CheckCells treat the set value as the region's left edge.
    /// </summary>
    private int m_anchorColumn = -1;

    internal GraphBuilder(CommandRequest request)
    {
        m_request = request;
        m_cursor = new RangeCursor(new ElementRangeList());
    }

    internal void HandleEvent(ScopeKind kind, FontFlagValue flag, BlendSegment segment)
    {
        // An explicit True flag makes the event primary, Default defers to IsPrimaryScope for
        // ScopeKind.Range, and any other flag makes it secondary.
        bool isPrimary = flag == FontFlagValue.True;
        if (flag == FontFlagValue.Default)
            isPrimary = IsPrimaryScope(ScopeKind.Range);

        object target = ResolveTarget(segment.aehd(), isPrimary);
        // While a secondary scope is still pending, this event must resolve to the same target as
        // that scope.
        CheckPending(target);

        if (isPrimary)
        {
            int row = m_request.citc(target);
            // Every primary event must start on the same row; the first one sets it through
            // SetAnchor below, and later ones are compared against it.
            CheckStartRow(row);
            int column = m_request.citd(target);
            GetRanges().SplitAt(column);
            SetAnchor(target, row, column, segment);
        }
        else
        {
            m_pendingItem = target;
        }

        GetStacks(isPrimary).bkya(kind, segment);
    }

    internal void HandleOperation(ScopeKind kind, BlendSegment segment)
    {
        // An operation must close a kind that one of the two stack sets answers bkyc for, or it
        // throws.
        EnsureOpen(kind);

        bool isPrimary = IsPrimaryScope(kind);
        PendingStackSet stacks = GetStacks(isPrimary);
        // Marker operations only update the stack and skip every row and column check.
        if (kind == ScopeKind.Marker)
        {
            stacks.bkya(kind);
            return;
        }

        object target = m_request.cisv(segment.aehd());
        // The pending secondary item is compared with the target as looked up within the current
        // scope, not with the raw target.
        object scoped = target != null ? m_request.cisv(target, GetScope()) : null;
        CheckPending(scoped);

        if (!isPrimary)
        {
            stacks.bkya(kind);
            return;
        }

        // Primary targets must belong to the current scope and must not start left of the anchor
        // column.
        CheckOwner(target, kind);
        int row = m_request.citc(target);
        int column = m_request.citd(target);
        CheckColumn(column, kind);

        // A target on row 3 spanning 2 rows (citg) ends on row 4; every primary operation must
        // agree on this end row.
        int endRow = row + m_request.citg(target) - 1;
        CheckEndRow(endRow);
        m_cursor.SetEndIndex(endRow);

        // A single-row region needs no column splits, so the ranges are reset and
        // MarkComplete(true) runs instead of pushing the kind.
        if (m_cursor.GetStartIndex() == m_cursor.GetEndIndex())
        {
            GetRanges().Reset();
            MarkComplete(true);
        }
        else
        {
            // For column 2 spanning 3 columns (cith), endColumn is 4, and the split at 5 closes
            // the range just right of the target.
            int endColumn = column + m_request.cith(target) - 1;
            GetRanges().SplitAt(endColumn + 1);
            stacks.bkya(kind);
        }

        if (HasPendingWork())
            CheckCells();
    }

    internal void Finish()
    {
        // If no operation has set the end row, it falls back to citi of the scope.
        if (m_cursor.GetEndIndex() == -1)
            m_cursor.SetEndIndex(m_request.citi(GetScope()));

        MarkComplete(true);
        CheckCells();
    }

    internal bool HasPendingWork()
    {
        return !HasPrimaryPending();
    }

    internal object GetAnchorValue()
    {
        return m_anchorValue;
    }

    internal RangeCursor GetCursorStack()
    {
        return m_cursor;
    }

    private PendingStackSet GetStacks(bool isPrimary)
    {
        if (!isPrimary)
            return m_secondaryStacks;

        return m_primaryStacks;
    }

    private void EnsureOpen(ScopeKind kind)
    {
        if (!m_primaryStacks.bkyc(kind) && !m_secondaryStacks.bkyc(kind))
            throw new ConfigurationException(string.Format(StringTable.cgza(1247183947), ExceptionMessages.GetTypeName(kind)));
    }

    private void SetAnchor(object target, int row, int column, BlendSegment segment)
    {
        // Only the first primary event sets the anchor; later calls leave the anchor, start row
        // and scope unchanged.
        if (m_anchorColumn >= 0)
            return;

        m_anchorColumn = column;
        m_anchorValue = segment.aehd();
        m_anchor = target;
        m_cursor.SetStartIndex(row);
        // The target's cisw becomes the scope that ResolveTarget, CheckOwner, HandleOperation and
        // Finish use afterwards.
        m_cursor.SetStoredValue(m_request.cisw(target));
    }

    private bool IsPrimaryScope(ScopeKind kind)
    {
        return !m_secondaryStacks.bkyc(kind);
    }

    private void CheckStartRow(int row)
    {
        // Skipped while the start row is still negative, that is, before the first primary event.
        if (m_cursor.GetStartIndex() >= 0 && row != m_cursor.GetStartIndex())
            throw new ConfigurationException(string.Format(StringTable.cgza(1247183916), StringTable.cgza(1247184865)));
    }

    private void CheckEndRow(int row)
    {
        if (m_cursor.GetEndIndex() >= 0 && row != m_cursor.GetEndIndex())
            throw new ConfigurationException(string.Format(StringTable.cgza(1247182888), StringTable.cgza(1247184865)));
    }

    private object ResolveTarget(object source, bool isPrimary)
    {
        object target = m_request.cisv(source);
        if (target == null)
            throw CreateMissingTargetError();

        // With no scope yet, or with a target already in the scope, the target is used directly.
        if (GetScope() == null || m_request.cisw(target) == GetScope())
            return target;

        object scoped = m_request.cisv(target, GetScope());
        if (scoped == null)
            throw CreateMissingTargetError();

        // A primary target that is found only through the scope lookup is rejected; only secondary
        // events may be redirected into the scope.
        if (isPrimary)
            throw new ConfigurationException(string.Format(StringTable.cgza(1247181787), StringTable.cgza(1247184537)));

        return scoped;
    }

    private ConfigurationException CreateMissingTargetError()
    {
        ScopeKind kind = m_primaryStacks.bkyb();
        BlendSegment segment = m_primaryStacks.bkyb(kind);
        return new ConfigurationException(
            string.Format(StringTable.cgza(1247181696), ExceptionMessages.GetTypeName(kind)),
            segment.aehe(),
            ExceptionMessages.ToType(kind));
    }

    private void CheckCells()
    {
        // The walk starts at the anchor item, on the start row and anchor column, with the
        // anchor's cith as its width.
        TraversalCursor cursor = new TraversalCursor(m_anchor, m_cursor.GetStartIndex(), m_anchorColumn, m_request.cith(m_anchor));
        // One slot per column range; after the walk, each slot holds the last item seen for that
        // range whose bkxy reached the anchor column without cite.
        object[] firstItems = new object[GetRanges().GetCount()];

        // The walk runs one row past the end row so that CheckBottomEdge can inspect the row just
        // below the region.
        for (; cursor.bkxv() != null && cursor.bkxw() <= m_cursor.GetEndIndex() + 1; cursor = Advance(cursor))
        {
            if (cursor.bkxx() >= m_anchorColumn)
            {
                if (cursor.bkxw() == m_cursor.GetStartIndex())
                    CheckTopEdge(cursor);

                // Row end+1 is the row directly under the region; a cite item there throws.
                if (cursor.bkxw() == m_cursor.GetEndIndex() + 1)
                    CheckBottomEdge(cursor);
            }

            // Each cell inside the region is matched to the column range that contains its bkxx,
            // and its bkxy must not pass that range's epey.
            if (cursor.bkxw() <= m_cursor.GetEndIndex())
            {
                int index = GetRanges().FindIndex(cursor.bkxx());
                vpb range = GetRanges()[index];
                CheckWidth(cursor, range.epey());

                if (cursor.bkxy() >= m_anchorColumn && !m_request.cite(cursor.bkxv()))
                {
                    // An item whose bkxy equals the range's epey is handed to epex of that range.
                    if (cursor.bkxy() == range.epey())
                        range.epex(cursor.bkxv());

                    firstItems[index] = cursor.bkxv();
                }
            }
        }

        // A range whose epez is the very item last recorded for it gets epex(null).
        for (int i = 0; i < GetRanges().GetCount(); i++)
        {
            if (GetRanges()[i].epez() == firstItems[i])
                GetRanges()[i].epex(null);
        }
    }

    private TraversalCursor Advance(TraversalCursor cursor)
    {
        int row = cursor.bkxw();
        // The next column is the current bkxy plus one; it drops to 0 when the walk wraps to the
        // next row.
        int column = cursor.bkxy() + 1;
        object item = cursor.bkxv();
        object previous;

        // Steps with cisv(item, false), skipping every item for which citf is true.
        do
        {
            previous = item;
            item = m_request.cisv(item, false);
        }
        while (item != null && m_request.citf(item));

        // At the end of a row the walk continues from cisv(previous, true) on the next row; a null
        // item there ends the loop in CheckCells.
        if (item == null)
        {
            column = 0;
            row++;
            item = m_request.cisv(previous, true);
        }

        int width = item != null ? m_request.cith(item) : 0;
        return new TraversalCursor(item, row, column, width);
    }

    private void CheckTopEdge(TraversalCursor cursor)
    {
        if (m_request.cite(cursor.bkxv()))
            throw new ConfigurationException(string.Format(StringTable.cgza(1247181611), StringTable.cgza(1247184537), cursor.bkxw() + 1, cursor.bkxx() + 1));
    }

    private void CheckBottomEdge(TraversalCursor cursor)
    {
        // The row is printed without +1 because the checked row is end+1 counted from zero, which
        // is the region's last row counted from one.
        if (m_request.cite(cursor.bkxv()))
            throw new ConfigurationException(string.Format(StringTable.cgza(1247181505), StringTable.cgza(1247184537), cursor.bkxw(), cursor.bkxx() + 1));
    }

    private static void CheckWidth(TraversalCursor cursor, int lastColumn)
    {
        // The message shows the row and the range's last column counted from one.
        if (cursor.bkxy() > lastColumn)
            throw new ConfigurationException(string.Format(StringTable.cgza(1247181407), StringTable.cgza(1247184537), cursor.bkxw() + 1, lastColumn + 1));
    }

    private void CheckColumn(int column, ScopeKind kind)
    {
        if (column < m_anchorColumn)
            throw ExceptionMessages.FormatMessage(StringTable.cgza(1247181290), kind);
    }

    private void CheckOwner(object target, ScopeKind kind)
    {
        // A null target passes only when the scope is also null; otherwise a null target and a
        // target in another scope throw with different messages.
        if ((target != null ? m_request.cisw(target) : null) == GetScope())
            return;

        throw ExceptionMessages.FormatMessage(target == null ? StringTable.cgza(1247181151) : StringTable.cgza(1247181208), kind);
    }

    private void CheckPending(object target)
    {
        if (!HasSecondaryPending())
            return;

        if (target == m_pendingItem)
            return;

        ScopeKind kind = m_secondaryStacks.bkyb();
        BlendSegment segment = m_secondaryStacks.bkyb(kind);
        throw new ConfigurationException(
            string.Format(StringTable.cgza(1247181084), ExceptionMessages.GetTypeName(kind), StringTable.cgza(1247184865)),
            segment.aehe(),
            ExceptionMessages.ToType(kind));
    }

    private void MarkComplete(bool complete)
    {
        // MarkComplete(true) calls bkya() on the primary stacks, while false leaves them as they
        // are.
        ClearPrimary(!complete);
    }

    private object GetScope()
    {
        return m_cursor.GetStoredValue();
    }

    private ElementRangeList GetRanges()
    {
        return (ElementRangeList)m_cursor.GetSource();
    }

    private bool HasSecondaryPending()
    {
        return !m_secondaryStacks.bkyc();
    }

    private bool HasPrimaryPending()
    {
        return !m_primaryStacks.bkyc();
    }

    private void ClearPrimary(bool keep)
    {
        if (!keep)
            m_primaryStacks.bkya();
    }

    private partial struct TraversalCursor
    {
        private readonly object m_item;
        private readonly int m_row;
        private readonly int m_column;
        private readonly int m_width;

        internal TraversalCursor(object item, int row, int column, int width)
        {
            m_item = item;
            m_row = row;
            m_column = column;
            m_width = width;
        }
    }

    private sealed partial class PendingStackSet
    {
        private readonly List<Stack<BlendSegment>> m_stacks = new List<Stack<BlendSegment>>(3);
    }
}
