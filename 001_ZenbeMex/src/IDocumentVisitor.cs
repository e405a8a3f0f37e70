/// <summary>
/// A visitor callback that receives a bookmark target through a single method.
/// </summary>
internal interface IDocumentVisitor {
    void Visit(IBookmarkTarget target);
}
