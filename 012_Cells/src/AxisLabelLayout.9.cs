/*
 * Rebuilds a chart area's node lists, flattens a tree of value holders into per-level lists, and
 * works out where axis labels go. RebuildNodeLists moves copies of the current nodes into the
 * archive and then refills the current list with copies of the source nodes. SplitByLevel and
 * GetLeafNodes measure the tree with GetDepth, then gather nodes with CollectAtLevel.
 * ApplyBarPositions turns plot bounds and measured label sizes into scaled label rectangles.
 * ShouldReroute decides from chart type and point counts whether a series needs different
 * handling.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisLabelLayout
{
	/// <summary>
	/// Each copy is a new DataPoint carrying the source's value, visibility, lock, read-only and
	/// caption. Current nodes are archived before the current list is cleared, because clearing
	/// first would lose them.
	/// </summary>
	private static void RebuildNodeLists(ChartArea area)
	{
		ValueHolderBase source;
		ValueHolderBase point;
		int i = 0;
		while (i < area.GetNodes().GetCurrentList().Count)
		{
			source = (ValueHolderBase)area.GetNodes().GetCurrentList()[i];
			point = new DataPoint(null, source.GetValue());
			point.SetVisible(source.GetVisible());
			point.SetLocked(source.GetLocked());
			point.SetReadOnly(source.GetReadOnly());
			point.SetCaption(source.GetCaption());
			area.GetNodes().GetArchivedList().Add(point);
			i++;
		}
		// From here the current list holds only fresh copies of the source list.
		area.GetNodes().GetCurrentList().Clear();
		for (int i2 = 0; i2 < area.GetNodes().GetSourceList().Count; i2++)
		{
			ValueHolderBase source2 = (ValueHolderBase)area.GetNodes().GetSourceList()[i2];
			ValueHolderBase copy = new DataPoint(null, source2.GetValue());
			copy.SetVisible(source2.GetVisible());
			copy.SetLocked(source2.GetLocked());
			copy.SetReadOnly(source2.GetReadOnly());
			copy.SetCaption(source2.GetCaption());
			area.GetNodes().GetCurrentList().Add(copy);
		}
	}

	/// <summary>
	/// Returns null when the tree is one level deep or empty. Otherwise it returns one list per
	/// non-leaf level: a depth of 3 gives lists for levels 0 and 1, and the leaves come from
	/// GetLeafNodes.
	/// </summary>
	internal static ArrayList[] SplitByLevel(IItemList items)
	{
		int num = AxisLabelLayout.GetDepth(items);
		ArrayList[] array = null;
		if (num > 1)
		{
			array = new ArrayList[num - 1];
			for (int i = 0; i < num - 1; i++)
			{
				array[i] = new ArrayList();
				AxisLabelLayout.CollectAtLevel(items, i, 0, array[i]);
			}
		}
		return array;
	}

	/// <summary>
	/// For an empty list, depth is 0 and the level sought is -1, so nothing matches and an empty
	/// list is returned.
	/// </summary>
	internal static ArrayList GetLeafNodes(IItemList items)
	{
		ArrayList arrayList = null;
		arrayList = new ArrayList();
		int num = AxisLabelLayout.GetDepth(items);
		AxisLabelLayout.CollectAtLevel(items, num - 1, 0, arrayList);
		return arrayList;
	}

	/// <summary>
	/// Follows only the first child at each level, so it assumes every branch of the tree has the
	/// same depth.
	/// </summary>
	private static int GetDepth(IItemList items)
	{
		if (items.Count == 0)
		{
			return 0;
		}
		ValueHolderBase node = items[0];
		int num = 1;
		while (node.GetDescriptor().Count > 0)
		{
			num++;
			node = node.GetDescriptor()[0];
		}
		return num;
	}

	/// <summary>
	/// Recurses depth-first through each node's descriptor list, so nodes at the target level are
	/// added in left-to-right tree order.
	/// </summary>
	private static void CollectAtLevel(IItemList items, int level, int depth, ArrayList list)
	{
		if (level == depth)
		{
			for (int j = 0; j < items.Count; j++)
			{
				ValueHolderBase node = items[j];
				list.Add(node);
			}
			return;
		}
		for (int k = 0; k < items.Count; k++)
		{
			AxisLabelLayout.CollectAtLevel(items[k].GetDescriptor(), level, depth + 1, list);
		}
	}

	/// <summary>
	/// Category labels are centred in equal slots along the bottom edge. Value labels are placed
	/// only when category labels exist, because the early returns skip everything after them. All
	/// coordinates are divided by the area's scale factors.
	/// </summary>
	private static void ApplyBarPositions(ChartArea area)
	{
		if (area.GetCategoryLabels() == null || area.GetCategoryLabels().LabelSizes == null)
		{
			return;
		}
		if (area.GetCategoryLabels().Labels == null || area.GetCategoryLabels().Labels.Count <= 0)
		{
			return;
		}
		Rectangle bounds = area.GetPlotArea().Bounds;
		AxisSettings axis = area.GetCategoryAxis();
		// The count comes from the axis labels while the widths come from LabelSizes, so
		// LabelSizes must have at least count entries.
		int count = axis.Labels.Count;
		Size[] sizes = area.GetCategoryLabels().LabelSizes;
		axis.GetLayout().Positions = new BarPosition[count];
		int left = bounds.Left;
		int bottom = bounds.Bottom;
		double num = (double)bounds.Width / (double)count;
		// Adding 0.5 before truncating rounds a non-negative tick length to the nearest pixel, so
		// 4.6 becomes 5.
		int num2 = (int)(area.GetCategoryLabels().GetTickMarks().GetLength() + 0.5);
		for (int i = 0; i < count; i++)
		{
			axis.GetLayout().Positions[i] = new BarPosition();
			// With a plot width of 400 and 4 labels, each slot is 100 wide. A 60-wide label at
			// index 1 starts at left + 100 + 20.
			axis.GetLayout().Positions[i].X = ((double)left + (double)num * (double)i + (num - (double)sizes[i].Width) / 2.0) / (double)area.ScaleX;
			axis.GetLayout().Positions[i].Y = ((double)bottom + (double)num2) / (double)area.ScaleY;
			axis.GetLayout().Positions[i].Width = (double)sizes[i].Width / (double)area.ScaleX;
			axis.GetLayout().Positions[i].Height = (double)sizes[i].Height / (double)area.ScaleY;
		}
		if (area.GetValueLabels() == null || area.GetValueLabels().LabelSizes == null)
		{
			return;
		}
		if (area.GetValueLabels().Labels == null || area.GetValueLabels().Labels.Count <= 0)
		{
			return;
		}
		AxisSettings valueAxis = area.GetValueAxis();
		int num3 = area.GetValueLabels().LabelSizes.Length;
		Size[] valueSizes = area.GetValueLabels().LabelSizes;
		valueAxis.GetLayout().Positions = new BarPosition[num3];
		left = bounds.Left;
		int top = bounds.Top;
		// Value labels sit on gridlines rather than in slots, so N labels span N-1 gaps. A single
		// value label is treated as spanning one gap.
		double num4 = (double)bounds.Height / (double)Math.Max(1, num3 - 1);
		int num5 = (int)(area.GetValueLabels().GetTickMarks().GetLength() + 0.5);
		for (int j = 0; j < num3; j++)
		{
			valueAxis.GetLayout().Positions[j] = new BarPosition();
			// With a plot height of 300 and 4 labels, the gap is 100. A 20-high label at index 1
			// gets Y = top + 100 - 40 = top + 60.
			valueAxis.GetLayout().Positions[j].Y = ((double)top + num4 * (double)j - (num4 - (double)valueSizes[j].Height) / 2.0) / (double)area.ScaleY;
			// The right edge of the label sits to the left of the plot, separated from it by the
			// axis offset plus the tick length.
			valueAxis.GetLayout().Positions[j].X = (double)(left - valueAxis.GetOffset() - num5 - valueSizes[j].Width) / (double)area.ScaleX;
			valueAxis.GetLayout().Positions[j].Width = (double)valueSizes[j].Width / (double)area.ScaleX;
			valueAxis.GetLayout().Positions[j].Height = (double)valueSizes[j].Height / (double)area.ScaleY;
		}
	}

	/// <summary>
	/// Returns true only when the series is a bubble chart among several series, or the area has
	/// both side kinds, and in addition the series is hidden or the other series has fewer points
	/// than the area has nodes.
	/// </summary>
	private static bool ShouldReroute(Series series, Series other, SeriesCollection seriesCollection, ChartArea area)
	{
		bool result = false;
		if ((series.GetChartType() == ChartType2.Bubble && seriesCollection.Count > 1) || AxisLabelLayout.HasBothSideKinds(area))
		{
			if (!series.IsVisible())
			{
				result = true;
			}
			else if (other.GetPoints().Count < area.GetNodes().Count)
			{
				result = true;
			}
		}
		return result;
	}
}
