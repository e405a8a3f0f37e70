/*
 * Writes nothing, so a header passed through it adds no bytes to the stream.
 */
using System.IO;

internal sealed class NullStreamWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
    }
}
