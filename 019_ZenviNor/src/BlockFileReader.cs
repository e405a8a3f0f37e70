/*
 * Reads a length-prefixed block from a stream into a new CacheKey6 that wraps the caller's key.
 * The 32-bit length becomes the key id, and when it is nonzero ReadBlock gathers that many bytes
 * in bounded chunks as the key data.
 */
using System;
using System.IO;

internal sealed class BlockFileReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		CacheKey6 cacheKey = new CacheKey6(key);
		// The reader is not disposed, so the caller's stream stays open after the frame is read.
		BinaryReader binaryReader = new BinaryReader(stream);
		// ReadUInt32 throws EndOfStreamException when fewer than four bytes remain.
		uint length = binaryReader.ReadUInt32();
		cacheKey.SetKeyId(length);
		if (length > 0)
		{
			cacheKey.SetKeyData(ReadBlock(binaryReader, length));
		}
		key = cacheKey;
		return true;
	}

	private static byte[] ReadBlock(BinaryReader reader, uint length)
	{
		using (MemoryStream buffer = new MemoryStream())
		{
			uint remaining = length;
			while (remaining > 0)
			{
				// Chunks are capped at 81920 bytes, so a length of 200000 is read as 81920, 81920
				// and 36160. The cap fits in an int, so the cast cannot overflow.
				byte[] chunk = reader.ReadBytes((int)Math.Min(remaining, 81920u));
				// An empty chunk means the stream has ended, so the loop stops and returns the
				// shorter data read so far.
				if (chunk.Length == 0)
				{
					break;
				}
				buffer.Write(chunk, 0, chunk.Length);
				remaining -= (uint)chunk.Length;
			}
			return buffer.ToArray();
		}
	}
}
