/*
 * Writes nothing for a header, so the stream is left as it was.
 */
using System.IO;

internal sealed class NullWriter : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
	}
}
