/// <summary>
/// Two reader actions: the builder marks the reader closed, and the updater duplicates the top item
/// by popping it and then pushing it back followed by its copy; both ignore a null reader.
/// </summary>
internal sealed class McXMultiLeaderAnnotationContextBuilder : NamedReference
{
    internal override void Accept(DocumentReader3 context)
    {
        if (context == null)
            return;
        context.SetClosed(true);
    }
}

internal sealed class McXMultiLeaderAnnotationContextUpdater : NamedReference
{
    internal override void Accept(DocumentReader3 context)
    {
        if (context == null)
            return;
        if (context.GetItemCount() < 1)
            return;

        TypedValue a = context.PopItem();
        TypedValue b = a.Copy();

        context.PushItem(a);
        context.PushItem(b);
    }
}
