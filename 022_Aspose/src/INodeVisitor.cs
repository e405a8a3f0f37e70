/// <summary>
/// Visitor with one Visit method for AffineMatrix2 nodes.
/// </summary>
internal interface INodeVisitor {
    void Visit(AffineMatrix2 node);
}
