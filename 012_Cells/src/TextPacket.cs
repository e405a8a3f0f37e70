internal sealed class TextPacket : RecordBase3
{
	internal TextPacket(string text)
	{
		cagp = 661;
		int length = text.Length;
		// Four header bytes plus two per character; "abc" takes 10 bytes.
		cago = new byte[4 + length * 2];
		int num = 0;
		num = BinaryCodec.WriteNullableString(cago, num, text);
	}
}
