/*
 * Links layout items to their nearest neighbours left, right, above and below, for use as
 * connectors. BuildConnectors resets all state, sorts the items by centre X and by centre Y, and
 * searches both directions along each axis from every item. A neighbour counts only if its bounds
 * span the item's anchor across the axis and no filter segment crosses the line between them.
 * Items left without links are collected, and the connectors are returned sorted by
 * PositionComparer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ConnectorRouter3
{
	private List<PairScorer> connectors;

	private List<LayoutItem> unlinkedItems;

	private Dictionary<LayoutItem, HashSet<LayoutItem>> links;

	private Filter<Segment3> filter;

	private HashSet<LayoutItem> linkedItems;

	public ConnectorRouter3()
	{
	}

	/// <summary>
	/// Holds the result of the last BuildConnectors call and is null before the first call.
	/// </summary>
	internal IEnumerable<LayoutItem> GetUnlinkedItems()
	{
		return unlinkedItems;
	}

	internal IReadOnlyList<PairScorer> BuildConnectors(IReadOnlyCollection<LayoutItem> d, in Filter<Segment3> e)
	{
		// Every call starts from fresh collections, so results from an earlier call are dropped.
		connectors = new List<PairScorer>();
		unlinkedItems = new List<LayoutItem>();
		links = new Dictionary<LayoutItem, HashSet<LayoutItem>>();
		linkedItems = new HashSet<LayoutItem>();
		filter = e;
		List<LayoutItem> list = d.ToList();
		list.Sort((LayoutItem a, LayoutItem b) => a.GetCenter().X.CompareTo(b.GetCenter().X));
		List<LayoutItem> list2 = d.ToList();
		list2.Sort((LayoutItem a, LayoutItem b) => a.GetCenter().Y.CompareTo(b.GetCenter().Y));
		// Each item needs its own link set; the same item passed twice makes Add throw
		// ArgumentException.
		foreach (LayoutItem item in list)
		{
			links.Add(item, new HashSet<LayoutItem>());
		}
		for (int i = 0; i < list.Count; i++)
		{
			LayoutItem candidate = list[i];
			FindNeighbor(candidate, list, AxisKind.Horizontal, i, false);
			FindNeighbor(candidate, list, AxisKind.Horizontal, i, true);
			// Finds the item's place in the Y-sorted list so the vertical search starts from there
			// rather than from its X-sorted index.
			int num = list2.FindIndex((LayoutItem a) => a == candidate);
			FindNeighbor(candidate, list2, AxisKind.Vertical, num, false);
			FindNeighbor(candidate, list2, AxisKind.Vertical, num, true);
		}
		// Items that no search linked, in either role, end up in the unlinked list.
		foreach (LayoutItem item2 in list)
		{
			if (!linkedItems.Contains(item2))
			{
				unlinkedItems.Add(item2);
			}
		}
		connectors.Sort(new PositionComparer());
		return connectors;
	}

	/// <summary>
	/// Walks outward from index y and stops at the first item whose bounds span this item's anchor
	/// across the axis.
	/// </summary>
	private void FindNeighbor(LayoutItem d, IList<LayoutItem> e, AxisKind x, int y, bool forward)
	{
		HashSet<LayoutItem> hashSet = links[d];
		PointF pointF = d.GetCenter();
		// Both ends of the tested line use the centre's X paired with the anchor's Y.
		PointF pointF2 = new PointF(pointF.X, d.GetAnchor().Y);
		int num = (forward ? 1 : (-1));
		// Steps by -1 or +1 and stops at either end of the list.
		for (int i = y + num; i >= 0 && i < e.Count; i += num)
		{
			LayoutItem other = e[i];
			// A horizontal search needs the anchor Y within the other item's top to bottom, and a
			// vertical search needs the anchor X within its left to right. For example, anchor Y
			// 50 matches bounds from 40 to 60.
			if ((x == AxisKind.Horizontal && d.GetAnchor().Y >= other.GetBounds().Top && d.GetAnchor().Y <= other.GetBounds().Bottom) || (x == AxisKind.Vertical && d.GetAnchor().X >= other.GetBounds().Left && d.GetAnchor().X <= other.GetBounds().Right))
			{
				PointF pointF3 = other.GetCenter();
				PointF pointF4 = new PointF(pointF3.X, other.GetAnchor().Y);
				// A blocking segment ends the search in this direction with no link, so items
				// farther along are never reached.
				if (GeometryHelpers.CrossesAnySegment(pointF2, pointF4, filter.GetSegments()))
				{
					break;
				}
				// A link this item already holds is not added again. Either way the search stops
				// at this first spanning item.
				if (!hashSet.Contains(other))
				{
					if (unlinkedItems.Contains(other))
					{
						unlinkedItems.Remove(other);
					}
					linkedItems.Add(d);
					linkedItems.Add(other);
					connectors.Add(new PairScorer(d, other, x));
					hashSet.Add(other);
					HashSet<LayoutItem> hashSet2 = links[other];
					if (!hashSet2.Contains(other))
					{
						connectors.Add(new PairScorer(other, d, x));
						hashSet2.Add(d);
					}
				}
				break;
			}
		}
	}
}
