/// <summary>
/// Factory for loaders by kind and name, readers, metadata and output contexts.
/// </summary>
internal interface IFactory
{
    IDocumentLoader CreateItem(
        ushort kind,
        string name);
    IDocumentHolder CreateReader();
    IDocumentMetadata GetMetadata();
    IOutputSink CreateContext();
}
