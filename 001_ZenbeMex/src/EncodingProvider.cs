/*
 * Supplies the code page 1252 encoding for non-Unicode text and a UTF-16 (code page 1200) encoding
 * with custom fallbacks for Unicode text.
 */
using System.Text;

internal static class EncodingProvider
{
	private static readonly Encoding compEnc;
	private static readonly Encoding looksLike;

	static EncodingProvider()
	{
		looksLike = Encoding.GetEncoding(1252);
		compEnc = Encoding.GetEncoding(1200, new StringEncoderFallback(), new StringDecoderFallback(StringTable2.Lookup(-2076808866)));
	}

	internal static Encoding GetEncoding(bool isUnicode)
	{
		if (!isUnicode)
		{
			return looksLike;
		}
		return compEnc;
	}

	internal static int GetByteCount(string text)
	{
		// Counts one extra character: "abc" gives 4 characters and 8 bytes.
		return GetCharCount(text) * 2;
	}

	internal static int GetCharCount(string text)
	{
		return text.Length + 1;
	}
}
