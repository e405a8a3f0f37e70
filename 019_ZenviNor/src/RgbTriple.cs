/// <summary>
/// Mutable holder of three int color channels; setters store any int, with no clamping to a byte
/// range.
/// </summary>
internal sealed class RgbTriple
{
	private int red;

	private int green;

	private int blue;

	public int GetRed()
	{
		return red;
	}

	public void SetRed(int red_)
	{
		red = red_;
	}

	public int GetGreen()
	{
		return green;
	}

	public void SetGreen(int green_)
	{
		green = green_;
	}

	public int GetBlue()
	{
		return blue;
	}

	public void SetBlue(int blue_)
	{
		blue = blue_;
	}
}
