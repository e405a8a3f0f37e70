/*
 * Decodes byte arrays into strings, using ByteStringCodec for code page 2 and otherwise a .NET
 * Encoding from CodePageResolver.bwin with 1252.
 */
using System.Text;

internal abstract class TextEncoding
{
	public abstract string GetString(byte[] bytes);

	public abstract string DecodeBytes(byte[] bytes);

	public abstract int ReadCount(int count);

	public static TextEncoding ForCodePage(int codePage)
	{
		if (codePage == 2)
		{
			return new ByteStringCodec();
		}
		int num = codePage;
		return new EncodingAdapter(Encoding.GetEncoding(CodePageResolver.bwin(num, 1252)));
	}
}
