/*
 * Wraps the incoming key in a StreamWrapper3, replaces the caller's reference with it through ref,
 * and always succeeds without reading the stream.
 */
using System.IO;

internal sealed class WrapperHandler : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey data, Stream stream)
	{
		StreamWrapper3 wrapper = new StreamWrapper3(data);
		data = wrapper;

		return true;
	}
}
