/*
 * Fills a byte array of exactly the requested length by pulling chunks from the source; unused
 * bytes of the last chunk are dropped, and a null or empty chunk throws EndOfStreamException.
 */
using System;
using System.IO;

internal abstract class ByteReaderBase
{
	public static byte[] ReadBytes(ByteSource6 source, int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count");
		}
		byte[] result = new byte[count];
		int offset = 0;
		while (offset < count)
		{
			byte[] chunk = source.ReadChunk();
			if (chunk == null || chunk.Length == 0)
			{
				throw new EndOfStreamException();
			}
			int length = Math.Min(chunk.Length, count - offset);
			Array.Copy(chunk, 0, result, offset, length);
			offset += length;
		}
		return result;
	}
}
