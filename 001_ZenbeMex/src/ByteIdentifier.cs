/// <summary>
/// Wraps a CategoryFilter value and renders it as a looked-up prefix followed by its first byte,
/// formatted with a looked-up pattern.
/// </summary>
internal sealed class ByteIdentifier : CategoryFilter
{
	public ByteIdentifier(int value) : base(value)
	{
	}
	public ByteIdentifier(CategoryFilter source) : base(source.GetBytes(), source.GetCategory())
	{
	}
	public override string ToString()
	{
		byte[] bytes = this.GetBytes();
		return StringTable.Get(1245984410) + (bytes[0] & 255).ToString(StringTable.Get(1247031785));
	}
}
