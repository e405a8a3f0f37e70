/*
 * Reads the text of a page range of a PDF one line at a time for LineTextReader. The constructor
 * checks the start and end markers and sets the range from the start page to the end page, or to
 * the last page when there is no end marker. LoadNext drains the current page's reader first, then
 * moves to the next page, absorbs its text and returns that page's first line. The start and end
 * pages are clipped to the area between the markers.
 */
using DraneZo;
using DraneZo.Text;
using System;
using System.IO;

internal sealed class PdfPageTextReader : LineTextReader
{
	private readonly IntRangeEnumerator _pages;

	private readonly TocEntry _start;

	private readonly TocEntry _end;

	private readonly Document _document;

	private TextReader _reader;

	/// <summary>
	/// The start marker needs a page index; the end marker is optional, but if given it needs a
	/// page index no lower than the start's.
	/// </summary>
	public PdfPageTextReader(Document pdf, TocEntry startText, TocEntry endText)
	{
		bool flag = pdf == null;
		if (flag)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844078641));
		}
		bool flag2 = startText == null;
		if (flag2)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844078650));
		}
		bool flag3 = !startText.PageIndex.HasValue;
		if (flag3)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844078639));
		}
		bool flag4 = endText != null;
		if (flag4)
		{
			bool flag5 = !endText.PageIndex.HasValue;
			if (flag5)
			{
				throw new ArgumentNullException(ResourceStrings.GetString(844078790));
			}
		}
		bool flag6 = endText != null;
		if (flag6)
		{
			bool flag7 = startText.PageIndex.Value > endText.PageIndex.Value;
			if (flag7)
			{
				throw new ArgumentException(ResourceStrings.GetString(844078846));
			}
		}
		this._document = pdf;
		this._start = startText;
		this._end = endText;
		this._pages = new IntRangeEnumerator(startText.PageIndex.Value, (endText == null) ? (pdf.Pages.Count - 1) : endText.PageIndex.Value);
	}

	protected override bool LoadNext()
	{
		bool flag = this.LoadTextLine();
		bool result;
		if (flag)
		{
			result = true;
		}
		else
		{
			bool flag2 = !this._pages.MoveNext();
			if (flag2)
			{
				result = false;
			}
			else
			{
				TextAbsorber textAbsorber = new TextAbsorber();
				int? num = this._pages.Current;
				int num2 = num.Value;
				// DraneZo page collections are one-based, so one is added to the zero-based
				// index.
				Rectangle mediaBox = this._document.Pages[num2 + 1].Rect;
				// Only the start and end pages are clipped; pages in between are read whole.
				bool flag3 = this._start.PageIndex.Value == num2 || (this._end != null && this._end.PageIndex.Value == num2);
				if (flag3)
				{
					textAbsorber.TextSearchOptions.LimitToPageBounds = true;
					// The top is the start marker's Y on the start page and the full page height
					// on later pages. The bottom is the end marker's Y on the end page and 0
					// otherwise. A one-page range with start Y 700 and end Y 300 therefore reads
					// the band between 700 and 300.
					double topLeftY = (this._start.PageIndex.Value < num2) ? mediaBox.Height : this._start.GetTopLeft().Y;
					double bottomRightY;
					if (this._end != null && this._end.PageIndex.Value <= num2)
					{
						bottomRightY = this._end.GetTopLeft().Y;
					}
					else
					{
						bottomRightY = 0.0;
					}
					textAbsorber.TextSearchOptions.Rectangle = new Rectangle(0.0, topLeftY, mediaBox.Width, bottomRightY, true);
				}
				this._document.Pages[num2 + 1].Accept(textAbsorber);
				this._reader = new StringReader(textAbsorber.Text);
				result = this.LoadTextLine();
			}
		}
		return result;
	}

	private bool LoadTextLine()
	{
		string text = null;
		bool flag = this._reader != null;
		if (flag)
		{
			text = this._reader.ReadLine();
		}
		bool flag2 = text == null;
		bool result;
		if (flag2)
		{
			result = false;
		}
		else
		{
			// TrimEnd with an empty array removes trailing whitespace only.
			base.Initialize(text.TrimEnd(new char[0]));
			result = true;
		}
		return result;
	}
}
