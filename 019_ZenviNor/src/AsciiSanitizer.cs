/*
 * Decodes bytes into an equal-length ASCII string, turning each byte outside 32–126 into a space;
 * null input returns false with empty text.
 */
using System.Text;

internal sealed class AsciiSanitizer : IBinaryTextParser
{
	public bool TryDecode(byte[] data, out string text)
	{
		text = string.Empty;
		if (data == null)
		{
			return false;
		}
		byte[] array = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			array[i] = ((data[i] >= 32 && data[i] <= 126) ? data[i] : (byte)32);
		}
		ASCIIEncoding encoding = new ASCIIEncoding();
		text = encoding.GetString(array);
		return true;
	}
}
