/// <summary>
/// Turns a string range into bytes by keeping each character's low eight bits; ToBytesTrimmed skips
/// the first and last character.
/// </summary>
internal static class AsciiBytes
{
	[MethodMarker]
	public static byte[] ToBytes(string text, int start, int length)
	{
		byte[] bytes = new byte[length];
		for (int i = start; i < start + length; i++)
		{
			bytes[i - start] = (byte)text[i];
		}
		return bytes;
	}

	[MethodMarker]
	public static byte[] ToBytes(string text)
	{
		return ToBytes(text, 0, text.Length);
	}

	[MethodMarker]
	public static byte[] ToBytesTrimmed(string text)
	{
		return ToBytes(text, 1, text.Length - 2);
	}
}
