/*
 * An OpenDocument image type adding no behaviour; the public constructor passes loader, page
 * number and image straight to its base.
 */
using SelneNo.FileFormats.OpenDocument;

[ConfigurationAttribute((FormatKind)1)]
internal sealed class OpenDocumentImageNode : OpenDocumentImage
{
    [DefaultConstructorAttribute]
    private protected OpenDocumentImageNode()
    {
    }

    public OpenDocumentImageNode(OdDocumentLoader drawingArea, int pageNumber, OtgImage image) : base(drawingArea, pageNumber, image)
    {
    }
}
