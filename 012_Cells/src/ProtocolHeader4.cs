/// <summary>
/// Record with type code 2098 whose body starts with 4 bytes. When the pooled string exists,
/// BinaryCodec writes it after them, and the body reserves 2 bytes per character plus 4.
/// </summary>
internal sealed class ProtocolHeader4 : RecordBase3
{
	internal ProtocolHeader4()
	{
		typeCode = 2098;
		int size = 4;
		string text = StringPool.Lookup(-187908141);
		if (text != null)
		{
			size += text.Length * 2 + 4;
		}
		bodyBytes = new byte[size];
		int position = 4;
		if (text != null)
		{
			position = BinaryCodec.WriteString(bodyBytes, position, text);
		}
	}
}
