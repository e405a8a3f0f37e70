/// <summary>
/// Builds record type 661 whose body is the text written by WriteNullableString, sized 4 plus 2
/// bytes per character.
/// </summary>
internal sealed class TextPacket : RecordBase3
{
	internal TextPacket(string text)
	{
		typeCode = 661;
		int length = text.Length;
		bodyBytes = new byte[4 + length * 2];
		int num = 0;
		num = BinaryCodec.WriteNullableString(bodyBytes, num, text);
	}
}
