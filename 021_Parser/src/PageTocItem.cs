/*
 * Ties a table-of-contents entry to a PackageDocument so its text can be read through an
 * HtmlDirectoryLoader over the document's first entry, starting at the entry's page index.
 */
using System;
using System.IO;
using GalnoRas.Parser.Data;

internal sealed class PageTocItem : TocItem
{
	public PageTocItem(PackageDocument document, int depth, string text, int? pageIndex) : base(depth, text, pageIndex)
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844075327));
		}
		this.document = document;
	}
	public override TextReader ExtractText()
	{
		// Extraction needs a page index, and an item built without one throws here.
		if (!base.PageIndex.HasValue)
		{
			throw new InvalidOperationException();
		}
		return new HtmlDirectoryLoader(this.document, this.document.Entries()[0], base.PageIndex, null);
	}
	private readonly PackageDocument document;
}
