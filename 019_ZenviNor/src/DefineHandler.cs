/*
 * Serializer whose Write2 writes nothing for any header or stream.
 */
using System.IO;

internal sealed class DefineHandler : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
    }
}
