/// <summary>
/// Represents an image block with a property bag, a replaceable node source, emptiness and child
/// checks, node and element creation, node import with flags, and normalization.
/// </summary>
internal interface IImageBlock
{
    IPropertyBag GetProperties();
    NodeSource GetSource();
    void SetSource(NodeSource source);
    bool IsEmpty();
    bool HasChildren();
    IDocumentNodeFactory CreateNode(IDocumentSource2 source);
    IDocumentNodeFactory CreateElement(string name);
    BaseNode ImportNode(IDocumentSource2 source, BaseNode node, ushort flags);
    void Normalize();
}
