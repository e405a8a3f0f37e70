/// <summary>
/// Holds raster width, height and pixel bytes as plain fields with no checks. The setters store
/// values as given, and GetPixelData returns the same array reference that was stored. IsLoaded
/// always reports false, and GetBitDepth always reports 255, whatever data is stored.
/// </summary>
internal sealed class ByteChunk2 : RasterSourceBase
{
	private byte[] pixelData;
	private int width;
	private int height;
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsLoaded()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetWidth()
	{
		return this.width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetWidth(int value)
	{
		width = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetHeight()
	{
		return this.height;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetHeight(int value)
	{
		height = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte[] GetPixelData()
	{
		return this.pixelData;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetPixelData(byte[] value)
	{
		pixelData = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte GetBitDepth()
	{
		return 255;
	}
}
