/// <summary>
/// Holds a position and a size as four floats, stored by the constructor exactly as given.
/// </summary>
internal struct FloatRectangle
{
	private float x;
	private float y;
	private float width;
	private float height;

	public FloatRectangle(float x, float y, float width, float height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}
