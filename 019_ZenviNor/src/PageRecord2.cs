/// <summary>
/// Keeps a width, height and byte array for RasterSurface2's overrides exactly as set, with no
/// checks; the array is stored by reference.
/// </summary>
internal sealed class PageRecord2 : RasterSurface2
{
	private byte[] data;

	private int width;

	private int height;

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsReady()
	{
		// Constant false, unaffected by width, height or data.
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetWidth()
	{
		return width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetWidth(int value)
	{
		width = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetHeight()
	{
		return height;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void __n7ad3cee5585f69aca8decce8(int value)
	{
		height = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte[] GetData()
	{
		return data;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetData(byte[] value)
	{
		data = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte GetFormat()
	{
		// Returns 255 no matter what data is stored.
		return byte.MaxValue;
	}
}
