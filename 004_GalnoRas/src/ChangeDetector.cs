/*
 * Decides whether a chart item changed between a source and a target, marking the target Inserted
 * and the source Deleted and adding only the source item to the caller's list. CompareItems tries
 * three cases in order: a locked target compares raw content bytes, a visible target compares
 * series and caption, and a target with empty text compares descriptions. Both items must also
 * implement IStyledChange for the casts to succeed.
 */
using System.Collections.Generic;
using System.Linq;
using ZenbeMex.Drawing.Charts;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal static class ChangeDetector
{
	internal static bool CompareItems(IChartItem sourceItem, IChartItem targetItem, List<IStyledChange> changes)
	{
		if (targetItem.IsLocked)
		{
			changes.AddRange(CompareContent((IStyledChange)sourceItem, (IStyledChange)targetItem));
			return true;
		}

		if (targetItem.IsVisible)
		{
			bool changed = HasSeriesChanged(sourceItem, targetItem);

			if (sourceItem.Caption != targetItem.Caption)
			{
				changed = true;
			}

			if (changed)
			{
				((IStyledChange)targetItem).SetChangeKind(ChangeType.Inserted);
				((IStyledChange)sourceItem).SetChangeKind(ChangeType.Deleted);
				changes.Add((IStyledChange)sourceItem);
			}

			return true;
		}

		if (((IChangeGroup)targetItem).GetText(false).Length == 0)
		{
			if (sourceItem.Description != targetItem.Description)
			{
				((IStyledChange)targetItem).SetChangeKind(ChangeType.Inserted);
				((IStyledChange)sourceItem).SetChangeKind(ChangeType.Deleted);
				changes.Add((IStyledChange)sourceItem);
			}

			return true;
		}

		// False means none of the three cases applied, so nothing was compared and the caller must
		// handle the pair.
		return false;
	}

	private static bool HasSeriesChanged(IChartItem sourceItem, IChartItem targetItem)
	{
		// Series must match in count, then pairwise by index in name and in X and Y values.
		if (sourceItem.ChartObject.Series.Count != targetItem.ChartObject.Series.Count)
		{
			return true;
		}

		for (int i = 0; i < targetItem.ChartObject.Series.Count; i++)
		{
			if (sourceItem.ChartObject.Series[i].Name != targetItem.ChartObject.Series[i].Name)
			{
				return true;
			}

			if (HaveValuesChanged(sourceItem.ChartObject.Series[i].XValues, targetItem.ChartObject.Series[i].XValues, sourceItem.ChartObject.Series[i].YValues, targetItem.ChartObject.Series[i].YValues))
			{
				return true;
			}
		}

		return false;
	}

	private static bool HaveValuesChanged(ChartXValueCollection sourceX, ChartXValueCollection targetX, ChartYValueCollection sourceY, ChartYValueCollection targetY)
	{
		if (sourceX.Count != targetX.Count || sourceY.Count != targetY.Count)
		{
			return true;
		}

		for (int i = 0; i < targetX.Count; i++)
		{
			if (!sourceX[i].Equals(targetX[i]) || !sourceY[i].Equals(targetY[i]))
			{
				return true;
			}
		}

		return false;
	}

	private static IEnumerable<IStyledChange> CompareContent(IStyledChange sourceItem, IStyledChange targetItem)
	{
		List<IStyledChange> changes = new List<IStyledChange>();
		IChartItem targetChart = targetItem as IChartItem;
		bool same = false;

		if (targetChart != null)
		{
			IChartItem sourceChart = sourceItem as IChartItem;

			// Content counts as equal only when both items are charts with equal length and
			// identical bytes; any other case counts as changed.
			if (sourceChart != null && sourceChart.Content.Length == targetChart.Content.Length)
			{
				int length = sourceChart.Content.Length;
				byte[] sourceBytes = sourceChart.Content.ToArray();
				byte[] targetBytes = targetChart.Content.ToArray();
				same = true;

				for (int i = 0; i < length; i++)
				{
					if (sourceBytes[i] != targetBytes[i])
					{
						same = false;
						break;
					}
				}
			}
		}

		if (!same)
		{
			targetItem.SetChangeKind(ChangeType.Inserted);
			((StyleChangeItem)targetItem).SetStyleChanges(new StyleChangeInfo[0]);
			sourceItem.SetChangeKind(ChangeType.Deleted);
			changes.Add(sourceItem);
		}

		return changes;
	}
}
