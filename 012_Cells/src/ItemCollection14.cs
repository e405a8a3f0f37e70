/*
 * Ordered list of PositionedElement items tied to one chart area and one series, where the series
 * also serves as the context and the row model. FindRow and FindRowByName each create a new
 * element with the given kind (and title), append it and return its index, and EndAll resets the
 * state of every element.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ItemCollection14 : CollectionBase, IRowCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private Series series;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ChartArea chartArea;

	internal ItemCollection14(ChartArea chartArea, Series series)
	{
		this.chartArea = chartArea;
		this.series = series;
	}

	internal ChartArea GetParent()
	{
		return this.chartArea;
	}

	public Series GetContext()
	{
		return this.series;
	}

	public IPageModel GetRow()
	{
		return this.series;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IRowSettings this[int index]
	{
		get
		{
			return (PositionedElement)InnerList[index];
		}
	}

	internal PositionedElement GetItemAt(int index)
	{
		return (PositionedElement)InnerList[index];
	}

	/// <summary>
	/// Every call appends a new element, even when one of the same kind exists; on an empty list
	/// the first call returns 0, the next 1.
	/// </summary>
	public int FindRow(TrendlineKind kind)
	{
		PositionedElement element = new PositionedElement(this.chartArea, this);
		element.SetAlignment(kind);
		InnerList.Add(element);
		return InnerList.Count - 1;
	}

	public int FindRowByName(TrendlineKind kind, string name)
	{
		PositionedElement element = new PositionedElement(this.chartArea, this);
		element.SetAlignment(kind);
		element.SetTitle(name);
		InnerList.Add(element);
		return InnerList.Count - 1;
	}

	internal void EndAll()
	{
		// The enumerator is disposed in the finally block when it supports IDisposable, the same
		// way a foreach loop ends.
		IEnumerator enumerator = InnerList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				((PositionedElement)enumerator.Current).ResetState();
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
