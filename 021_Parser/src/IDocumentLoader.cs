/// <summary>
/// Contract that loads a FileSource from a path string.
/// </summary>
internal interface IDocumentLoader
{
    FileSource Load(string path);
}
