/*
 * Lays content items onto a chain of pages and tracks the union of all page bounds against a fixed
 * available size. The first page is built from the page type, and each later page is derived from
 * the last page using the orientation and the scaled height. TryPlace and TryPlaceOnNewPage
 * rescale an item, test whether the overall bounds with that item still fit, and only then commit
 * it. MeasureFit, MeasureFitOnNewPage and ComputeMaxScale report scale factors, and Rescale
 * replays every item into a new flow at another scale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Lays out items on a sequence of pages of a fixed size.
/// </summary>
internal sealed class PageFlow
{
	public PageFlow(SizeF availableSize, float layoutScale, FlagSet26 orientation, FlagSet25 pageType, float height)
	{
		mAvailableSize = availableSize;
		mLayoutScale = layoutScale;
		mOrientation = orientation;
		mPageType = pageType;
		mHeight = height;
	}

	/// <summary>
	/// With no pages yet, the page type picks the kind of first page. After that, each new page is
	/// derived from the last one.
	/// </summary>
	private mvr CreatePage()
	{
		if (mPages.Count == 0)
		{
			switch (PageType())
			{
				case FlagSet25.Grid:
					return new fue(PointF.Empty);
				case FlagSet25.Flow:
					return new xmg(PointF.Empty);
				default:
					// Any page type other than Grid or Flow throws.
					throw new InvalidOperationException("Merged rows with text and image are not supported.");
			}
		}
		return mPages[mPages.Count - 1].asyx(Orientation() == FlagSet26.Horizontal, ScaledHeight());
	}

	/// <summary>
	/// The result is the union of every page's bounds, or RectangleF.Empty when there are no pages.
	/// </summary>
	public RectangleF GetBounds()
	{
		if (mPages.Count == 0)
			return RectangleF.Empty;

		RectangleF r = mPages[0].czgx();
		foreach (mvr page in mPages)
		{
			r = RectangleF.Union(r, page.czgx());
		}
		return r;
	}

	/// <summary>
	/// This needs at least one page, because LastPage indexes the list. If the item does not fit,
	/// the method returns false and nothing is added, although the item has already been rescaled.
	/// </summary>
	public bool TryPlace(jgg content)
	{
		content.cfqn(mLayoutScale);
		RectangleF rr = GetBounds();
		mvr page = LastPage();
		RectangleF ri = RectangleF.Union(page.asyx(content), rr);

		if (!Fits(ri))
			return false;

		page.asyy(content);
		mPlacedItems.Add(content);
		return true;
	}

	private bool Fits(RectangleF resultIncludingItem)
	{
		return SizeHelpers.FitsWithin(resultIncludingItem.Size, mAvailableSize);
	}

	/// <summary>
	/// The new page is added only when the item fits, so a failed attempt leaves the page list
	/// unchanged.
	/// </summary>
	public bool TryPlaceOnNewPage(jgg content)
	{
		content.cfqn(mLayoutScale);
		RectangleF rr = GetBounds();
		mvr page = CreatePage();
		RectangleF ri = RectangleF.Union(page.asyx(content), rr);

		if (!Fits(ri))
			return false;

		mPages.Add(page);
		page.asyy(content);
		mPlacedItems.Add(content);
		return true;
	}

	public void AddPage()
	{
		mPages.Add(CreatePage());
	}

	public float MeasureFit(jgg content)
	{
		return MeasureScale(LastPage(), content);
	}

	public float MeasureFitOnNewPage(jgg content)
	{
		return MeasureScale(CreatePage(), content);
	}

	/// <summary>
	/// For example, an available size of 100×200 and combined bounds of 50×400 give scales of 2 and
	/// 0.5. The smaller one, 0.5, is multiplied by the layout scale.
	/// </summary>
	private float MeasureScale(mvr page, jgg content)
	{
		RectangleF resultIncludingItem = RectangleF.Union(GetBounds(), page.asyx(content));

		float resultSizeScale1 = mAvailableSize.Width / resultIncludingItem.Width;
		float resultSizeScale2 = mAvailableSize.Height / resultIncludingItem.Height;

		return Scale() * Math.Min(resultSizeScale1, resultSizeScale2);
	}

	/// <summary>
	/// This needs at least one page, and every page after the first must hold at least one item.
	/// For each pair of pages, it measures the bounds if the next page's first item were on the
	/// previous page, and keeps the largest width-based scale.
	/// </summary>
	public float ComputeMaxScale()
	{
		float scale = 0.0f;
		RectangleF computedBounds = mPages[0].czgx();
		for (int i = 0; i <= mPages.Count - 2; ++i)
		{
			mvr page1 = mPages[i];

			jgg item1 = mPages[i + 1].czgw()[0];
			RectangleF bounds = RectangleF.Union(computedBounds, page1.asyx(item1));

			float scale1 = mAvailableSize.Width / bounds.Width;
			scale = Math.Max(scale, scale1);
			computedBounds = RectangleF.Union(computedBounds, mPages[i + 1].czgx());
		}
		return Scale() * scale;
	}

	/// <summary>
	/// Each source page first gets a fresh page in the result, then has its items placed onto that
	/// page again at the new scale.
	/// </summary>
	public PageFlow Rescale(float layoutScale)
	{
		PageFlow result = new PageFlow(mAvailableSize, layoutScale, Orientation(), PageType(), mHeight);

		foreach (mvr page in mPages)
		{
			result.AddPage();
			foreach (jgg content in page.czgw())
			{
				result.TryPlace(content);
			}
		}

		return result;
	}

	public mvr LastPage()
	{
		return mPages[mPages.Count - 1];
	}

	public float Scale()
	{
		return mLayoutScale;
	}

	public IList<mvr> Pages()
	{
		return mPages;
	}

	public IList<jgg> PlacedItems()
	{
		return mPlacedItems;
	}

	public SizeF PageSize()
	{
		return mAvailableSize;
	}

	public FlagSet26 Orientation()
	{
		return mOrientation;
	}

	public FlagSet25 PageType()
	{
		return mPageType;
	}

	/// <summary>
	/// Converts the height to layout points.
	/// </summary>
	private float ScaledHeight()
	{
		// For example, a height of 10 at a layout scale of 1.5 gives 15.
		return mHeight * mLayoutScale;
	}

	/// <summary>
	/// Holds the pages laid out so far.
	/// </summary>
	private readonly List<mvr> mPages = new List<mvr>();

	/// <summary>
	/// Holds the items placed on the pages.
	/// </summary>
	private readonly List<jgg> mPlacedItems = new List<jgg>();

	private readonly SizeF mAvailableSize;
	private readonly float mLayoutScale;
	private readonly FlagSet26 mOrientation;
	private readonly FlagSet25 mPageType;
	private readonly float mHeight;
}
