/*
 * Holds a rectangle and an int array together, set in the constructor and replaceable through
 * setters, with no check tying one to the other.
 */
using SelneNo;

internal sealed class TileInfo
{
	public TileInfo(int[] array, Rectangle rectangle)
	{
		this.SetBounds(rectangle);
		this.SetData(array);
	}

	public Rectangle GetBounds()
	{
		return this.bounds;
	}

	public void SetBounds(Rectangle rectangle)
	{
		this.bounds = rectangle;
	}

	public int[] GetData()
	{
		return this.data;
	}

	public void SetData(int[] array)
	{
		this.data = array;
	}

	private Rectangle bounds;

	private int[] data;
}
