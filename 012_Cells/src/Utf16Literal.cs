/// <summary>
/// A type-551 record whose body is the text, sized 4 + 2 × length bytes.
/// </summary>
internal sealed class Utf16Literal : RecordBase3
{
	internal Utf16Literal(string text)
	{
		this.typeCode = 551;
		this.bodyBytes = new byte[4 + text.Length * 2];
		int num = 0;
		num = BinaryCodec.WriteNullableString(this.bodyBytes, num, text);
	}
}
