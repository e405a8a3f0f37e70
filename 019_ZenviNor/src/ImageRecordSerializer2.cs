/// <summary>
/// Reads and writes an image record as six Int32 fields (priority, owner, width, height, planes,
/// bpp) followed by a block handled by BlockRecord2. Read wraps the incoming record in a
/// RoutingEntry and hands it back through the ref parameter. Write recomputes the four layout
/// fields from the target rather than reusing stored values.
/// </summary>
internal sealed class ImageRecordSerializer2 : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 record, System.IO.BinaryReader reader, DecoderTables3 tables) {
        // Steps back 8 bytes from the position before any field is read, and passes the result to
        // BlockRecord2 as the record's start.
        long streamPosition = reader.BaseStream.Position - 8L;
        RoutingEntry entry = new RoutingEntry(record);
        entry.SetPriority(reader.ReadInt32());
        entry.SetOwner((Brush2)reader.ReadInt32());
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        int planes = reader.ReadInt32();
        int bpp = reader.ReadInt32();
        BlockRecord2 block = new BlockRecord2(streamPosition, entry.GetCount(), width, height, planes, bpp, (ChunkFlags)entry.GetOwner());
        entry.SetTarget(block.ReadBlock(reader));
        record = entry;
        return true;
    }
    public override void Write(ImageWrapper2 record, System.IO.BinaryWriter writer, ResourceHolder7 resources) {
        RoutingEntry entry = new RoutingEntry(record);
        writer.Write(entry.GetPriority());
        writer.Write((int)entry.GetOwner());
        int width;
        int height;
        int planes;
        int bpp;
        // The offset is 8 plus the current position plus 16. The 16 covers the four Int32 layout
        // fields still to be written, and the 8 matches the 8-byte step back in Read.
        BlockRecord2.ComputeLayout(8 + (int)writer.BaseStream.Position + 16, entry.GetTarget(), out width, out height, out planes, out bpp);
        writer.Write(width);
        writer.Write(height);
        writer.Write(planes);
        writer.Write(bpp);
        BlockRecord2.WriteBlock(writer, entry.GetTarget(), width, planes);
    }
}
