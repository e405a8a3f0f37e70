/// <summary>
/// Transforms a byte array given a document, minimum and maximum SizeBounds, and a BlockKind3.
/// </summary>
internal interface IDocumentTransform
{
    byte[] Transform(byte[] data, ZenbeMex.Document document, SizeBounds minimum, SizeBounds maximum, BlockKind3 kind);
}
