/// <summary>
/// Base class for change notifications: each Notify method forwards to its matching protected
/// virtual hook, but only when the context is not null, so a null context drops the call. Variants
/// carry text, a CommentNode or a BreakKind along with the context. Every hook is empty here, so
/// notifying a plain Rule does nothing, and a subclass overrides only the hooks it needs while the
/// rest stay no-ops.
/// </summary>
internal class Rule
{
    internal void NotifyChanged(ParserContext3 context)
    {
        if (context != null)
        {
            this.OnItemChanged(context);
        }
    }

    internal void NotifyChangedWithText(ParserContext3 context, string text)
    {
        if (context != null)
        {
            this.OnItemChangedWithText(context, text);
        }
    }

    internal void NotifyChangedWithArgs(ParserContext3 context, CommentNode value)
    {
        if (context != null)
        {
            this.OnItemChangedWithArgs(context, value);
        }
    }

    internal void NotifyChangedWithInfo(ParserContext3 context, BreakKind value)
    {
        if (context != null)
        {
            this.OnItemChangedWithInfo(context, value);
        }
    }

    internal void NotifyRemoved(ParserContext3 context)
    {
        if (context != null)
        {
            this.OnItemRemoved(context);
        }
    }

    protected virtual void OnItemChanged(ParserContext3 context)
    {
    }

    protected virtual void OnItemChangedWithText(ParserContext3 context, string text)
    {
    }

    protected virtual void OnItemChangedWithArgs(ParserContext3 context, CommentNode value)
    {
    }

    protected virtual void OnItemChangedWithInfo(ParserContext3 context, BreakKind value)
    {
    }

    protected virtual void OnItemRemoved(ParserContext3 context)
    {
    }
}
