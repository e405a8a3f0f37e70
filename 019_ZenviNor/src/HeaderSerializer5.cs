/*
 * Reads and writes a PacketState record in this order: a sequence number, four ints giving the
 * block's offset, size, packed offset and packed size, a header entry, and then the block itself.
 * Write emits the fields in the order Read consumes them.
 */
using System.IO;

internal sealed class HeaderSerializer5 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 item, BinaryReader reader, DecoderTables3 tables)
    {
        // Read is entered with 8 bytes of the record already consumed, so the record's start is
        // taken 8 bytes back and passed to the block.
        long startPosition = reader.BaseStream.Position - 8;
        PacketState packet = new PacketState(item);
        packet.Sequence = reader.ReadInt32();
        int offset = reader.ReadInt32();
        int size = reader.ReadInt32();
        int packedOffset = reader.ReadInt32();
        int packedSize = reader.ReadInt32();
        IndexedShape2 header = DataSerializer2.ReadEntry(reader);
        packet.Header = header;
        BlockRecord2 block = new BlockRecord2(startPosition, packet.GetCount(), offset, size, packedOffset, packedSize, ChunkFlags.None);
        packet.Payload = block.ReadBlock(reader);
        item = packet;
        return true;
    }

    public override void Write(ImageWrapper2 item, BinaryWriter writer, ResourceHolder7 resources)
    {
        PacketState packet = item as PacketState;
        writer.Write(packet.Sequence);
        int headerSize = DataSerializer2.GetEntrySize(packet.Header);
        int offset;
        int size;
        int packedOffset;
        int packedSize;
        // The 16 covers the four layout ints written next. With the stream at 100 after the
        // sequence and a 20-byte header, the value passed is 8 + 100 + 16 + 20 = 144.
        BlockRecord2.ComputeLayout(8 + (int)writer.BaseStream.Position + 16 + headerSize, packet.Payload, out offset, out size, out packedOffset, out packedSize);
        writer.Write(offset);
        writer.Write(size);
        writer.Write(packedOffset);
        writer.Write(packedSize);
        DataSerializer2.WriteEntry(writer, packet.Header);
        BlockRecord2.WriteBlock(writer, packet.Payload, offset, packedOffset);
    }
}
