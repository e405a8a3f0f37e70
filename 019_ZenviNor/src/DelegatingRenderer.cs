/*
 * Forwards every region fill request unchanged to the filler given at construction, adding no
 * behavior of its own.
 */
using ZenviNor;

internal sealed class DelegatingRenderer : IRegionFiller
{
	private readonly IRegionFiller inner;

	public DelegatingRenderer(IRegionFiller filler)
	{
		inner = filler;
	}

	public void FillRegion(Rectangle rectangle, int[] values, Point start, Point end)
	{
		inner.FillRegion(rectangle, values, start, end);
	}
}
