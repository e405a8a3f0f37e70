/*
 * Walks the layout tree of a column, forward or backward, to find the next entity of a given story
 * type. Advance climbs and descends through spans, lines, cells and rows. FindInStory repeats
 * Advance until it finds a match and detours into the origin of empty vertically merged cells.
 * FindNext keeps the position between calls, so each call resumes after the last match.
 */
using ZenbeMex;

internal sealed class StoryCursor
{
    internal StoryCursor(ColumnNode column, StoryType storyType, bool forward, LayoutEntity start)
    {
        mColumn = column;
        // An empty column is dropped here, so FindNext returns null at once.
        if (mColumn.IsEmpty())
            mColumn = null;

        mCurrent = start;
        mStoryType = storyType;
        mForward = forward;
    }

    internal FootnoteItem FindNext()
    {
        if (mColumn == null)
            return null;

        if (mCurrent == null)
            mCurrent = mForward ? mColumn.GetFirstChild() : mColumn.GetLastChild();

        mCurrent = FindInStory(mCurrent, mForward, mStoryType, null);
        if (mCurrent == null)
            mColumn = null;

        return (FootnoteItem)mCurrent;
    }

    internal static FootnoteItem FindFrom(ColumnNode column, bool forward, StoryType storyType)
    {
        return FindInStory(forward ? column.GetFirstChild() : column.GetLastChild(), forward, storyType, null);
    }

    internal static FootnoteItem FindInStory(LayoutEntity entity, bool forward, StoryType storyType, CellNode stopCell)
    {
        while (entity != null)
        {
            // Advance always moves before the story test, so the starting entity itself is never
            // returned.
            entity = Advance(false, entity, forward, stopCell);

            CellNode cell = entity as CellNode;
            // Advance can return a sibling cell without entering it. An empty merged cell is
            // searched through its merge origin, with that origin as the stop cell, so the detour
            // never leaves it.
            if (cell != null && cell.IsEmpty())
            {
                CellKind kind = cell.GetStyle().GetCellKind();
                if (kind == CellKind.VerticalMergeStart || kind == CellKind.VerticalMergeContinue)
                {
                    CellNode origin = LayoutEngine2.GetMergeOrigin(cell);
                    FootnoteItem found = FindInStory(origin, forward, storyType, origin);
                    if (found != null)
                        return found;
                }
            }

            if (entity is LayoutNode11 && ((LayoutNode11)entity).StoryKind() == storyType)
                break;
        }

        return (FootnoteItem)entity;
    }

    private static LayoutEntity Advance(bool ascending, LayoutEntity entity, bool forward, CellNode stopCell)
    {
        while (entity != null)
        {
            switch (entity.Kind())
            {
                case DocumentPartKinds.Span:
                {
                    LayoutNode11 span = (LayoutNode11)entity;
                    entity = GetSibling(entity, forward);
                    if (entity != null)
                        return entity;
                    ascending = true;
                    entity = span.GetLine();
                    break;
                }
                case DocumentPartKinds.Line:
                {
                    ParagraphContext line = (ParagraphContext)entity;
                    if (!ascending)
                        return forward ? line.GetFirstSpan() : line.GetLastSpan();

                    entity = GetSibling(entity, forward);
                    if (entity != null)
                        return entity;
                    // ascending stays true, so the parent is also left rather than entered again.
                    entity = line.Parent();
                    break;
                }
                case DocumentPartKinds.Cell:
                {
                    CellNode cell = (CellNode)entity;
                    if (!ascending && !cell.IsEmpty())
                        return forward ? cell.GetFirstChild() : cell.GetLastChild();

                    // Reaching the stop cell from inside ends the walk with null, which keeps a
                    // merge-origin search inside that cell.
                    if (cell == stopCell)
                        return null;
                    entity = GetSibling(entity, forward);
                    if (entity != null)
                        return entity;
                    ascending = true;
                    entity = cell.GetRow();
                    break;
                }
                case DocumentPartKinds.Row:
                {
                    RowNode row = (RowNode)entity;
                    if (!ascending)
                        return forward ? row.GetFirstCell() : row.GetLastCell();

                    entity = GetSibling(entity, forward);
                    if (entity != null)
                        return entity;
                    entity = row.Parent();
                    break;
                }
                // Any other kind ends the walk with null.
                default:
                    return null;
            }
        }

        return entity;
    }

    private static LayoutEntity GetSibling(LayoutEntity entity, bool forward)
    {
        return forward ? entity.NextEntity() : entity.PreviousEntity();
    }

    private ColumnNode mColumn;
    private LayoutEntity mCurrent;
    private readonly StoryType mStoryType;
    private readonly bool mForward;
}
