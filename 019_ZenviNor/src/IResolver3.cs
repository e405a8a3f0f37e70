/// <summary>
/// Creates an IDocumentReader for a named entry in an IStreamStore.
/// </summary>
internal interface IResolver3
{
    IDocumentReader CreateCell(string name, IStreamStore store);
}
