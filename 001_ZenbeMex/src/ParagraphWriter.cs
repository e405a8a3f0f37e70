/*
 * Keeps paragraph-level state for a loader that builds content through a DocumentBuilder. A
 * suspended flag, set by BeginIfNeeded or BeginIfEditable, gates FlushSuspended and
 * ApplyParagraphFormat; FlushSuspended leaves it set, so only SetSuspended clears it. MoveToNode
 * and RestorePosition share a stack of paragraphs to jump away and come back. Tracked paragraphs
 * make InsertParagraphIfNeeded add a paragraph and ShouldInsertBreak decline a break.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class ParagraphWriter
{
    private bool mSuspended;

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly HtmlLoader mLoader;

    private readonly BookmarkSession mBookmarkSession;

    private readonly DocumentBuilder mBuilder;

    private readonly BitStream mBitStream;

    private readonly cfk mPartSource;

    private readonly ScopeTracker mScopeTracker;

    private readonly ParagraphFormatData2 mFormatData;

    /// <summary>
    /// Starts true and FlushSuspended sets it true again; ShouldInsertBreak honours the arkb case
    /// only while it holds.
    /// </summary>
    private bool mCanBreak;

    /// <summary>
    /// One-shot request: ShouldInsertBreak reads and clears it on its first untracked call.
    /// </summary>
    private bool mForceBreak;

    private readonly Stack<Paragraph> mPositionStack;

    private readonly TableFinalizer mTableFinalizer;

    private readonly UniqueSet<Paragraph> mTrackedParagraphs = new UniqueSet<Paragraph>();

    internal ParagraphWriter(HtmlLoader loader, BookmarkSession bookmarkSession, DocumentBuilder builder, BitStream bitStream, ScopeTracker scopeTracker, ParagraphFormatData2 formatData, cfk partSource, TableFinalizer tableFinalizer, bool forceBreak)
    {
        mLoader = loader;
        mBookmarkSession = bookmarkSession;
        mBuilder = builder;
        mBitStream = bitStream;
        mScopeTracker = scopeTracker;
        mFormatData = formatData;
        mPartSource = partSource;
        SetSuspended(false);
        mForceBreak = forceBreak;
        mCanBreak = true;
        mPositionStack = new Stack<Paragraph>();
        mTrackedParagraphs = new UniqueSet<Paragraph>();
        mTableFinalizer = tableFinalizer;
    }

    internal void FlushSuspended()
    {
        if (IsSuspended())
        {
            // damb() is asked once so both steps agree: when it holds, defaults go on the current
            // paragraph and breaks are allowed before bvzq runs, and the table finalizer runs only
            // after bvzq.
            bool apply = damb();
            if (apply)
            {
                mScopeTracker.ApplyParagraphDefault(mBuilder.CurrentParagraph);
                mCanBreak = true;
            }
            mLoader.bvzq();
            if (apply)
                mTableFinalizer.epbb(false);
        }
    }

    internal void BeginIfNeeded()
    {
        if (mBitStream.edyy() || HasPrimaryPart())
        {
            SetSuspended(true);
        }
    }

    internal void TrackCurrentParagraph()
    {
        mTrackedParagraphs.Add(mBuilder.CurrentParagraph);
    }

    internal void InsertParagraphIfNeeded()
    {
        if (IsTracked(mBuilder.CurrentParagraph))
        {
            mBuilder.InsertParagraph();
        }
    }

    internal bool IsTracked(Paragraph paragraph)
    {
        return mTrackedParagraphs.ehts(paragraph);
    }

    internal void MoveToNode(Node node)
    {
        // Push before moving so RestorePosition returns to the paragraph that was current; nested
        // moves unwind in reverse order, and a restore with nothing pushed does nothing.
        mPositionStack.Push(mBuilder.CurrentParagraph);
        mBuilder.MoveTo(node);
    }

    internal void RestorePosition()
    {
        if (mPositionStack.Count > 0)
        {
            Paragraph paragraph = mPositionStack.Pop();
            mBuilder.MoveTo(paragraph);
        }
    }

    internal void InsertTrailingParagraph()
    {
        // Adds a paragraph only when the part source reports the primary part but not the
        // secondary one; without a part source both are false.
        if (HasPrimaryPart() && !HasSecondaryPart())
        {
            mBuilder.InsertParagraph();
        }
    }

    internal void ApplyParagraphFormat(ParagraphFormatData2 paragraphFormat, FontProperties fontProperties)
    {
        if (IsSuspended())
        {
            // A fresh paragraph is started when the cursor is past the start of the current one,
            // or that one is a list item; otherwise the formats go on the current paragraph.
            if (!mBuilder.IsAtStartOfParagraph || mBuilder.CurrentParagraph.IsListItem)
            {
                bool followedByBookmarkEnd = mBuilder.CurrentParagraph.NextSibling != null && mBuilder.CurrentParagraph.NextSibling.NodeType == NodeType.BookmarkEnd;
                mBuilder.fczu();
                Paragraph paragraph = mBuilder.InsertParagraph();
                if (followedByBookmarkEnd)
                {
                    Node node = mBuilder.CurrentParagraph.NextSibling;
                    // Walks to the last sibling after the current paragraph and calls fgzb on it
                    // with the inserted paragraph.
                    for (; node.NextSibling != null; node = node.NextSibling)
                    {
                    }

                    node.fgzb(paragraph);
                }
            }

            mBuilder.CurrentParagraph.fheo(paragraphFormat);
            mBuilder.CurrentParagraph.fheo(fontProperties);
        }
    }

    internal void InsertParagraphBreak()
    {
        mBuilder.InsertParagraph();
    }

    internal void BeginIfEditable()
    {
        // Only turns suspension on, never off, and only when edzj() holds.
        if (!IsSuspended() && mBitStream.edzj())
        {
            SetSuspended(true);
        }
    }

    internal void Reset()
    {
    }

    internal bool ShouldInsertBreak()
    {
        // Tracked paragraphs return before mForceBreak is read, so a pending forced break survives
        // to a later call.
        if (IsTracked(mBuilder.CurrentParagraph))
            return false;
        bool forceBreak = mForceBreak;
        mForceBreak = false;
        // A list item whose edzq() is Inserted gets no break unless one was forced; e.g. with
        // mForceBreak set, it falls through to the checks below.
        if (mBuilder.CurrentParagraph.IsListItem && mBitStream.edzq() == ColorRef2.Inserted && !forceBreak)
        {
            return false;
        }
        if (mBuilder.IsAtStartOfParagraph)
        {
            return true;
        }
        // Direct children only: exactly three, the first a hyperlink FieldStart and the last a
        // hyperlink FieldSeparator, count as needing a break.
        if (mBuilder.CurrentParagraph.GetChildNodes(NodeType.Any, false).Count == 3)
        {
            FieldStart fieldStart = mBuilder.CurrentParagraph.FirstChild as FieldStart;
            FieldSeparator fieldSeparator = mBuilder.CurrentParagraph.LastChild as FieldSeparator;
            if (fieldStart != null && fieldSeparator != null && fieldStart.FieldType == FieldType.FieldHyperlink && fieldSeparator.FieldType == FieldType.FieldHyperlink)
            {
                return true;
            }
        }
        if (CharMap.arka(mBuilder.CurrentParagraph))
        {
            return true;
        }
        if (CharMap.arkb(mBuilder.CurrentParagraph) && mCanBreak)
        {
            return true;
        }
        if (CharMap.arkc(mBuilder.CurrentParagraph))
        {
            return true;
        }
        return false;
    }

    internal bool IsSuspended()
    {
        return mSuspended;
    }

    internal void SetSuspended(bool suspended)
    {
        mSuspended = suspended;
    }

    private bool HasPrimaryPart()
    {
        // False rather than throwing when there is no part source or aqyk() is null.
        return mPartSource != null && mPartSource.aqyk() != null && mPartSource.aqyk().emar();
    }

    private bool HasSecondaryPart()
    {
        return mPartSource != null && mPartSource.aqyk() != null && mPartSource.aqyk().emas();
    }
}
