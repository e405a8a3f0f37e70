/// <summary>
/// Resolves count through the CommentStore returned by last.exuo() and hands the result to
/// last.afeu().cpqb.
/// </summary>
internal sealed class ItemAppender : FieldHandlerBase3
{
    public ItemAppender()
    {
    }

    protected override void AppendItem(FieldContext last, int count)
    {
        CommentStore savedMarker = last.exuo();
        last.afeu().cpqb(savedMarker.ResolveIndex(count));
    }
}
