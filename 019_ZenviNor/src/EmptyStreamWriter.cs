/*
 * A serializer whose write step ignores the header and writes nothing.
 */
using System.IO;

internal sealed class EmptyStreamWriter : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
	}
}
