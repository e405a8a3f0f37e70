/// <summary>
/// Mutable option bag: a byte array, a compression level starting at 4, and a flag, each with a
/// plain getter and setter.
/// </summary>
internal sealed class CodecOptions
{
	private byte[] data;

	private int compressionLevel = 4;

	private bool flag;

	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	public int GetCompressionLevel()
	{
		return compressionLevel;
	}

	public void SetCompressionLevel(int value)
	{
		compressionLevel = value;
	}

	public bool IsFlagSet()
	{
		return flag;
	}

	public void SetFlag(bool value)
	{
		flag = value;
	}
}
