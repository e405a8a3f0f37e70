/// <summary>
/// Holds a mutable width and height pair for an EntityAppearance, read and written through plain
/// getter and setter methods.
/// </summary>
internal sealed class Dimensions : EntityAppearance
{
	private int width;

	private int height;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}
}
