/// <summary>
/// A pair of integers that is fixed from outside: the constructor sets width and height through
/// private setters, and only the getters are public.
/// </summary>
internal sealed class IntPair : ProfileBindingBase
{
	public int Width()
	{
		return this.width;
	}

	private void SetWidth(int value)
	{
		this.width = value;
	}

	public IntPair(int width, int height)
	{
		this.SetWidth(width);
		this.SetHeight(height);
	}

	public int Height()
	{
		return this.height;
	}

	private void SetHeight(int value)
	{
		this.height = value;
	}

	private int width;

	private int height;
}
