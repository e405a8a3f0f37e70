/*
 * Serializes a fill-path record by writing the value from its GetKey to the stream through a
 * BinaryWriter.
 */
#nullable disable
using System.IO;

#nullable enable

internal sealed class BrtRecordWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream) => new BinaryWriter(stream).Write(((FillPathRecord) (object) header).GetKey());
}
