/// <summary>
/// Extends SizeBase with a width and height that anyone can read but only the assembly can set; the
/// copy constructor takes the position from other.aoyy() and other.aoyz() and passes it to the
/// base.
/// </summary>
internal sealed class Dimensions : SizeBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int width;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int height;

	public Dimensions()
	{
	}

	public Dimensions(int x, int y, int width, int height)
		: base(x, y)
	{
		Width(width);
		Height(height);
	}

	public Dimensions(Dimensions other)
		: this(other.aoyy(), other.aoyz(), other.Width(), other.Height())
	{
	}

	public int Width()
	{
		return width;
	}

	internal void Width(int value)
	{
		width = value;
	}

	public int Height()
	{
		return height;
	}

	internal void Height(int value)
	{
		height = value;
	}
}
