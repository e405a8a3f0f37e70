/*
 * Holds the settings of one trendline-style chart element: a line style and a label overlay
 * created for the owning chart area, plus plain fields read and written through paired accessors.
 * Several accessors touch fields their names do not suggest, such as SetFormat writing height,
 * SetBorder writing sticky and SetHeight writing ratio, so callers must go by the field each one
 * uses. While autoHeight is set, GetTitle derives the title from the alignment kind and the series
 * name, and SetTitle turns that off. Dispose releases the overlay once.
 */
using System;
using System.Diagnostics;
using System.Drawing;

internal sealed class PositionedElement : IRowSettings, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChartLineStyle lineStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ItemCollection14 items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool visible;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool sticky;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double weight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double ratio;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool autoHeight;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int columns;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int rows;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TrendlineKind alignment;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataLabel2 overlay;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double[] samples;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double scale;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool ratioSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool refreshing;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int span;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool pinned;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ItemList6 entries = new ItemList6();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PointF Position = PointF.Empty;

	/// <summary>
	/// Defaults are 2 columns, 2 rows, Exponential kind, an empty title and automatic title off.
	/// The line style and overlay are tied to the given chart area, and the overlay also to this
	/// element.
	/// </summary>
	internal PositionedElement(ChartArea area, ItemCollection14 items)
	{
		lineStyle = new ChartLineStyle(area, RenderContext2.Trendline);
		this.items = items;
		height = 0.0;
		visible = false;
		sticky = false;
		weight = 0.0;
		ratio = 0.0;
		autoHeight = false;
		title = string.Empty;
		columns = 2;
		rows = 2;
		alignment = TrendlineKind.Exponential;
		overlay = new DataLabel2(area, this, CellKind4.TrendlineLabel);
	}

	internal ItemCollection14 GetItemCollection()
	{
		return items;
	}

	public IRowCollection GetBorder()
	{
		return items;
	}

	internal ChartLineStyle FetchRenderer()
	{
		return lineStyle;
	}

	public CellBorder GetFormat()
	{
		return lineStyle;
	}

	public double GetHeight()
	{
		return height;
	}

	/// <summary>
	/// Writes height, which GetHeight reads back.
	/// </summary>
	public void SetFormat(double value)
	{
		height = value;
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public bool IsSticky()
	{
		return sticky;
	}

	/// <summary>
	/// Writes sticky, which IsSticky reads back.
	/// </summary>
	public void SetBorder(bool value)
	{
		sticky = value;
	}

	public double GetWeight()
	{
		return weight;
	}

	public void SetWeight(double value)
	{
		weight = value;
	}

	public double GetRatio()
	{
		return ratio;
	}

	/// <summary>
	/// Writes ratio and records that it was set, so IsRatioSet can tell an explicit 0 from the
	/// default.
	/// </summary>
	public void SetHeight(double value)
	{
		ratio = value;
		ratioSet = true;
	}

	internal bool IsRatioSet()
	{
		return ratioSet;
	}

	public bool IsAutoHeight()
	{
		return autoHeight;
	}

	public void SetAutoHeight(bool value)
	{
		autoHeight = value;
	}

	/// <summary>
	/// While autoHeight is set, the title is pooled text around the series name, chosen by
	/// GetAlignment; kinds not listed give an empty string.
	/// </summary>
	public string GetTitle()
	{
		if (IsAutoHeight())
		{
			Series series = items.GetContext();
			switch (GetAlignment())
			{
			default:
				return string.Empty;
			case TrendlineKind.Linear:
				return StringPool.Lookup(-188065662) + series.GetName() + StringPool.Lookup(-187749573);
			case TrendlineKind.Exponential:
				return StringPool.Lookup(-188065648) + series.GetName() + StringPool.Lookup(-187749573);
			case TrendlineKind.Logarithmic:
				return StringPool.Lookup(-188064922) + series.GetName() + StringPool.Lookup(-187749573);
			case TrendlineKind.Polynomial:
				return StringPool.Lookup(-188064918) + series.GetName() + StringPool.Lookup(-187749573);
			case TrendlineKind.Power:
				return StringPool.Lookup(-188064903) + series.GetName() + StringPool.Lookup(-187749573);
			case TrendlineKind.MovingAverage:
				// Moving average puts the rows value first; with rows set to 3 the title starts
				// with "3".
				return rows + StringPool.Lookup(-188064948) + series.GetName() + StringPool.Lookup(-187749573);
			}
		}
		return title;
	}

	/// <summary>
	/// An explicit title clears autoHeight, so GetTitle returns this value instead of a built one.
	/// </summary>
	public void SetTitle(string value)
	{
		title = value;
		SetAutoHeight(false);
	}

	public ITextStyleCollection GetEntries()
	{
		return entries;
	}

	/// <summary>
	/// Values that are not ItemList6, null included, are ignored and the current list is kept, so
	/// entries never becomes null.
	/// </summary>
	public void SetEntries(ITextStyleCollection value)
	{
		if (value is ItemList6)
		{
			entries = (ItemList6)value;
		}
	}

	public bool IsRefreshing()
	{
		return refreshing;
	}

	public void SetRefreshing(bool value)
	{
		refreshing = value;
	}

	internal bool HasEntries()
	{
		return entries.Count > 0;
	}

	public int GetColumns()
	{
		return columns;
	}

	public void SetColumns(int value)
	{
		columns = value;
	}

	public int GetRows()
	{
		return rows;
	}

	public void SetRows(int value)
	{
		rows = value;
	}

	public TrendlineKind GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(TrendlineKind value)
	{
		alignment = value;
	}

	internal DataLabel2 GetOverlay()
	{
		return overlay;
	}

	public IEditorSettings GetCells()
	{
		return overlay;
	}

	internal double[] GetSamples()
	{
		return samples;
	}

	internal void SetSamples(double[] value)
	{
		samples = value;
	}

	internal double GetScale()
	{
		return scale;
	}

	internal void SetScale(double value)
	{
		scale = value;
	}

	public int GetSpan()
	{
		return span;
	}

	public void SetSpan(int value)
	{
		span = value;
	}

	internal bool IsPinned()
	{
		return pinned;
	}

	internal void SetPinned(bool value)
	{
		pinned = value;
	}

	/// <summary>
	/// Resets the line style, the overlay and every entry in the list.
	/// </summary>
	internal void ResetState()
	{
		FetchRenderer().Reset();
		GetOverlay().Reset();
		if (entries != null)
		{
			entries.ResetAll();
		}
	}

	public void Dispose()
	{
		DisposeCore(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposed flag makes repeat calls do nothing. Only the overlay is disposed, and only when
	/// disposing is true.
	/// </summary>
	protected void DisposeCore(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && overlay != null)
			{
				overlay.Dispose();
			}
			disposed = true;
		}
	}
}
