/// <summary>
/// Decodes a blob for the number GetVersion reports, 1044, into a ContentRecord. The record holds
/// the big-endian 32-bit integer in the first four bytes, and any later bytes are ignored. Input
/// shorter than four bytes raises PsdErrorWrapper.
/// </summary>
[StringValue]
internal sealed class HeaderParser5 : IBlobDecoder
{
	public int GetVersion()
	{
		return 1044;
	}

	public BinaryRecord Decode(byte[] data)
	{
		ContentRecord record = new ContentRecord();
		if (data.Length < 4)
		{
			throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774540), record);
		}
		record.SetValue(BigEndianConverter.ReadInt32BigEndian(data, 0));
		return record;
	}
}
