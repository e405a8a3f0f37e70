/*
 * Computes pixel sizes and scaled offsets for a label layout. The constructor copies base sizes,
 * counts and the renderer's extra width and height. The measure methods combine these with a
 * NoteTracker's per-column widths, pages and scale factors.
 */
using System;
using System.Diagnostics;

internal sealed class LayoutCalculator : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal LabelLayout source;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int threshold;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int columnLimit;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double offsetX;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double offsetY;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int widthBase;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int heightBase;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string leftLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string topLabel;
	internal LayoutCalculator(LabelLayout layout, CellRenderer2 renderer)
	{
		source = layout;
		widthBase = source.GetSource().GetBaseWidth();
		heightBase = source.GetSource().GetBaseHeight();
		threshold = source.GetColumnCount();
		columnLimit = source.GetRowCount();
		offsetX = renderer.ExtraWidth;
		offsetY = renderer.ExtraHeight;
	}
	internal int MeasureWidth(NoteTracker tracker)
	{
		// Starts from the base width plus the extra width, converted to pixels. It then adds the
		// Length of each non-null Widths entry from FirstIndex up to, but not including,
		// columnLimit.
		int num = UnitConverter3.ToPixel(tracker.BaseWidth + this.offsetX);
		for (int i = tracker.FirstIndex; i < this.columnLimit; i++)
		{
			object obj = tracker.Widths[i];
			if (obj != null)
			{
				num += ((ReadCursor)obj).Length;
			}
		}
		return num;
	}
	internal int MeasureHeight(NoteTracker tracker)
	{
		// Height is scaled by Scale[1] first. Only pages whose capacity is below threshold add
		// their scale, and the total is converted to pixels once at the end.
		double num = (tracker.BaseHeight + this.offsetY) * tracker.Scale[1];
		int count = tracker.Pages.Count;
		for (int i = 0; i < count; i++)
		{
			PageCacheStore page = tracker.Pages[i];
			if (page.capacity < this.threshold)
			{
				num += (double)page.scale;
			}
		}
		return UnitConverter3.ToPixel(num);
	}
	internal int ScaleX(NoteTracker tracker)
	{
		return UnitConverter3.ToOffset((double)this.widthBase * tracker.Scale[0]);
	}
	internal int ScaleY(NoteTracker tracker)
	{
		return UnitConverter3.ToOffset((double)this.heightBase * tracker.Scale[1]);
	}
	/// <summary>
	/// Only drops the layout reference; the copied numeric fields stay usable.
	/// </summary>
	public void Dispose()
	{
		this.source = null;
	}
}
