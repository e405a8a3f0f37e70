/*
 * Works on lists of ShapeStyleBase boxes and builds every changed box anew through
 * IDocumentElementFactory.CreateRectangle, using page values from IPageMetrics. CombineBoxes clips
 * the second list against Right() and the first against Top(), then intersects the two lists pair
 * by pair and drops small results. It orders the survivors by distance when they fall into two or
 * three similar groups, and otherwise by LineColor Height with overlaps trimmed. With one result
 * or none it falls back to the clipped second list. FilterBoxesByRegion cuts a region into
 * horizontal bands at box edges and splits each band around the boxes in it. Several helpers
 * change the lists passed to them in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class BoxLayout
{
	/// <summary>
	/// Keeps the Width and Height of FillColor and the Opacity(), and passes a minus the FillColor
	/// Height as the fourth argument. With a = 800 and a FillColor Height of 300, that argument is
	/// 500.
	/// </summary>
	internal static ShapeStyleBase ShiftBox(int a, ShapeStyleBase b, IDocumentElementFactory c)
	{
		return c.CreateRectangle(b.FillColor().Width(), b.FillColor().Height(), b.Opacity(), a - b.FillColor().Height());
	}

	public static List<ShapeStyleBase> CombineBoxes(List<ShapeStyleBase> a, List<ShapeStyleBase> b, IDocumentElementFactory c, IPageMetrics l)
	{
		// ClipHorizontally replaces entries of b itself, so the caller's list is changed.
		ClipHorizontally(b, l, c);
		// The copy is taken before intersecting because IntersectBoxes returns b itself when no
		// pair overlaps, and the removals and sorts below would then change that same list. This
		// copy is the fallback returned at the end.
		List<ShapeStyleBase> list = new List<ShapeStyleBase>(b);
		ClipVertically(a, l, c);
		List<ShapeStyleBase> list2 = IntersectBoxes(a, b, c, l);
		// Drops small boxes before the layout check, so tiny intersections do not count toward the
		// groups.
		RemoveSmallBoxes(list2);
		if (HasColumnLayout(list2, l))
		{
			list2 = SortByDistance(list2, l);
		}
		else
		{
			// AdjustOverlaps relies on this descending order to trim each later box against the
			// ones before it. The second RemoveSmallBoxes then drops boxes that trimming made too
			// small.
			SortByLineColorHeightDescending(list2);
			AdjustOverlaps(list2, c);
			RemoveSmallBoxes(list2);
		}
		// A single result or an empty one is not used; the clipped copy of b is returned instead.
		if (list2.Count <= 1)
		{
			return list;
		}
		return list2;
	}

	/// <summary>
	/// For every box whose Radius() is below the page's Right(), passes Right() in the place of
	/// Radius() and shortens the third argument by the difference, so the sum of the first and
	/// third arguments stays the same. For example, Radius 20, Right 50 and Opacity 300 give 50 and
	/// 270.
	/// </summary>
	private static void ClipHorizontally(IList<ShapeStyleBase> a, IPageMetrics b, IDocumentElementFactory c)
	{
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i].Radius() < b.Right())
			{
				a[i] = c.CreateRectangle(b.Right(), a[i].Spacing(), a[i].Opacity() - b.Right() + a[i].Radius(), a[i].Thickness());
			}
		}
	}

	/// <summary>
	/// Compares every later box j with each earlier box i. When the LineColor Height of j exceeds
	/// the Spacing() of i, the fourth argument is cut by the excess: LineColor Height 500, Spacing
	/// 450 and Thickness 200 give 150. A replaced box is the one that later values of i are
	/// compared against.
	/// </summary>
	private static void AdjustOverlaps(IList<ShapeStyleBase> a, IDocumentElementFactory b)
	{
		for (int i = 0; i < a.Count - 1; i++)
		{
			for (int j = i + 1; j < a.Count; j++)
			{
				if (a[j].LineColor().Height() > a[i].Spacing())
				{
					a[j] = b.CreateRectangle(a[j].FillColor().Width(), a[j].FillColor().Height(), a[j].Opacity(), a[j].Thickness() - a[j].LineColor().Height() + a[i].Spacing());
				}
			}
		}
	}

	/// <summary>
	/// Orders boxes by sqrt(Radius² + (Width − LineColor Height)²), with the vertical value flipped
	/// about the page Width(). For example, Radius 30, Width 800 and LineColor Height 760 give
	/// sqrt(900 + 1600) = 50.
	/// </summary>
	private static List<ShapeStyleBase> SortByDistance(List<ShapeStyleBase> a, IPageMetrics b)
	{
		List<ShapeStyleBase> list = new List<ShapeStyleBase>();
		Dictionary<int, double> dictionary = new Dictionary<int, double>();
		for (int i = 0; i < a.Count; i++)
		{
			dictionary.Add(i, Math.Sqrt(a[i].Radius() * a[i].Radius() + (b.Width() - a[i].LineColor().Height()) * (b.Width() - a[i].LineColor().Height())));
		}
		List<int> order = new List<int>(dictionary.Keys);
		// This bubble sort over indices swaps only on strictly greater distances, so equal
		// distances keep their input order.
		for (int k = 0; k < order.Count; k++)
		{
			for (int j = 0; j < order.Count - 1 - k; j++)
			{
				if (dictionary[order[j]] > dictionary[order[j + 1]])
				{
					int swap = order[j];
					order[j] = order[j + 1];
					order[j + 1] = swap;
				}
			}
		}
		foreach (int index in order)
		{
			list.Add(a[index]);
		}
		// Returns the input itself only when it was empty.
		if (list.Count == 0)
		{
			return a;
		}
		return list;
	}

	/// <summary>
	/// Intersects every box of a with every box of b, so n and m boxes give up to n·m results, in
	/// a-then-b order.
	/// </summary>
	public static List<ShapeStyleBase> IntersectBoxes(List<ShapeStyleBase> a, List<ShapeStyleBase> b, IDocumentElementFactory c, IPageMetrics l)
	{
		List<ShapeStyleBase> list = new List<ShapeStyleBase>();
		for (int i = 0; i < a.Count; i++)
		{
			for (int j = 0; j < b.Count; j++)
			{
				// Values are truncated to int, and the vertical coordinate is flipped as Width()
				// minus LineColor Height. With Width 800, LineColor Height 700 and Thickness 100,
				// the rectangle's Y is 100.
				Rectangle rect = new Rectangle((int)a[i].LineColor().Width(), (int)(l.Width() - a[i].LineColor().Height()), (int)a[i].Opacity(), (int)a[i].Thickness());
				Rectangle rect2 = new Rectangle((int)b[j].LineColor().Width(), (int)(l.Width() - b[j].LineColor().Height()), (int)b[j].Opacity(), (int)b[j].Thickness());
				// Rectangle.Intersect returns Rectangle.Empty when the boxes do not overlap. Boxes
				// that only share an edge give a zero-width or zero-height result that is not
				// IsEmpty, and that result is kept.
				Rectangle rectangle = Rectangle.Intersect(rect, rect2);
				if (!rectangle.IsEmpty)
				{
					// Flips the vertical value back: in the example above, 800 − 100 − 100 gives
					// 600 as the second argument.
					list.Add(c.CreateRectangle(rectangle.X, l.Width() - rectangle.Y - rectangle.Height, rectangle.Width, rectangle.Height));
				}
			}
		}
		// With no overlap at all, b is returned as the same list object, not a copy.
		if (list.Count == 0)
		{
			list = b;
		}
		return list;
	}

	/// <summary>
	/// Only boxes that straddle Top() are clipped. Spacing 40, Top 60 and Thickness 200 give 60 and
	/// 180, while with Thickness 20 the box ends before Top() and is left as it is.
	/// </summary>
	private static void ClipVertically(IList<ShapeStyleBase> a, IPageMetrics b, IDocumentElementFactory c)
	{
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i].Spacing() < b.Top() && b.Top() - a[i].Spacing() < a[i].Thickness())
			{
				a[i] = c.CreateRectangle(a[i].Radius(), b.Top(), a[i].Opacity(), a[i].Thickness() - b.Top() + a[i].Spacing());
			}
		}
	}

	/// <summary>
	/// Returns true only when the boxes form two or three non-empty groups and no box's Opacity()
	/// exceeds half of the page's __n507858a4a411c0c098eceda3(); with 600 there, any Opacity over
	/// 300 gives false.
	/// </summary>
	private static bool HasColumnLayout(List<ShapeStyleBase> a, IPageMetrics b)
	{
		if (a.Count > 0)
		{
			List<List<ShapeStyleBase>> list = new List<List<ShapeStyleBase>>();
			GroupSimilarBoxes(list, a);
			for (int i = 0; i < list.Count; i++)
			{
				// GroupSimilarBoxes leaves one list per input box, and many of them are empty.
				// Removing those and stepping i back means the count below covers real groups
				// only.
				if (list[i].Count == 0)
				{
					list.RemoveAt(i);
					i--;
					continue;
				}
				foreach (ShapeStyleBase item in list[i])
				{
					if (item.Opacity() > b.__n507858a4a411c0c098eceda3() / 2.0)
					{
						return false;
					}
				}
			}
			if (list.Count >= 2 && list.Count <= 3)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Expects a to be empty, since group i is addressed as a[i] right after it is added. Group i
	/// takes every still-unclaimed box within 15 of b[i] on Radius(), ShadowColor Width and
	/// Opacity(). A box claimed by an earlier group cannot join a later one, and b[i] may itself
	/// already be claimed. For example, Radius 100, 110 and 300 with all else equal give {100,
	/// 110}, {} and {300}.
	/// </summary>
	private static void GroupSimilarBoxes(IList<List<ShapeStyleBase>> a, List<ShapeStyleBase> b)
	{
		List<ShapeStyleBase> list = new List<ShapeStyleBase>(b);
		for (int i = 0; i < b.Count; i++)
		{
			a.Add(new List<ShapeStyleBase>());
			ShapeStyleBase o = b[i];
			for (int j = 0; j < list.Count; j++)
			{
				if (Math.Abs(list[j].Radius() - o.Radius()) <= 15.0 && Math.Abs(list[j].ShadowColor().Width() - o.ShadowColor().Width()) <= 15.0 && Math.Abs(list[j].Opacity() - o.Opacity()) <= 15.0)
				{
					a[i].Add(list[j]);
					list.RemoveAt(j);
					// Steps back after RemoveAt so that the box shifted into j is also tested.
					j--;
				}
			}
		}
	}

	internal static List<ShapeStyleBase> FilterBoxesByRegion(List<ShapeStyleBase> a, IPageMetrics b, IDocumentElementFactory c)
	{
		// The region is built from the page's Right(), Top(), __n507858a4a411c0c098eceda3() and
		// Width().
		return SplitAroundRegion(a, c.CreateRectangle(b.Right(), b.Top(), b.__n507858a4a411c0c098eceda3(), b.Width()), c);
	}

	/// <summary>
	/// Returns the index of the first box whose FillColor-to-TextColor Width range and
	/// FillColor-to-ShadowColor Height range hold the point a, bounds inclusive, or -1 when none
	/// does. With overlapping boxes the earlier one wins.
	/// </summary>
	internal static int FindContainingBoxIndex(IMeasurable2 a, List<ShapeStyleBase> b)
	{
		for (int i = 0; i < b.Count; i++)
		{
			ShapeStyleBase box = b[i];
			if (box.FillColor().Width() <= a.Width() && box.TextColor().Width() >= a.Width() && box.FillColor().Height() <= a.Height() && box.ShadowColor().Height() >= a.Height())
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// A symmetric check: true if any of the four points of b lies near a, or any of the points of
	/// a lies near b. Checking stops at the first hit.
	/// </summary>
	internal bool AreBoxesRelated(ShapeStyleBase a, ShapeStyleBase b)
	{
		if (HasCornerNear(a, b))
		{
			return true;
		}
		return HasCornerNearReversed(a, b);
	}

	/// <summary>
	/// Tests the FillColor, TextColor, ShadowColor and LineColor points of b against a, in that
	/// order.
	/// </summary>
	private static bool HasCornerNear(ShapeStyleBase a, ShapeStyleBase b)
	{
		if (IsPointNearBox(a, b.FillColor()))
		{
			return true;
		}
		if (IsPointNearBox(a, b.TextColor()))
		{
			return true;
		}
		if (!IsPointNearBox(a, b.ShadowColor()))
		{
			return IsPointNearBox(a, b.LineColor());
		}
		return true;
	}

	/// <summary>
	/// Runs the same four tests with the roles of a and b swapped.
	/// </summary>
	private static bool HasCornerNearReversed(ShapeStyleBase a, ShapeStyleBase b)
	{
		if (IsPointNearBox(b, a.FillColor()))
		{
			return true;
		}
		if (IsPointNearBox(b, a.TextColor()))
		{
			return true;
		}
		if (!IsPointNearBox(b, a.ShadowColor()))
		{
			return IsPointNearBox(b, a.LineColor());
		}
		return true;
	}

	/// <summary>
	/// The bounds are widened by 5 on every side. With FillColor (100, 200), TextColor Width 300
	/// and LineColor Height 400, the point (97, 404) is near and (94, 300) is not.
	/// </summary>
	internal static bool IsPointNearBox(ShapeStyleBase a, IMeasurable2 b)
	{
		if (b.Width() >= a.FillColor().Width() - 5.0 && b.Width() <= a.TextColor().Width() + 5.0 && b.Height() >= a.FillColor().Height() - 5.0 && b.Height() <= a.LineColor().Height() + 5.0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cuts the region b into horizontal bands at every distinct FillColor and LineColor Height of
	/// the boxes and of b, then lets SplitRow cut each band around the boxes.
	/// </summary>
	private static List<ShapeStyleBase> SplitAroundRegion(List<ShapeStyleBase> a, ShapeStyleBase b, IDocumentElementFactory c)
	{
		List<double> list = new List<double>();
		// Sorts the caller's list in place, and SplitRow walks the boxes in this order.
		SortByLineColorWidth(a);
		foreach (ShapeStyleBase item in a)
		{
			// Duplicates are found by exact double equality, so values that differ only by
			// rounding make separate cuts.
			if (list.IndexOf(item.FillColor().Height()) == -1)
			{
				list.Add(item.FillColor().Height());
			}
			if (list.IndexOf(item.LineColor().Height()) == -1)
			{
				list.Add(item.LineColor().Height());
			}
		}
		if (list.IndexOf(b.FillColor().Height()) == -1)
		{
			list.Add(b.FillColor().Height());
		}
		if (list.IndexOf(b.LineColor().Height()) == -1)
		{
			list.Add(b.LineColor().Height());
		}
		SortDescending(list);
		List<ShapeStyleBase> list2 = new List<ShapeStyleBase>();
		// With heights 300, 250, 150 and 100, the bands are made as (0, 250, w, 50), (0, 150, w,
		// 100) and (0, 100, w, 50), where w is the Opacity() of b.
		for (int i = 0; i < list.Count - 1; i++)
		{
			list2.Add(c.CreateRectangle(0.0, list[i + 1], b.Opacity(), list[i] - list[i + 1]));
		}
		List<ShapeStyleBase> list3 = new List<ShapeStyleBase>();
		for (int j = 0; j < list2.Count; j++)
		{
			// SplitRow may replace list2[j] with what is left of the band to the right of a box.
			SplitRow(a, list2, ref j, list3, c);
		}
		return list3;
	}

	/// <summary>
	/// A box cuts the band when its FillColor Height is below the band's LineColor Height, its
	/// ShadowColor Height reaches the band's, and its FillColor Width is not left of the band's.
	/// The piece from the band's left edge up to the box is added, and the band becomes the part to
	/// the right of the box's TextColor Width. For a band from 0 to 600 and a box from 200 to 350,
	/// a 200-wide piece is added and the band becomes 250 wide, starting at 350.
	/// </summary>
	private static void SplitRow(IEnumerable<ShapeStyleBase> a, IList<ShapeStyleBase> b, ref int c, ICollection<ShapeStyleBase> l, IDocumentElementFactory s)
	{
		ShapeStyleBase o = null;
		bool addRest = true;
		foreach (ShapeStyleBase item in a)
		{
			o = item;
			if (o.FillColor().Height() < b[c].LineColor().Height() && o.ShadowColor().Height() >= b[c].ShadowColor().Height() && o.FillColor().Width() >= b[c].FillColor().Width())
			{
				l.Add(s.CreateRectangle(b[c].Radius(), b[c].Spacing(), o.FillColor().Width() - b[c].FillColor().Width(), b[c].Thickness()));
				if (b[c].ShadowColor().Width() - o.TextColor().Width() > 0.0)
				{
					b[c] = s.CreateRectangle(o.TextColor().Width(), b[c].Spacing(), b[c].ShadowColor().Width() - o.TextColor().Width(), b[c].Thickness());
					continue;
				}
				// A box reaching the band's right edge leaves nothing of the band, so the scan
				// stops and no remainder is added.
				addRest = false;
				break;
			}
		}
		// Adds what is left of the band after the cuts, or the whole band when no box cut it.
		if (addRest)
		{
			l.Add(b[c]);
		}
	}

	private static void SortByLineColorWidth(IList<ShapeStyleBase> a)
	{
		// A stable bubble sort, ascending by LineColor Width.
		for (int i = 0; i < a.Count; i++)
		{
			for (int j = 0; j < a.Count - 1 - i; j++)
			{
				if (a[j].LineColor().Width() > a[j + 1].LineColor().Width())
				{
					ShapeStyleBase box = a[j];
					a[j] = a[j + 1];
					a[j + 1] = box;
				}
			}
		}
	}

	private static void SortByLineColorHeightDescending(IList<ShapeStyleBase> a)
	{
		// A stable bubble sort, descending by LineColor Height.
		for (int i = 0; i < a.Count; i++)
		{
			for (int j = 0; j < a.Count - 1 - i; j++)
			{
				if (a[j].LineColor().Height() < a[j + 1].LineColor().Height())
				{
					ShapeStyleBase box = a[j];
					a[j] = a[j + 1];
					a[j + 1] = box;
				}
			}
		}
	}

	private static void SortDescending(List<double> a)
	{
		// An exchange sort that puts the largest value first.
		for (int i = 0; i < a.Count; i++)
		{
			for (int j = i; j < a.Count; j++)
			{
				if (a[i] < a[j])
				{
					double value = a[i];
					a[i] = a[j];
					a[j] = value;
				}
			}
		}
	}

	internal static void RemoveSmallBoxes(List<ShapeStyleBase> a)
	{
		int i = 0;
		while (i < a.Count)
		{
			// Both limits are inclusive, so a box with an Opacity() of exactly 100 is removed.
			if (a[i].Opacity() <= 100.0 || a[i].Thickness() <= 10.0)
			{
				a.RemoveAt(i);
			}
			else
			{
				// Advances only when the box is kept, because RemoveAt shifts the next box into i.
				i++;
			}
		}
	}
}
