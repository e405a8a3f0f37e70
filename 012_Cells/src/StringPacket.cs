/// <summary>
/// Record type 5097 whose body is 8 + 2n bytes, with the text written starting at offset 4.
/// </summary>
internal sealed class StringPacket : RecordBase3
{
	internal StringPacket(string txt)
	{
		this.typeCode = 5097;
		int size = 8 + txt.Length * 2;
		this.bodyBytes = new byte[size];
		BinaryCodec.WriteString(this.bodyBytes, 4, txt);
	}
}
