/// <summary>
/// Holds a width, height and byte array behind RasterSurface2's overrides, storing each value
/// without validation; the array is kept by reference, not copied.
/// </summary>
internal sealed class BlockRecord4 : RasterSurface2
{
	private byte[] data;

	private int width;

	private int height;

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsReady()
	{
		// Always false, whatever the stored fields hold.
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
		// Fixed format code of 255, independent of the stored data.
		return byte.MaxValue;
	}
}
