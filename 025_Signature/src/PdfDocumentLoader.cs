/*
 * Opens a PDF from the operation's handler stream, records its page count in the singleton's
 * shared field, and validates the stream length against that count.
 */
using System.IO;

/// <summary>
/// Loads pdf documents
/// </summary>
internal sealed class PdfDocumentLoader : SingletonBase<PdfDocumentLoader>, ISaveHandler
{
    private int _pageCount;

    public PdfDocumentLoader()
    {
    }

    public int PageCount()
    {
        return _pageCount;
    }

    public void PageCount(int value)
    {
        _pageCount = value;
    }

    public object LoadFromContext(SignatureOperation operation)
    {
        Stream stream = operation.GetHandler().GetStream();
        return LoadFromStream(stream, operation);
    }

    public object LoadFromStream(Stream stream, SignatureOperation operation)
    {
        return LoadPdf(stream, operation, false);
    }

    public object LoadPdf(Stream stream, SignatureOperation operation, object options)
    {
        // Rewinding lets a stream that was already read be opened from its start. A null or empty
        // password opens the document without one.
        StreamUtils.ResetPosition(stream);
        string password = operation.GetLoadOptions().Password;
        var document = string.IsNullOrEmpty(password) ? new DraneZo.Document(stream) : new DraneZo.Document(stream, password);
        PageCount(document.Pages.Count);
        operation.ValidateStreamLength(stream, PageCount());
        return document;
    }
}
