/// <summary>
/// Holds an unsigned and a signed 16-bit value, read from a FontReader in that order and written
/// back in the same order.
/// </summary>
internal struct IndexPair
{
	internal ushort unsignedPart;
	internal short  signedPart;
	internal IndexPair(ushort unsignedValue, short signedValue)
	{
		unsignedPart = unsignedValue; signedPart = signedValue;
	}
	internal IndexPair(FontReader reader)
	{
		unsignedPart = reader.ReadUInt16();
		signedPart = reader.ReadInt16();
	}
	internal void WriteTo(BigEndianWriter2 writer)
	{
		writer.WriteInt16(unsignedPart);
		writer.WriteInt16(signedPart);
	}
}
