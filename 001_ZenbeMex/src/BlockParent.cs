/*
 * Abstract story node whose children are DocumentContext8 sections holding ParagraphBox and other
 * CellClone nodes. ProcessEntities walks the linked layout entities and hands each non-primary one
 * to the current TokenHandlerBase. It reruns the walk whenever EnqueueCallback has left work in
 * the lazily created CallbackQueue. Resolve and CreateStoryParagraph add paragraphs to the section
 * tree, and UpdateLineNumbers later walks that tree, once lines and pages exist, to store or clear
 * a number on each line. Subclasses supply StoryKind and can enable section properties through
 * UsesSectionProperties.
 */
using System;

internal abstract class BlockParent : LinkedNodeBase
{
    private TokenHandlerBase _currentResolver;

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly Document4 _document;

    private TreeEnumerator _enumerator;

    private CallbackQueue _callbackQueue;

    /// <summary>
    /// Starts at -1, so the first ProcessEntities pass raises it to 0; ResetRequestCounter only
    /// pulls positive values back to 0, so a counter no pass has touched stays at -1.
    /// </summary>
    private int _requestCounter = -1;

    internal abstract ZenbeMex.StoryType StoryKind();

    internal BlockParent(Document4 parentStories)
    {
        _document = parentStories;
    }

    internal override NodeKind9 ElementType()
    {
        return NodeKind9.Story;
    }

    internal override void NotifyPhases()
    {
    }

    internal override void DetachSubtree(CellClone value)
    {
        throw new NotSupportedException();
    }

    internal override void EnqueueCallback(object itemMarker, Handler itemMarkerData)
    {
        // The queue is created on first use, and HasPendingCallbacks treats a missing queue as
        // empty.
        if (_callbackQueue == null)
        {
            _callbackQueue = new CallbackQueue();
        }
        _callbackQueue.Enqueue(itemMarker, itemMarkerData);
    }

    internal override Document4 GetDocument()
    {
        return _document;
    }

    internal override BlockParent GetBlockParent()
    {
        return this;
    }

    internal void ResetRequestCounter()
    {
        if (_requestCounter > 0)
        {
            _requestCounter = 0;
        }
    }

