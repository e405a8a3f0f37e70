/*
 * A table-of-contents entry bound to a database source. Reading its text requires a page index and
 * opens a DatabaseRowReader over the source's open connection for the entry's text.
 */
using GalnoRas.Parser.Data;
using System;
using System.IO;

internal sealed class PageTocItem3 : TocItem
{
	public PageTocItem3(DbTocSource source, int level, string text, int? pageIndex) : base(level, text, pageIndex)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844097983));
		}
		this.source = source;
	}

	public override TextReader ExtractText()
	{
		if (!PageIndex.HasValue)
		{
			throw new InvalidOperationException();
		}
		return new DatabaseRowReader(source.GetOpenConnection(), new string[] { Text }, !source.HasProviderFactory());
	}

	private readonly DbTocSource source;
}
