/*
 * Runs a fixed set of export handlers over one paragraph at a time, and a ListTracker decides when
 * the handlers are flushed. The constructors build the handler list once: five handlers always,
 * plus a sixth when the context enables ExportUnderlineFormatting. Export resets every handler for
 * the paragraph, then runs three passes that close, match and close handlers, and flushes when the
 * tracker reaches Finished. CompareTo sets which handler follows which, and FindNextHandler's
 * choice of successor drives every pass. When a close fails, every active handler is aborted, and
 * each one raises a formatting-loss warning if a callback is present.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ExportPipeline
{
    /// <summary>
    /// Chains with a null host, so the host-based callback lookup is skipped and the explicit
    /// callback is stored afterwards. Handlers built this way receive a null host.
    /// </summary>
    internal ExportPipeline(LineBuffer buffer, ExportContext3 context, IWarningCallback callback) : this(buffer, null, context)
    {
        warningCallback = callback;
    }

    internal ExportPipeline(LineBuffer buffer, IParagraphHost host, ExportContext3 context)
    {
        if (host != null)
            warningCallback = host.GetDocument().WarningCallback;

        this.context = context;
        // List order only sets the order in which each pass visits handlers. Which handler follows
        // which comes from CompareTo inside FindNextHandler.
        handlers = [];
        handlers.Add(new had(buffer, host));
        handlers.Add(new jds(buffer, host));
        handlers.Add(new PlainHttpChannel(buffer, host));
        handlers.Add(new xmn(buffer, host));
        handlers.Add(new SuperscriptFormatter(buffer, host));
        if (this.context.cxwh().ExportUnderlineFormatting)
            handlers.Add(new jkw(buffer, host));

        listTracker = new ListTracker(buffer, host);
    }

    internal void FinishHandlers()
    {
        foreach (ExportHandler handler in handlers)
        {
            // Only handlers reporting darc() are flushed with daqx(); the rest are left untouched.
            if (handler.darc())
                handler.daqx();
        }
    }

    internal void Export(IParagraphHost paragraph)
    {
        BeginParagraph(paragraph);
        ProcessHandlers();
        // The tracker state is read after processing, so a paragraph that reaches Finished flushes
        // the handlers before dowg() resets the tracker.
        if (listTracker.dowj() == ListState.Finished)
        {
            FinishHandlers();
            listTracker.dowg();
        }
    }

    void BeginParagraph(IParagraphHost paragraph)
    {
        foreach (ExportHandler handler in handlers)
        {
            // Each handler gets a fresh value from context.cxwl() before it sees the paragraph.
            // The paragraph must also implement IItemStore, or the cast throws
            // InvalidCastException.
            handler.daqs = context.cxwl();
            handler.daqx((IItemStore)paragraph);
        }

        listTracker.dowg(paragraph);
    }

    void ProcessHandlers()
    {
        if (listTracker.dowj() == ListState.Open)
            listTracker.dowh();
        // The order matters. Handlers with no successor are closed first, so MatchHandlers only
        // pairs handlers that still have one, and anything still Open after matching is closed
        // last.
        CloseUnmatchedHandlers();
        MatchHandlers();
        CloseOpenHandlers();
    }

    void CloseUnmatchedHandlers()
    {
        bool changed;
        // Closing one handler can change which candidates FindNextHandler accepts, because it
        // filters on darb(). Passes therefore repeat until a full pass closes nothing.
        do
        {
            changed = false;
            foreach (ExportHandler handler in handlers)
            {
                if (handler.dard() == ListState.Open && FindNextHandler(handler) == null)
                {
                    handler.daqy();
                    changed = true;
                }
            }
        } while (changed);
    }

    void MatchHandlers()
    {
        foreach (ExportHandler handler in handlers)
        {
            if (handler.dard() == ListState.Open)
            {
                ExportHandler next = FindNextHandler(handler);
                // A true result from daqx(next) makes the loop fetch the successor again and offer
                // it to the same handler.
                while (handler.daqx(next))
                    next = FindNextHandler(handler);

                if (next == null)
                    handler.daqy();
            }
        }
    }

    void CloseOpenHandlers()
    {
        foreach (ExportHandler handler in handlers)
        {
            if (handler.dard() == ListState.Open)
                TryClose(handler);
        }
    }

    /// <summary>
    /// Recursive. The successor chain is closed starting from its far end, and a false from any
    /// successor makes every caller up the chain return false. Handlers whose darb() is false
    /// return true at once.
    /// </summary>
    bool TryClose(ExportHandler handler)
    {
        if (!handler.darb())
            return true;

        ExportHandler next = FindNextHandler(handler);
        if (next != null && !TryClose(next))
            return false;

        if (handler.dard() == ListState.Open)
            return CloseHandler(handler);
        else
        {
            handler.daqy();
            handler.daqx(true);
            return true;
        }
    }

    bool CloseHandler(ExportHandler handler)
    {
        // The scan includes the handler itself. The first handler with darc() for which
        // daqy(other) is true while bpls() is false makes the method abort all active handlers and
        // return false.
        foreach (ExportHandler other in handlers)
        {
            if (other.darc() && handler.daqy(other) && !handler.bpls())
            {
                handler.daqy();
                AbortActiveHandlers();
                return false;
            }
        }

        handler.daqy();
        return true;
    }

    void AbortActiveHandlers()
    {
        foreach (ExportHandler handler in handlers)
        {
            if (handler.darc())
            {
                handler.daqx(false);
                WarnFormattingLost(handler);
            }
        }
    }

    ExportHandler FindNextHandler(ExportHandler handler)
    {
        // Returns the smallest handler, by CompareTo, that is strictly greater than the given one
        // and reports darb(), or null if there is none. For example, with A < B < C all accepted,
        // A yields B and C yields null.
        ExportHandler next = null;
        foreach (ExportHandler candidate in handlers)
        {
            if (candidate.darb() && candidate.CompareTo(handler) > 0)
            {
                if (next == null || candidate.CompareTo(next) < 0)
                    next = candidate;
            }
        }

        return next;
    }

    void WarnFormattingLost(ExportHandler handler)
    {
        // Without a callback, the loss is not reported anywhere.
        if (warningCallback != null)
        {
            string message = string.Format(StringTable.cgza(1247792643), handler.daqz());
            warningCallback.Warning(new WarningInfo(WarningType.MajorFormattingLoss, WarningSource.Markdown, message));
        }
    }

    internal bool IsInList()
    {
        // True exactly when the tracker is Finished, which is the same state that makes Export
        // flush the handlers.
        return listTracker.dowj() == ListState.Finished;
    }

    internal bool HasOpenList()
    {
        return listTracker.dowk();
    }

    readonly ExportContext3 context;
    readonly IWarningCallback warningCallback;
    readonly List<ExportHandler> handlers;
    readonly ListTracker listTracker;
}
