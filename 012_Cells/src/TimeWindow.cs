/*
 * Gathers one date part per pivot field from its grouping window, reports its kind as TimeWindow
 * and answers membership tests over the parts.
 */
using System;

internal sealed class TimeWindow : RequestHandlerFactory
{
	private DatePart[] items;

	private DateTime startTime;

	private DateTime endTime;

	private double weight;

	internal TimeWindow(PivotField[] data)
	{
		items = new DatePart[data.Length];
		// Start, end and weight are overwritten on every pass, so they come from the last field;
		// with no fields they keep their default values.
		for (int i = 0; i < data.Length; i++)
		{
			PlaybackWindow window = data[i].Grouping.ozf;
			startTime = window.StartTime;
			endTime = window.bdec;
			items[i] = window.bdea;
			weight = window.bdef;
		}
	}

	public override KindCode2 GetKind()
	{
		return KindCode2.TimeWindow;
	}

	public DateTime GetStartTime()
	{
		return startTime;
	}

	public DateTime GetEndTime()
	{
		return endTime;
	}

	public double GetWeight()
	{
		return weight;
	}

	public DatePart[] GetItems()
	{
		return items;
	}

	/// <summary>
	/// Compares with ==, and returns false when there are no items.
	/// </summary>
	public bool Contains(DatePart element)
	{
		DatePart[] array = items;
		foreach (DatePart obj in array)
		{
			if (obj == element)
			{
				return true;
			}
		}
		return false;
	}
}
