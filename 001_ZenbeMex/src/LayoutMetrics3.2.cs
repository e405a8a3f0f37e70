/*
 * Base layout engine that measures with the axes swapped: MeasureHeight reads a size's Width and
 * MeasureWidth its Height. Layout forwards heights or extents to the target, and the anchors come
 * from the key by op code.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class LayoutMetrics3 : LayoutEngine2
{
	protected LayoutMetrics3()
	{
	}

	public override float MeasureHeight(SizeF size)
	{
		return size.Width;
	}

	public override float MeasureWidth(SizeF size)
	{
		return size.Height;
	}

	public override void Layout(ItemKey key, SizeF size, LayoutTarget target)
	{
		target.ApplyHeight(size.Height, key);
	}

	public override void Layout(ItemKey key, float extent, LayoutTarget target)
	{
		target.ApplyExtent(extent, key);
	}

	public override AnchorPoint GetLayout(ItemKey key)
	{
		return key.GetAnchor(OpCode3.Layout);
	}

	public override AnchorPoint GetBounds(ItemKey key)
	{
		return key.GetAnchor(OpCode3.Bounds);
	}

	public override SizeF ComputeSize(float width, float height)
	{
		return new SizeF(width, height);
	}

	/// <summary>
	/// Offsets an item of the given height inside area.Height by alignment. With area 100 and
	/// height 40, Top gives 0, Center 30 and Bottom 60; any other alignment throws.
	/// </summary>
	public override float ComputeOffset(float height, SizeF area, FlagSet19 flags, FileFormat alignment)
	{
		switch (alignment)
		{
		case FileFormat.Top:
			return 0f;
		case FileFormat.Center:
			return (area.Height - height) / 2f;
		case FileFormat.Bottom:
			return area.Height - height;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076764667));
		}
	}
}
