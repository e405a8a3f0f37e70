/// <summary>
/// Creates image blocks from a numeric kind and a name, and hands out file, document and output
/// endpoints.
/// </summary>
internal interface IDocumentFactory
{
    IImageBlock CreateBlock(ushort kind, string name);
    IFileSource GetFileSource();
    IDocumentSource2 GetDocumentSource();
    IOutputSink GetOutputSink();
}
