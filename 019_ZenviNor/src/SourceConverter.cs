/*
 * Wraps the key in a SourceWrapper3, never reads the stream, and always succeeds.
 */
using System.IO;

internal sealed class SourceConverter : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		SourceWrapper3 wrapper = new SourceWrapper3(key);
		key = wrapper;
		return true;
	}
}
