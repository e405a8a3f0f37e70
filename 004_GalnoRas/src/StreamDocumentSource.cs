/// <summary>
/// Stream-based document source: Initialize stores the result of LoadDocument, GetDocumentInfo
/// wraps the file type and document in a JsonDocumentInfo, and the format version is fixed at 1.
/// </summary>
internal sealed class StreamDocumentSource : ArchiveDocumentBase<System.IO.Stream> {
    public override void Initialize() {
        document = LoadDocument();
    }

    public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo() {
        return new GalnoRas.Conversion.Contracts.JsonDocumentInfo(GetFileType(), GetDocument());
    }

    public override int GetFormatVersion() {
        return 1;
    }
}
