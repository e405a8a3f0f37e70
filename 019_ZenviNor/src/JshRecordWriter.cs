/*
 * Serializes a graphics-state restore record by writing its state index to the stream through a
 * BinaryWriter.
 */
#nullable disable
using System.IO;

#nullable enable

internal sealed class JshRecordWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        GraphicsStateRestore restoreRecord = (GraphicsStateRestore) (object) header;
        new BinaryWriter(stream).Write(restoreRecord.GetStateIndex());
    }
}
