/*
 * Pairs a rectangle with an array of long values, both fixed at construction and returned as
 * stored, with no check that their sizes agree.
 */
using SelneNo;

internal sealed class BoundedBuffer2
{
	private readonly Rectangle bounds;
	private readonly long[] values;
	public BoundedBuffer2(Rectangle bounds, long[] values)
	{
		this.bounds = bounds;
		this.values = values;
	}

	public Rectangle GetBounds()
	{
		return this.bounds;
	}

	public long[] GetValues()
	{
		return this.values;
	}
}