    private static void CheckIterationLimit(int tick)
    {
        // Shared guard for the pass counter and for the restart count inside one pass; exceeding
        // 100000 throws, so a walk that keeps restarting ends with an exception.
        if (tick > 100000)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076980456));
        }
    }

    internal void ProcessEntities(LayoutEntity2 limit)
    {
        // With no limit the walk starts at the first child; with a limit it starts at the limit
        // and ends once the node whose PreviousLink equals limit's PreviousLink has been handled.
        LayoutEntity2 stopAt = limit ?? GetFirstChild();
        bool stopNow;
        LayoutEntity2 lastNodeToProcess = limit?.PreviousLink();
        try
        {
            // EndPhase in the finally block closes this phase and clears the current resolver,
            // even when a handler or the iteration guard throws.
            BeginPhase(2);
            do
            {
                // Callbacks queued by earlier handlers run first and make the walk position stale,
                // so the walk restarts from the first child; the outer loop repeats while handlers
                // keep queuing callbacks.
                if (HasPendingCallbacks())
                {
                    FlushCallbacks();
                    stopAt = GetFirstChild();
                }
                if (!IsPrimary())
                {
                    _requestCounter = GetRequestCounter() + 1;
                    CheckIterationLimit(GetRequestCounter());
                    int tick = 0;
                    LayoutEntity2 node = stopAt;
                    stopNow = false;
                    while (node != null && !stopNow)
                    {
                        // Evaluated before handling, so the matching node is still passed to the
                        // handler and the loop ends after it.
                        stopNow = lastNodeToProcess != null && node.PreviousLink() == lastNodeToProcess;
                        if (!node.IsPrimary())
                        {
                            GetOrCreateStoryNode().HandleToken(node);
                        }
                        // Handling can unlink the node, leaving its PreviousLink unusable, so the
                        // walk restarts from the first child and counts one restart toward the
                        // 100000 limit.
                        if (!node.HasParent())
                        {
                            CheckIterationLimit(++tick);
                            stopAt = GetFirstChild();
                            node = stopAt;
                            stopNow = false;
                        }
                        else
                        {
                            node = node.PreviousLink();
                        }
                    }
                    // Only a walk that ran off the end of the chain marks the story primary; a
                    // walk stopped at the limit leaves it unmarked, so the next call walks again.
                    if (node == null)
                    {
                        SetPrimary(true);
                    }
                }
            }
            while (HasPendingCallbacks());
        }
        finally
        {
            EndPhase();
            SetCurrentResolver(null);
        }
    }

    internal virtual TokenHandlerBase GetOrCreateStoryNode()
    {
        return _currentResolver;
    }

    internal virtual void SetCurrentResolver(TokenHandlerBase value)
    {
        _currentResolver = value;
    }

    internal int GetRequestCounter()
    {
        return _requestCounter;
    }

    internal virtual ParagraphBox Resolve(ParagraphSectionState story)
    {
        ParagraphBox paragraph = new ParagraphBox();
        DocumentContext8 context;
        // First paragraph of an empty story: a new section of this story's kind becomes the only
        // child and receives the paragraph.
        if (IsEmpty())
        {
            context = DocumentContext8.Create(StoryKind());
            InsertChild((CellClone)null, (CellClone)null, context);
            context.InsertChild((CellClone)null, (CellClone)null, paragraph);
        }
        else
        {
            // Otherwise the ParagraphSectionState one step back from a Clone of the cached
            // enumerator receives the incoming state, and the paragraph goes after the last child
            // of the last section.
            TreeEnumerator enumerator = GetTreeEnumerator().Clone();
            enumerator.MovePrevious();
            ((ParagraphSectionState)enumerator.Current()).CopyFrom(story);
            context = GetLastContext();
            context.InsertChild(context.GetLast(), (CellClone)null, paragraph);
        }
        paragraph.SetProperties(story.GetFormat());
        // False in this class, so by default only the paragraph format is applied; an override
        // returning true also sets the section's paragraph properties and this story's run
        // properties.
        if (UsesSectionProperties())
        {
            context.SetProperties(story.GetParagraphProps());
            SetProperties(story.GetRunProps());
        }
        return paragraph;
    }

    protected ParagraphBox CreateStoryParagraph(ParagraphSectionState story)
    {
        // Unlike Resolve, this always opens a new section after the last child, even in a
        // non-empty story, and applies only the paragraph format.
        DocumentContext8 context = DocumentContext8.Create(StoryKind());
        InsertChild(GetLast(), (CellClone)null, context);
        ParagraphBox paragraph = new ParagraphBox();
        context.InsertChild((CellClone)null, (CellClone)null, paragraph);
        paragraph.SetProperties(story.GetFormat());
        return paragraph;
    }

    internal virtual bool IsEmpty2()
    {
        return true;
    }

    internal virtual bool UsesSectionProperties()
    {
        return false;
    }

    internal virtual bool IsTopLevel()
    {
        return false;
    }

    internal TreeEnumerator GetTreeEnumerator()
    {
        if (_enumerator == null)
        {
            _enumerator = new TreeEnumerator();
        }
        return _enumerator;
    }

    internal void UpdateLineNumbers()
    {
        // Without section properties there is no numbering, so every paragraph line in the whole
        // subtree is reset to -1.
        if (!UsesSectionProperties())
        {
            ClearLineNumbers(this);
            return;
        }
        PageNode previousPage = null;
        // -1 means no section has numbered yet, which forces the first numbered section to load
        // its start number; otherwise the count carries on across sections unless the restart mode
        // is per section.
        int lineNumber = -1;
        DocumentContext8 context;
        for (context = GetFirstContext(); context != null; context = context.GetNextContext())
        {
            PageSetupData pageSetup = ((BoundsInfo)context).GetPageSetup();
            // A non-positive spacing turns numbering off for this section only; its lines are
            // cleared and the running count passes unchanged to the next section.
            if (pageSetup.FootnoteTextSpacing() <= 0)
            {
                ClearLineNumbers(context);
                continue;
            }
            if (lineNumber < 0 || pageSetup.LineNumberRestartMode() == ZenbeMex.LineNumberRestartMode.RestartSection)
            {
                lineNumber = pageSetup.FootnoteStartNumber();
            }
            for (CellClone node = context.GetFirst(); node != null; node = node.GetNextSibling())
            {
                if (node.ElementType() == NodeKind9.Paragraph)
                {
                    ParagraphBox paragraph = (ParagraphBox)node;
                    if (!paragraph.GetFormat().SuppressLineNumbers())
                    {
                        for (LayoutNode2 line = paragraph.GetFirstLine(); line != null; line = line.GetNextLine())
                        {
                            // The line's container's container is taken as its page; previousPage
                            // persists across sections, so a per-page restart fires only when the
                            // page really changes.
                            PageNode page = (PageNode)line.GetContainer().GetContainer();
                            if (previousPage != page && pageSetup.LineNumberRestartMode() == ZenbeMex.LineNumberRestartMode.RestartPage)
                            {
                                lineNumber = pageSetup.FootnoteStartNumber();
                            }
                            previousPage = page;
                            bool isSkipped = line.EndsStory() && line.IsEmptyLine();
                            bool isBreak = CharWidths.IsBreakKind(line.GetLastItem().EntityKind);
                            // The sign records whether the line qualifies: the count must be a
                            // multiple of the spacing and the line neither a skipped empty story
                            // end nor a break. With start 1 and spacing 5, five counted lines
                            // store -1, -2, -3, -4, 5.
                            int sign = (lineNumber % pageSetup.FootnoteTextSpacing() == 0 && !(isSkipped || isBreak)) ? 1 : -1;
                            line.SetLineNumber(sign * lineNumber);
                            // Skipped lines still store a value but do not advance the count;
                            // break lines do advance it.
                            if (!isSkipped)
                            {
                                lineNumber++;
                            }
                        }
                        continue;
                    }
                }
                // Reached for non-paragraph children and for paragraphs that suppress line
                // numbers.
                ClearLineNumbers(node);
            }
        }
    }

    private bool HasPendingCallbacks()
    {
        return _callbackQueue != null && !_callbackQueue.IsEmpty();
    }

    private void FlushCallbacks()
    {
        _callbackQueue.Flush();
    }

    private DocumentContext8 GetFirstContext()
    {
        return (DocumentContext8)GetFirst();
    }

    private DocumentContext8 GetLastContext()
    {
        return (DocumentContext8)GetLast();
    }

    private static void ClearLineNumbers(CellClone node)
    {
        // Paragraph lines are set to -1, other LinkedNodeBase nodes are searched recursively, and
        // any other node is left alone.
        if (node.ElementType() == NodeKind9.Paragraph)
        {
            for (LayoutNode2 line = ((ParagraphBox)node).GetFirstLine(); line != null; line = line.GetNextLine())
            {
                line.SetLineNumber(-1);
            }
        }
        else if (node is LinkedNodeBase)
        {
            for (CellClone child = ((LinkedNodeBase)node).GetFirst(); child != null; child = child.GetNextSibling())
            {
                ClearLineNumbers(child);
            }
        }
    }
}
