using System;

/// <summary>
/// Represents a table of contents item that extracts its text from the document.
/// </summary>
internal sealed class ReaderTocItem : GalnoRas.Parser.Data.TocItem
{
	/// <summary>
	/// The document.
	/// </summary>
	private readonly WordsDocumentReader document;

	/// <summary>
	/// Initializes a new instance of the ReaderTocItem class.
	/// </summary>
	/// <param name="document">The document.</param>
	/// <param name="depth">The depth.</param>
	/// <param name="text">The text.</param>
	/// <param name="pageIndex">The number of the page.</param>
	public ReaderTocItem(WordsDocumentReader document, int depth, string text, int? pageIndex) : base(depth, text, pageIndex)
	{
        // The document is required because ExtractText always reads through it.
        if (document == null)
            throw new ArgumentNullException(ResourceStrings.GetString(844073557));
        this.document = document;
	}

	/// <summary>
	/// Extracts text of the item.
	/// </summary>
	/// <returns>Text.</returns>
	public override System.IO.TextReader ExtractText()
    {
        // Text is read lazily from the owning document each time, so the item depends on that
        // document staying open.
        return document.OpenTocItem(this);
	}
}
