/// <summary>
/// A RecordBase3 record carrying a ushort tag and three byte arrays. The accessors store and return
/// the arrays by reference, and each array stays null until its setter is called.
/// </summary>
internal sealed class PacketBuffers : RecordBase3
{
	private ushort tag;

	private byte[] pixels;

	private byte[] indices;

	private byte[] colors;

	internal ushort GetTag()
	{
		return tag;
	}

	internal void SetTag(ushort value)
	{
		tag = value;
	}

	internal byte[] GetPixels()
	{
		return pixels;
	}

	internal void SetPixels(byte[] value)
	{
		pixels = value;
	}

	internal byte[] GetIndices()
	{
		return indices;
	}

	internal void SetIndices(byte[] value)
	{
		indices = value;
	}

	internal byte[] GetColors()
	{
		return colors;
	}

	internal void SetColors(byte[] value)
	{
		colors = value;
	}
}
