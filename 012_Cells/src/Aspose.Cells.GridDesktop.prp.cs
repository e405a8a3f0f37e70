/// <summary>
/// Maps text to bytes one character per byte: ToBytes keeps only each char's low 8 bits, and
/// ToLatin1String turns each stored byte back into the char with the same code, 0 to 255.
/// </summary>
internal sealed class ByteStringEncoding : ByteEncodingBase
{
	private static byte[] ToBytes(string text)
	{
		byte[] array = new byte[text.Length];
		for (int num = 0; num != text.Length; num++)
		{
			array[num] = (byte)text[num];
		}
		return array;
	}

	public string ToLatin1String()
	{
		char[] array = new char[bytes.Length];
		for (int num = 0; num != array.Length; num++)
		{
			array[num] = (char)(bytes[num] & 255);
		}
		return new string(array);
	}
}
