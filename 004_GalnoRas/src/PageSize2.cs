/// <summary>
/// Handler with a width and a height in integer units, set by the constructor and changeable
/// through the set methods.
/// </summary>
internal sealed class PageSize2 : HandlerBase
{
	private int width;

	private int height;

	public PageSize2(int width, int height, DocumentFormat format, string name)
		: base(format, name)
	{
		SetWidth(width);
		SetHeight(height);
	}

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
