/*
 * Decodes a blob into a ScalarRecord: a big-endian Int32 from bytes 0–3 and a big-endian double
 * from bytes 4–11.
 */
using System.Runtime.CompilerServices;

[StringValue]
internal sealed class HeaderParser3 : IBlobDecoder
{
	[SpecialName]
	public int GetVersion()
	{
		return 1064;
	}

	public BinaryRecord Decode(byte[] data)
	{
		ScalarRecord record = new ScalarRecord();
		// Twelve bytes cover the 4-byte integer plus the 8-byte double; shorter input throws.
		if (data.Length < 12)
		{
			throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774408), record);
		}
		record.SetIntValue(BigEndianConverter.ReadInt32BigEndian(data, 0));
		record.SetDoubleValue(BigEndianConverter.ReadDoubleBigEndian(data, 4));
		return record;
	}
}
