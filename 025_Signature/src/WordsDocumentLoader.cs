/*
 * Loads a ZenbeMex Document from the operation's seekable stream, passing the password from the
 * operation's load options only when it is non-empty. It records the document's page count and has
 * the operation validate the stream length against it.
 */
using ZenbeMex;
using System.IO;

internal sealed class WordsDocumentLoader : SingletonBase<WordsDocumentLoader>, ISaveHandler
{
    /// <summary>
    /// Every load overwrites this count, so it reflects only the most recent document loaded
    /// through this instance.
    /// </summary>
    private int pageCount;

    public int PageCount()
    {
        return this.pageCount;
    }

    public void PageCount(int value)
    {
        this.pageCount = value;
    }

    public object Load(SignatureOperation operation)
    {
        Stream stream = operation.GetHandler().GetSeekableStream();
        return this.LoadFromStream(stream, operation);
    }

    public object LoadFromStream(Stream stream, SignatureOperation operation)
    {
        return this.LoadFromStreamWithOptions(stream, operation, (object) false);
    }

    public object LoadFromStreamWithOptions(Stream stream, SignatureOperation operation, object options)
    {
        LoadOptions loadOptions = new LoadOptions();
        if (!string.IsNullOrEmpty(operation.GetLoadOptions().Password))
            loadOptions.Password = operation.GetLoadOptions().Password;
        Document document = new Document(stream, loadOptions);
        this.PageCount(document.PageCount);
        operation.ValidateStreamLength(stream, this.PageCount());
        return (object) document;
    }
}
