/*
 * Wraps the header in a new PixelOffsetModeHolder without reading the stream, and always returns
 * true.
 */
using System.IO;

internal sealed class StreamWrapper5 : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		PixelOffsetModeHolder holder = new PixelOffsetModeHolder(header);
		header = holder;
		return true;
	}
}
