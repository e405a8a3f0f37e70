using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class ChunkReader
{
	public static IEnumerable<string> ReadChunks(this Stream stream, Encoding encoding, int bufferSize = 8192)
	{
		byte[] bytes = new byte[bufferSize];
		int read;
		while ((read = stream.Read(bytes, 0, bufferSize)) > 0)
		{
			yield return encoding.GetString(bytes, 0, read);
		}
	}
}
