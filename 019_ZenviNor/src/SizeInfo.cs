/// <summary>
/// Stores width and height as two independent integers, and the setters accept any value, including
/// zero or negatives.
/// </summary>
internal sealed class SizeInfo : CounterBase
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
