/// <summary>
/// Stores three nullable settings, a signed start index plus an unsigned length and stride, with
/// plain getters and setters that do no checking.
/// </summary>
internal sealed class OptionalValues
{
	private int? startIndex;

	private uint? length;

	private uint? stride;

	public int? GetStartIndex()
	{
		return this.startIndex;
	}

	public void SetStartIndex(int? value)
	{
		this.startIndex = value;
	}

	public uint? GetLength()
	{
		return this.length;
	}

	public void SetLength(uint? value)
	{
		this.length = value;
	}

	public uint? GetStride()
	{
		return this.stride;
	}

	public void SetStride(uint? value)
	{
		this.stride = value;
	}
}
