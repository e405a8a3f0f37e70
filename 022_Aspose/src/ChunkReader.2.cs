using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class ChunkReader
{
	public static IEnumerable<string> ReadChunks(this Stream stream, Encoding encoding, int bufferSize = 8192)
	{
		byte[] bytes = new byte[bufferSize];
		Decoder decoder = encoding.GetDecoder();
		char[] chars = new char[encoding.GetMaxCharCount(bufferSize)];
		int read;
		while ((read = stream.Read(bytes, 0, bufferSize)) > 0)
		{
			yield return new string(chars, 0, decoder.GetChars(bytes, 0, read, chars, 0));
		}
		int charsLeft = decoder.GetChars(bytes, 0, 0, chars, 0, true);
		if (charsLeft > 0)
		{
			yield return new string(chars, 0, charsLeft);
		}
	}
}
