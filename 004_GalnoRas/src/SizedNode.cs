/// <summary>
/// Adds a width and a height to the format and name kept by the base handler. Both can be changed
/// later and are not range-checked.
/// </summary>
internal sealed class SizedNode : HandlerBase
{
	private int width;
	private int height;

	public SizedNode(DocumentFormat format, string name, int width, int height)
		: base(format, name)
	{
		SetHeight(height);
		SetWidth(width);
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
