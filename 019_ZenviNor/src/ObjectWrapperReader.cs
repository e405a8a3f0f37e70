/*
 * Reads nothing from the stream: it replaces the header with an ObjectWrapper2 built from it and
 * reports success.
 */
using System.IO;
internal sealed class ObjectWrapperReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		ObjectWrapper2 wrapper = new ObjectWrapper2(header);
		header = wrapper;
		return true;
	}
}
