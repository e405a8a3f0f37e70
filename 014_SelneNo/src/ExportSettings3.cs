/// <summary>
/// Holds raw pixel bytes with a width and height through plain get/set overrides of RawPixelSource;
/// dimensions start at 195 by 47 and the pixel array starts null.
/// </summary>
internal sealed class ExportSettings3 : RawPixelSource
{
	private byte [] pixelData;
	private int width = 195;
	private int height = 47;

	public override int GetWidth()
	{
		return width;
	}

	public override void SetWidth(int value)
	{
		width = value;
	}

	public override int GetHeight()
	{
		return height;
	}

	public override void SetHeight(int value)
	{
		height = value;
	}

	public override byte [] GetPixelData()
	{
		return pixelData;
	}

	public override void SetPixelData(byte [] value)
	{
		this.pixelData = value;
	}
}
