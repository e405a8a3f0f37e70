/// <summary>
/// State node extension that adds a style writer, a depth and a child count.
/// </summary>
internal interface IShapeNode : IStateNode
{
    IDocumentWriter GetStyle();
    int GetDepth();
    int GetChildCount();
}
