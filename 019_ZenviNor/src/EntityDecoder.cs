/// <summary>
/// Decodes a blob of exactly two bytes as a big-endian 16-bit value in a short record. Any other
/// length throws, carrying that record.
/// </summary>
[StringValue]
internal sealed class EntityDecoder : IBlobDecoder
{
	public int GetVersion()
	{
		return 1047;
	}

	public BinaryRecord Decode(byte[] data)
	{
		ShortRecord4 record = new ShortRecord4();
		if (data.Length != 2)
		{
			throw new PsdErrorWrapper(ResourceStrings2.GetString(-923773450), record);
		}
		record.SetShortValue(BigEndianConverter.ReadInt16BigEndian(data, 0));
		return record;
	}
}
