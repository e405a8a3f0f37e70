/*
 * Write2 writes nothing to the stream, whatever packet header it receives.
 */
using System.IO;

internal sealed class NullRecordWriter : ValueSerializer3 {
    internal override void Write2(PacketHeader3 packetHeader, Stream stream) {
    }
}
