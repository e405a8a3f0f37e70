/// <summary>
/// Reports a fixed BlendMode value and returns the first element of edsc().
/// </summary>
internal sealed class BufferFirstByteReader : StyleNodeBase
{
	internal override BlendMode GetPropertyValue()
	{
		return BlendMode.Skdcgkerkbh;
	}

	internal byte ReadFirstByte()
	{
		return this.edsc()[0];
	}
}
