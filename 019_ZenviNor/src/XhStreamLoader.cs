/*
 * Wraps the incoming packet in a ClipPathRecord without reading the stream.
 */
using System.IO;

internal sealed class XhStreamLoader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 packet, Stream stream)
	{
		ClipPathRecord record = new ClipPathRecord(packet);
		packet = record;
		return true;
	}
}
