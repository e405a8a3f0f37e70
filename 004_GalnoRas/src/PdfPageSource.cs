using DraneZo;

/// <summary>
/// Represents a PDF document as a source of pages.
/// </summary>
internal sealed class PdfPageSource : LoadResult
{
    private readonly Document document;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfPageSource"/> class.
    /// </summary>
    /// <param name="document">
    /// The PDF document object.
    /// </param>
    internal PdfPageSource(Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// GetContent and NativeDocument both return this same document. A null document gives 0 items
    /// and null from GetItem. DraneZo page indexes start at 1.
    /// </summary>
    private Document GetDocument()
    {
        return document;
    }

    #region LoadResult implementation

    /// <inheritdoc />
    public object GetContent => GetDocument();

    /// <inheritdoc />
    public object NativeDocument => GetDocument();

    /// <inheritdoc />
    public int GetItemCount => GetDocument()?.Pages.Count ?? 0;

    /// <inheritdoc />
    public object GetItem(int pageNumber) => GetDocument()?.Pages[pageNumber];
    #endregion
}
