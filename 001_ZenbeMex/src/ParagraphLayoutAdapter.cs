/*
 * Presents a layout line as a sequence of ItemSource values, walking its entities through GetPrev
 * from the line's start entity. Each MoveNext skips entities that are not elements and stops at
 * null or at an entity of another line. Three entity kinds become single items. Any other element
 * starts a run that absorbs following entities while they stay on the line, can join, share the
 * run's script and are compatible with its first entity. The enumerator remembers the last entity
 * consumed so the next call resumes past it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Shaping;

/// <summary>
/// Enumerates the items of a layout line, grouping neighbouring entities into runs of one script.
/// </summary>
internal sealed partial class ParagraphLayoutAdapter : IEnumerable<ItemSource>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly LayoutNode2 mLine;

    internal ParagraphLayoutAdapter(LayoutNode2 line)
    {
        mLine = line;
    }

    public IEnumerator<ItemSource> GetEnumerator()
    {
        return new ElementEnumerator(mLine);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal bool HasElements()
    {
        return mLine.HasItems();
    }

    private sealed partial class ElementEnumerator : IEnumerator<ItemSource>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ItemSource mCurrent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LayoutEntity mLastEntity;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LayoutNode2 mLine;

        internal ElementEnumerator(LayoutNode2 line)
        {
            mLine = line;
        }

        public bool MoveNext()
        {
            // The first call starts at the line's start entity; later calls resume from the entity
            // before the last one consumed.
            LayoutEntity entity = mLastEntity == null ? mLine.GetStartEntity() : mLastEntity.GetPrev();
            while (entity != null && ReferenceEquals(entity.GetLine(), mLine) && !IsElement(entity))
                entity = entity.GetPrev();

            // The reference comparison means only this exact line object counts as the same line.
            if (entity == null || !ReferenceEquals(entity.GetLine(), mLine))
                return false;

            mLastEntity = entity;

            // mLastEntity is already set, so the single-entity kinds are passed over on the next
            // call.
            switch (entity.EntityKind)
            {
                case 12803:
                    mCurrent = new DefaultMarkup();
                    return true;
                case 10754:
                    mCurrent = new ShiftTarget((BookmarkCheck)(object)entity);
                    return true;
                case 25604:
                    mCurrent = new AlternateMarkup();
                    return true;
                default:
                    LayoutEntity first = entity;
                    LayoutEntity last;
                    // While the run's script is neutral, each absorbed entity's script replaces
                    // it, so a run opening with neutral entities takes the first concrete script
                    // it meets.
                    UnicodeScript script = first.Script;
                    do
                    {
                        if (ScriptShapingTable.IsNeutralScript(script))
                            script = entity.Script;
                        last = entity;
                        entity = NodeNavigator2.Normalize(last.GetPrev());
                    }
                    while (entity != null && ReferenceEquals(entity.GetLine(), mLine) && CanJoin(entity)
                           && IsSameScript(script, entity.Script) && IsCompatible(first, entity));

                    // The run's final entity becomes the resume point, so its members are not
                    // visited again.
                    mLastEntity = last;
                    mCurrent = new SpacingSource(first, last, script);
                    return true;
            }
        }

        /// <summary>
        /// Clearing the resume point makes the next MoveNext start over at the line's start entity.
        /// </summary>
        public void Reset()
        {
            mCurrent = null;
            mLastEntity = null;
        }

        public void Dispose()
        {
        }

        public ItemSource Current
        {
            get { return mCurrent; }
        }
    }
}
