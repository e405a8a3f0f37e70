/// <summary>
/// Resolves scopes from the base member fbiu: the current scope is its top entry, or the root fbiw
/// when fbiu is empty. The bookmark argument is ignored there, and ShouldResolve defers to fbjb.
/// </summary>
internal sealed class ScopeStackResolver : ScopeResolverBase
{
    public ScopeStackResolver(DocumentSource2 document, VisitableNode2 root) : base(document, root)
    {
    }


    protected override VisitableNode2 PeekScope(BookmarkInfo bookmark)
    {
        return fbiu.Count > 0
            ? fbiu.Peek()
            : fbiw;
    }


    public override VisitableNode2 GetRootScope()
    {
        return fbiw;
    }


    protected override bool ShouldResolve(BookmarkInfo bookmark)
    {
        return fbjb(bookmark);
    }
}
