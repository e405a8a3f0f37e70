/*
 * Wraps a region filler so that each fill is followed by a layout pass over the same bounds and
 * pixels. If the inner filler holds a value, that value is saved first and put back if drawing
 * throws.
 */
using ZenviNor;

internal sealed class DrawGuard : IRegionFiller
{
	private readonly ILayoutWriter layoutWriter;

	private readonly IRegionFiller innerFiller;

	public DrawGuard(ILayoutWriter layoutWriter, IRegionFiller innerFiller)
	{
		this.layoutWriter = layoutWriter;
		this.innerFiller = innerFiller;
	}

	public void FillRegion(Rectangle bounds, int[] pixels, Point start, Point end)
	{
		if (!(innerFiller is IValueHolder))
		{
			DrawInner(bounds, pixels, start, end);
			return;
		}
		IValueHolder holder = (IValueHolder)innerFiller;
		object savedValue = holder.GetValue();
		try
		{
			DrawInner(bounds, pixels, start, end);
		}
		catch
		{
			// The value is restored only on failure; a successful fill keeps any change. If the
			// fill throws, the layout pass never runs.
			holder.SetValue(savedValue);
			throw;
		}
	}

	public void DrawInner(Rectangle bounds, int[] pixels, Point start, Point end)
	{
		innerFiller.FillRegion(bounds, pixels, start, end);
		layoutWriter.Layout(bounds, pixels);
	}
}
