/// <summary>
/// OpenDocumentImage marked for FormatKind.Odg; it adds no behavior, and its public constructor
/// passes loader, index and image to the base.
/// </summary>
[Configuration(FormatKind.Odg)]
internal sealed class OpenDocumentDrawing : OpenDocumentImage
{
    [DefaultConstructor]
    private OpenDocumentDrawing()
    {
    }

    public OpenDocumentDrawing(OdDocumentLoader loader, int index, SelneNo.FileFormats.OpenDocument.OdgImage image) : base(loader, index, image)
    {
    }
}
