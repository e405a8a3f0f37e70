/// <summary>
/// Fills an OptionalValue&lt;long&gt; from the filter state's reader. Encode reads an unsigned
/// 16-bit value, EncodeWithQuality reads an unsigned 32-bit value only when c is 1, and
/// EncodeWithTag does nothing.
/// </summary>
internal sealed class LongValueReader : IEncoder<OptionalValue<long>>
{
	public LongValueReader(){}
	public void EncodeWithTag(StreamFilterState a, OptionalValue<long> b, ushort c){}
	public void Encode(StreamFilterState a, OptionalValue<long> b)
	{
		b.SetValue(a.GetReader().ReadUInt16());
	}

	public void EncodeWithQuality(StreamFilterState a, OptionalValue<long> b, byte c, int g)
	{
		if (c == 1)
		{
			b.SetValue(a.GetReader().ReadUInt32());
		}
	}
}
