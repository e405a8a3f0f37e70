/// <summary>
/// Sets its context to a view that starts at GetStart() and whose length is GetLength() minus 6.
/// </summary>
internal sealed class ListItemRewriter : ContextBase
{
    public ListItemRewriter()
    {
    }

    protected override void AppendEntry()
    {
        SetContext((ILineSpacing)ViewFactory.Create(GetStart(), GetLength() - 6));
    }
}
