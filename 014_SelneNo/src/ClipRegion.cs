/*
 * Holds a rectangle together with an index array, both fixed at construction.
 */
using SelneNo;

internal sealed class ClipRegion
{
	private readonly Rectangle bounds;

	private readonly int[] indices;

	public ClipRegion(Rectangle bounds, int[] indices)
	{
		this.bounds = bounds;
		this.indices = indices;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public int[] GetIndices()
	{
		return indices;
	}
}
