/*
 * Reads text line by line across a run of pages. The range starts at the first TOC item's page and
 * ends at the last item's page, or at the document's final page when no last item is given. Each
 * page's text is pulled with a TextAbsorber into a StringReader. TryAdvance drains buffered lines
 * before loading the next page. On the pages holding either item, extraction is limited to the
 * vertical band between the two item positions.
 */
using System;

using DraneZo;
using DraneZo.Text;
using dranezo = DraneZo;
using System.IO;

sealed class TocPageTextReader : LineTextReader
{
	/// <summary>
	/// Yields the zero-based page indexes, one per page loaded.
	/// </summary>
	readonly IntRangeEnumerator pageEnumerator;

	readonly ParsedTocItem firstToc;

	readonly ParsedTocItem lastToc;

	readonly Document document;

	/// <summary>
	/// Holds the text of the page currently being read; it is replaced every time a new page is
	/// loaded.
	/// </summary>
	TextReader reader;

	public TocPageTextReader(Document documentA, ParsedTocItem firstToc, ParsedTocItem lastToc)
	{
		if (documentA == null)
		{
			throw new ArgumentNullException("document");
		}

		if (firstToc == null)
		{
			throw new ArgumentNullException("firstToc");
		}

		if (!firstToc.PageIndex.HasValue)
		{
			throw new ArgumentNullException("firstToc.PageIndex");
		}

		if (lastToc != null)
		{
			if (!lastToc.PageIndex.HasValue)
			{
				throw new ArgumentNullException("lastToc.PageIndex");
			}
		}

		if (lastToc != null)
		{
			// Equal page indexes are allowed; only a reversed range is rejected.
			if (firstToc.PageIndex.Value > lastToc.PageIndex.Value)
			{
				throw new ArgumentException("The first toc index can't be greather than the last toc index");
			}
		}

		this.document = documentA;
		this.firstToc = firstToc;
		this.lastToc = lastToc;
		// Page indexes are zero-based here, while DraneZo Pages is 1-based, hence the +1 when
		// pages are read.
		this.pageEnumerator = new IntRangeEnumerator(firstToc.PageIndex.Value, lastToc != null ? lastToc.PageIndex.Value : documentA.Pages.Count - 1);
	}

	protected override bool TryAdvance()
	{
		if (this.ReadNextLine())
		{
			return true;
		}

		if (!this.pageEnumerator.MoveNext())
		{
			return false;
		}

		dranezo.Rectangle tocRect = document.Pages[this.pageEnumerator.Current.Value + 1].Rect;
		var tocXabsorber = new TextAbsorber();

		int tocXpage = this.pageEnumerator.Current.Value;
		if (firstToc.PageIndex == tocXpage || (lastToc != null && lastToc.PageIndex == tocXpage))
		{
			// Extract the part of the page between the toc items
			tocXabsorber.TextSearchOptions.LimitToPageBounds = true;
			// The top edge is the first item's Y on its own page and the full page height on later
			// pages. The bottom edge is the last item's Y on its page and 0 elsewhere. With a page
			// 842 high, first at 700 and last at 300 on the same page, the band runs from 700 down
			// to 300.
			double atop = firstToc.PageIndex < tocXpage ? tocRect.Height : firstToc.GetPosition().Y;
			double abot = lastToc != null && lastToc.PageIndex <= tocXpage ? lastToc.GetPosition().Y : 0;
			tocXabsorber.TextSearchOptions.Rectangle = new dranezo.Rectangle(0, atop, tocRect.Width, abot, true);
		}

		document.Pages[tocXpage + 1].Accept(tocXabsorber);

		this.reader = new StringReader(tocXabsorber.Text);
		return this.ReadNextLine();
	}

	bool ReadNextLine()
	{
		string line = null;
		if (this.reader != null)
		{
			line = this.reader.ReadLine();
		}

		if (line == null)
		{
			return false;
		}

		// TrimEnd with an empty array strips trailing whitespace.
		this.SetText(line.TrimEnd(new char[0]));
		return true;
	}
}
