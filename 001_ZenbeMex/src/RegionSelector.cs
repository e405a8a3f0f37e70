/*
 * Collects colored rectangles from floating objects and answers lookups against them. Initialize
 * sorts the objects, skips those that are not opaque, are too small, or are mostly covered by
 * later ones, and visits the rest through Accept with currentObject set. Attach walks each shape's
 * path with this object as the visitor. The path callbacks share the point list and the two flags,
 * and add regions tagged with the current stroke color and object. Reset drops the regions, so
 * FindRegion returns null until Initialize runs again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed partial class RegionSelector : NodeVisitor2, IBatchWriter, IAccessChecker
{
	private List<Region2> regions;
	private ColorValue currentColor;
	private FloatingObject currentObject;
	private List<PointF> points;
	private bool collectPoints;
	private bool hasBreak;

	public RegionSelector()
	{
	}

	/// <summary>
	/// Any previous regions are replaced. With null objects the lists are empty rather than null,
	/// so FindRegion finds nothing.
	/// </summary>
	public void Initialize(IReadOnlyCollection<FloatingObject> objects)
	{
		regions = new List<Region2>();
		points = new List<PointF>();
		if (objects != null)
		{
			FloatingObject[] ordered = objects
				.OrderBy(DelegateCache.ObjectOrderKey ?? (DelegateCache.ObjectOrderKey = DelegateCache.Instance.GetObjectKey))
				.ToArray();
			for (int i = 0; i < ordered.Length; i++)
			{
				FloatingObject item = ordered[i];
				// Visibility is judged only against objects later in the sorted order.
				if (IsVisible(item, ordered, i))
				{
					currentObject = item;
					item.Accept(this);
				}
			}
		}
	}

	public Region2 FindRegion(RectangleF bounds, bool exact = true)
	{
		if (regions == null)
			return null;
		if (!exact)
			return FindNearest(bounds);
		return FindContaining(bounds);
	}

	public void Reset()
	{
		regions = null;
		points?.Clear();
	}

	public override void Attach(DrawingShape shape)
	{
		// A stroke that is not a ShadingEffect leaves the color null for the regions this shape
		// adds.
		currentColor = (shape.GetStroke() as ShadingEffect)?.GetColor();
		base.Attach(shape);
		shape.GetPath().Walk(this);
		currentObject = null;
	}

	public bool BeginPath(PathFigure figure)
	{
		// Each figure starts with no points and with collection turned back on.
		points.Clear();
		collectPoints = true;
		hasBreak = false;
		return true;
	}

	public bool CanEdit(PathFigure figure)
	{
		// A closed figure whose curves all had empty bounds still yields one region, taken from
		// the bounding box of all its points.
		if (collectPoints && figure.IsClosed() && points.Count > 0)
		{
			RectangleF bounds = GeometryHelper.GetBoundingBox(points.ToArray());
			AddRegion(bounds);
		}
		if (hasBreak)
		{
			// After a break, the whole figure becomes a region with ColorValue(0, currentColor)
			// instead of the plain stroke color.
			RectangleF bounds = BrushBounds.Calculate(figure);
			AddRegion(bounds, new ColorValue(0, currentColor));
		}
		return true;
	}

	public bool AddCurve(CurveEvent curve)
	{
		PointF[] curvePoints = curve.GetSegment().GetPoints();
		points.AddRange(curvePoints);
		RectangleF bounds = GeometryHelper.GetBoundingBox(curvePoints);
		AddRegion(bounds);
		// Collection stays on only while every curve's own bounds are empty. For example, four
		// zero-width or zero-height segments forming a box each add nothing here, but CanEdit
		// later adds their combined box.
		collectPoints &= bounds.IsEmpty;
		return true;
	}

	public bool MarkBreak(QuadPointShape shape)
	{
		collectPoints = false;
		hasBreak = true;
		return true;
	}

	private static bool HasOpaqueFill(DrawingShape shape)
	{
		ShadingEffect shading = shape.GetStroke() as ShadingEffect;
		return shading != null && !shading.IsTransparent();
	}

	private static bool IsVisible(FloatingObject item, IReadOnlyList<FloatingObject> items, int index)
	{
		RectangleF itemBounds = item.GetBounds();
		// An object is skipped when it lacks an opaque ShadingEffect stroke, or when both its
		// width and height are under 2.
		if (!HasOpaqueFill(item.GetShape()) || (itemBounds.Width < 2f && itemBounds.Height < 2f))
			return false;

		float area = GeometryHelper.GetArea(itemBounds);
		float coveredArea = 0f;
		for (int i = index + 1; i < items.Count; i++)
		{
			FloatingObject other = items[i];
			RectangleF otherBounds = other.GetBounds();
			// Separated bounds and others without an opaque stroke add nothing. Bounds that only
			// touch edges still reach Intersect.
			if (itemBounds.Right < otherBounds.Left
				|| otherBounds.Right < itemBounds.Left
				|| itemBounds.Bottom < otherBounds.Top
				|| otherBounds.Bottom < itemBounds.Top
				|| !HasOpaqueFill(other.GetShape()))
				continue;

			RectangleF overlap = RectangleF.Intersect(otherBounds, itemBounds);
			if (!overlap.IsEmpty)
				coveredArea += GeometryHelper.GetArea(overlap);
		}
		// The item is hidden when the later overlaps sum to 90% or more. A 10 by 10 item with 95
		// units covered gives 0.95 and is skipped.
		return coveredArea / area < 0.9f;
	}

	private void AddRegion(RectangleF bounds)
	{
		AddRegion(bounds, currentColor);
	}

	private void AddRegion(RectangleF bounds, ColorValue color)
	{
		// Empty bounds are rejected, and so are bounds under 2 in both directions, such as 1.5 by
		// 1.8. A 1.5 by 40 line is kept.
		if (bounds.IsEmpty || bounds.Width < 2f && bounds.Height < 2f)
			return;

		Region2 region = new Region2(bounds, color, currentObject);
		regions.Add(region);
	}

	private Region2 FindContaining(RectangleF bounds)
	{
		ContainingRectangleContext context = new ContainingRectangleContext();
		context.Bounds = bounds;
		List<Region2> matches = regions.FindAll(context.Contains);
		if (matches.Count == 0)
			return null;

		// When several regions contain the bounds, the last one in RegionAreaKey order wins.
		return matches
			.OrderBy(DelegateCache.RegionAreaKey ?? (DelegateCache.RegionAreaKey = DelegateCache.Instance.GetRegionKey))
			.Last();
	}

	private Region2 FindNearest(RectangleF bounds)
	{
		NearestRectangleContext context = new NearestRectangleContext();
		context.Bounds = bounds;

		// A containing region takes priority over any partial overlap.
		Region2 containing = FindContaining(context.Bounds);
		if (containing != null)
			return containing;

		List<Region2> candidates = regions.FindAll(context.Intersects);
		if (candidates.Count > 0)
		{
			Region2 first = candidates.Find(DelegateCache.FirstMatch ?? (DelegateCache.FirstMatch = DelegateCache.Instance.IsFirstMatch));
			Region2 second = candidates.Find(DelegateCache.SecondMatch ?? (DelegateCache.SecondMatch = DelegateCache.Instance.IsSecondMatch));
			// If both predicates find a candidate, the first predicate's match is returned without
			// any area check.
			if (first != null && second != null)
				return first;

			float area = GeometryHelper.GetArea(context.Bounds);
			float[] overlaps = candidates.Select<Region2, float>(context.GetOverlapArea).ToArray();

			int best = 0;
			// The <= comparison sends ties to the later candidate: overlaps of 5, 8 and 8 pick
			// index 2.
			for (int i = 1; i < overlaps.Length; i++)
				best = overlaps[best] <= overlaps[i] ? i : best;

			// AlphaLevel.GetNinety() supplies the threshold; a single candidate whose overlap
			// reaches that share of the query area wins.
			if (overlaps[best] / area >= AlphaLevel.GetNinety().GetValue())
				return candidates[best];

			// Otherwise the overlaps of every candidate sharing the best one's color are summed.
			// The best candidate wins if that total meets the same threshold.
			float sameColorArea = 0f;
			for (int i = 0; i < overlaps.Length; i++)
			{
				if (candidates[i].GetColor().Equals(candidates[best].GetColor()))
					sameColorArea += overlaps[i];
			}

			if (sameColorArea / area >= AlphaLevel.GetNinety().GetValue())
				return candidates[best];
		}
		return null;
	}

	private sealed partial class DelegateCache
	{
		public static Func<FloatingObject, int> ObjectOrderKey;
		public static Func<Region2, int> RegionAreaKey;
		public static Predicate<Region2> FirstMatch;
		public static Predicate<Region2> SecondMatch;
		public static readonly DelegateCache Instance = new DelegateCache();

		public DelegateCache()
		{
		}
	}

	private sealed partial class NearestRectangleContext
	{
		public RectangleF Bounds;

		public NearestRectangleContext()
		{
		}
	}

	private sealed partial class ContainingRectangleContext
	{
		public RectangleF Bounds;

		public ContainingRectangleContext()
		{
		}
	}
}
