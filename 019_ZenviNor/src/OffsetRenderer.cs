/*
 * Sends region fills to an ILayoutWriter after moving each region by a fixed offset. Width and
 * height stay the same.
 */
using ZenviNor;
using System;

internal sealed class OffsetRenderer : IRegionFiller
{
	private readonly ILayoutWriter writer;

	private Point offset;

	public OffsetRenderer(ILayoutWriter writer, Point offset)
	{
		this.writer = writer;
		this.offset = offset;
	}

	public void FillRegion(Rectangle region, int[] pixels, Point start, Point end)
	{
		// Left and top are clamped at zero: left 5 with offset −8 gives 0, not −3, which moves the
		// right edge.
		Rectangle shifted = new Rectangle(Math.Max(0, region.Left + offset.X), Math.Max(0, region.Top + offset.Y), region.Width, region.Height);
		writer.Layout(shifted, pixels);
	}
}
