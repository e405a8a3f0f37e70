/*
 * Computes paper, content and visible bounding boxes for a DWF page. Paper bounds come from the
 * page's paper size. Content bounds come from the XPS content size or the EModel page data when
 * those apply. Otherwise they come from a scan that splits the drawables into segments at each
 * viewport, grows each segment's extents from its visible drawables, clips them to that viewport's
 * box and unions the results.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Dwf.DwfXps;
using ZenviNor.FileFormats.Dwf.EModelInterface;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.Primitives;

internal sealed class DwfPageBounds
{
	private readonly Point3D paperMin;

	private readonly Point3D contentMin;

	private readonly Point3D visibleMin;

	private readonly Point3D contentMax;

	private readonly Point3D paperMax;

	private readonly Point3D visibleMax;

	internal DwfPageBounds(DwfPage page, bool computeExtents, DwfWhipDrawable[] drawables = null)
	{
		paperMin = null;
		paperMax = null;
		// Paper bounds are set only when the caller passed no drawables, so an object built from
		// an explicit drawable list never reports a paper size.
		if (drawables == null && page != null && page.fuol() != null && !double.IsNaN(page.PaperHeight) && !double.IsNaN(page.PaperWidth))
		{
			paperMin = new Point3D(0.0, 0.0);
			paperMax = new Point3D(page.PaperWidth, page.PaperHeight);
		}
		// Returns with the content and visible bounds left null when extents were not requested
		// and both paper corners are known; GetMinPoint and GetMaxPoint then return null.
		if (!(computeExtents || !(paperMin != null) || !(paperMax != null)))
		{
			return;
		}
		// An XPS e-plot page with a known content size gets content bounds from the origin to that
		// size and skips the scan, leaving the visible bounds null.
		if (page is DwfPageEPlotXps && !double.IsNaN(((DwfPageEPlotXps)page).GetContentWidth()) && !double.IsNaN(((DwfPageEPlotXps)page).GetContentHeight()))
		{
			contentMin = new Point3D(0.0, 0.0);
			contentMax = new Point3D(((DwfPageEPlotXps)page).GetContentWidth(), ((DwfPageEPlotXps)page).GetContentHeight());
			return;
		}
		// An EModel page with page data and camera clipping enabled takes its content bounds from
		// that page data, again without scanning.
		if (page is DwfPageEModel && ((DwfPageEModel)page).GetPageData() != null && ((DwfPageEModel)page).ShouldApplyCameraClip())
		{
			contentMin = ((DwfPageEModel)page).GetPageData().dlyh();
			contentMax = ((DwfPageEModel)page).GetPageData().dlyi();
			return;
		}
		contentMin = null;
		contentMax = null;
		var list = new List<ViewPortBounds>();
		var current = new ViewPortBounds();
		if (drawables == null)
		{
			drawables = page.Entities;
		}
		var array = drawables;
		foreach (var dwfWhipDrawable in array)
		{
			// A viewport closes the current segment and opens a new one whose visible box copies
			// the viewport's own corners; drawables before the first viewport form a segment with
			// no visible box.
			if (dwfWhipDrawable is DwfWhipViewPort)
			{
				list.Add(current);
				current = new ViewPortBounds();
				var minPoint = dwfWhipDrawable.MinPoint;
				var maxPoint = dwfWhipDrawable.MaxPoint;
				if (minPoint != null)
				{
					current.SetVisibleMin(new Point3D(minPoint.X, minPoint.Y, minPoint.Z, 1.0));
				}
				if (maxPoint != null)
				{
					current.SetVisibleMax(new Point3D(maxPoint.X, maxPoint.Y, maxPoint.Z, 1.0));
				}
			}
			else
			{
				// Hidden drawables add no extents, but a hidden viewport still starts a segment,
				// because the viewport branch never checks visibility.
				if (!dwfWhipDrawable.IsVisible)
				{
					continue;
				}
				var minPoint2 = dwfWhipDrawable.MinPoint;
				var maxPoint2 = dwfWhipDrawable.MaxPoint;
				if (minPoint2 != null)
				{
					if (current.GetViewMin() == null)
					{
						// The extreme float sentinel lets the first drawable's corner win every
						// Math.Min; float.MinValue plays the same role for the maximum.
						current.SetViewMin(new Point3D(float.MaxValue, float.MaxValue, float.MaxValue, 1.0));
					}
					current.GetViewMin().X = Math.Min(current.GetViewMin().X, minPoint2.X);
					current.GetViewMin().Y = Math.Min(current.GetViewMin().Y, minPoint2.Y);
					current.GetViewMin().Z = Math.Min(current.GetViewMin().Z, minPoint2.Z);
				}
				if (maxPoint2 != null)
				{
					if (current.GetViewMax() == null)
					{
						current.SetViewMax(new Point3D(float.MinValue, float.MinValue, float.MinValue, 1.0));
					}
					current.GetViewMax().X = Math.Max(current.GetViewMax().X, maxPoint2.X);
					current.GetViewMax().Y = Math.Max(current.GetViewMax().Y, maxPoint2.Y);
					current.GetViewMax().Z = Math.Max(current.GetViewMax().Z, maxPoint2.Z);
				}
			}
		}
		// The last segment has no following viewport to close it, so it is added here.
		list.Add(current);
		visibleMin = null;
		visibleMax = null;
		foreach (var item in list)
		{
			if (item.GetVisibleMin() != null)
			{
				if (visibleMin == null)
				{
					visibleMin = new Point3D(item.GetVisibleMin().X, item.GetVisibleMin().Y, item.GetVisibleMin().Z, 1.0);
				}
				else
				{
					visibleMin.X = Math.Min(visibleMin.X, item.GetVisibleMin().X);
					visibleMin.Y = Math.Min(visibleMin.Y, item.GetVisibleMin().Y);
					visibleMin.Z = Math.Min(visibleMin.Z, item.GetVisibleMin().Z);
				}
			}
			if (item.GetVisibleMax() != null)
			{
				if (visibleMax == null)
				{
					visibleMax = new Point3D(item.GetVisibleMax().X, item.GetVisibleMax().Y, item.GetVisibleMax().Z, 1.0);
				}
				else
				{
					visibleMax.X = Math.Max(visibleMax.X, item.GetVisibleMax().X);
					visibleMax.Y = Math.Max(visibleMax.Y, item.GetVisibleMax().Y);
					visibleMax.Z = Math.Max(visibleMax.Z, item.GetVisibleMax().Z);
				}
			}
			// A segment's box uses its drawable extents and falls back, corner by corner, to the
			// viewport box; a corner that is still missing copies the other, so a lone point gives
			// a zero-size box.
			var point = item.GetViewMin();
			var point2 = item.GetViewMax();
			var flag = true;
			if (point == null)
			{
				point = item.GetVisibleMin();
			}
			if (point2 == null)
			{
				point2 = item.GetVisibleMax();
			}
			if (point == null || point2 == null)
			{
				if (point == null)
				{
					point = point2;
				}
				if (point2 == null)
				{
					point2 = point;
				}
			}
			if (point == null && point2 == null)
			{
				flag = false;
			}
			if (flag)
			{
				// A segment whose box lies wholly outside its viewport on any axis is dropped; the
				// rest are clipped to the viewport and unioned into the content box. For example,
				// extents (-5,2,0)-(4,20,0) in a viewport (0,0,0)-(10,10,0) are clipped to
				// (0,2,0)-(4,10,0).
				if (item.GetVisibleMin() != null && (point2.X < item.GetVisibleMin().X || point2.Y < item.GetVisibleMin().Y || point2.Z < item.GetVisibleMin().Z))
				{
					flag = false;
				}
				if (item.GetVisibleMax() != null && (point.X > item.GetVisibleMax().X || point.Y > item.GetVisibleMax().Y || point.Z > item.GetVisibleMax().Z))
				{
					flag = false;
				}
				if (flag)
				{
					if (item.GetVisibleMin() != null)
					{
						point.X = Math.Max(point.X, item.GetVisibleMin().X);
						point.Y = Math.Max(point.Y, item.GetVisibleMin().Y);
						point.Z = Math.Max(point.Z, item.GetVisibleMin().Z);
					}
					if (item.GetVisibleMax() != null)
					{
						point2.X = Math.Min(point2.X, item.GetVisibleMax().X);
						point2.Y = Math.Min(point2.Y, item.GetVisibleMax().Y);
						point2.Z = Math.Min(point2.Z, item.GetVisibleMax().Z);
					}
					if (contentMin == null)
					{
						contentMin = new Point3D(point.X, point.Y, point.Z, 1.0);
					}
					else
					{
						contentMin.X = Math.Min(point.X, contentMin.X);
						contentMin.Y = Math.Min(point.Y, contentMin.Y);
						contentMin.Z = Math.Min(point.Z, contentMin.Z);
					}
					if (contentMax == null)
					{
						contentMax = new Point3D(point2.X, point2.Y, point2.Z);
					}
					else
					{
						contentMax.X = Math.Max(point2.X, contentMax.X);
						contentMax.Y = Math.Max(point2.Y, contentMax.Y);
						contentMax.Z = Math.Max(point2.Z, contentMax.Z);
					}
				}
			}
		}
		// With no usable segment the content box falls back to the viewport union, and failing
		// that to an inverted box with its minimum at float.MaxValue and its maximum at
		// float.MinValue.
		if (contentMin == null && visibleMin != null)
		{
			contentMin = visibleMin;
		}
		if (contentMax == null && visibleMax != null)
		{
			contentMax = visibleMax;
		}
		if (contentMin == null)
		{
			contentMin = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue, 1.0);
		}
		if (contentMax == null)
		{
			contentMax = new Point3D(float.MinValue, float.MinValue, float.MinValue, 1.0);
		}
		if (visibleMin == null)
		{
			visibleMin = contentMin;
		}
		if (visibleMax == null)
		{
			visibleMax = contentMax;
		}
	}

	internal Point3D GetPaperMin()
	{
		return paperMin;
	}

	internal Point3D GetPaperMax()
	{
		return paperMax;
	}

	/// <summary>
	/// Null only after the paper-only early return.
	/// </summary>
	internal Point3D GetMinPoint()
	{
		return contentMin;
	}

	internal Point3D GetMaxPoint()
	{
		return contentMax;
	}

	/// <summary>
	/// The view corners collect the extents of the visible drawables after a viewport, the visible
	/// corners hold that viewport's box, and any of the four may stay null.
	/// </summary>
	private sealed class ViewPortBounds
	{
		private Point3D viewMin;

		private Point3D viewMax;

		private Point3D visibleMin;

		private Point3D visibleMax;

		public Point3D GetViewMin()
		{
			return viewMin;
		}

		public void SetViewMin(Point3D value)
		{
			viewMin = value;
		}

		public Point3D GetViewMax()
		{
			return viewMax;
		}

		public void SetViewMax(Point3D value)
		{
			viewMax = value;
		}

		public Point3D GetVisibleMin()
		{
			return visibleMin;
		}

		public void SetVisibleMin(Point3D value)
		{
			visibleMin = value;
		}

		public Point3D GetVisibleMax()
		{
			return visibleMax;
		}

		public void SetVisibleMax(Point3D value)
		{
			visibleMax = value;
		}
	}
}
