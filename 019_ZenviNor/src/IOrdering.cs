/// <summary>
/// Compares itself against an IDocumentNode2 and returns a short rather than an int.
/// </summary>
interface IOrdering
{
    short Compare(IDocumentNode2 node);
}
