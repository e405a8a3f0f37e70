/// <summary>
/// Reads a header from a big-endian reader: a four-byte tag checked against one fixed value, a
/// table offset, two single bytes, a skipped 16-bit field and five 32-bit offsets. Each nonzero
/// offset is relative to the header start and leads to one section, which is read into its own
/// target; a zero offset means that section is skipped.
/// </summary>
internal class LayerInfoReader : ResourceReaderBase {
    public LayerInfoReader() {
    }
    public override void ReadFrom(BigEndianReader3 reader) {
        long start = reader.GetStreamPosition();
        this.source = (ChunkType2) reader.ReadUInt32BigEndian();
        this.ValidateSignature();
        this.tableOffset = reader.ReadUInt32BigEndian();
        this.yex = reader.ReadByte();
        this.yey = reader.ReadByte();
        // Read only to advance past these two bytes to the offset array.
        reader.ReadUInt16BigEndian();
        // Offsets are measured from the header start; for example, start 100 and offset 32 seek to
        // 132.
        uint[] offsets = reader.ReadUInt32Array(5);
        if (offsets[0] != 0) {
            reader.SetStreamPosition(start + offsets[0]);
            ReadBlocks(this.yfi(), reader);
        }
        if (offsets[1] != 0) {
            reader.SetStreamPosition(start + offsets[1]);
            // This section is twelve 16.16 fixed-point values.
            this.yfg(reader.ReadFixedPoint16x16(12));
        }
        if (offsets[2] != 0) {
            reader.SetStreamPosition(start + offsets[2]);
            ReadBlocks(this.yfh(), reader);
        }
        if (offsets[3] != 0) {
            reader.SetStreamPosition(start + offsets[3]);
            ColorLookupTable table = this.yfg((byte) 0, (byte) 0);
            table.Read(reader);
        }
        if (offsets[4] != 0) {
            reader.SetStreamPosition(start + offsets[4]);
            ReadBlocks(this.yfg(), reader);
        }
    }
    protected override void ValidateSignature() {
        // Any other tag throws CodecException5 before anything else is read.
        if (this.source != (ChunkType2) 1833058592) {
            throw new CodecException5();
        }
    }
    /// <summary>
    /// The target array's length sets how many blocks are read, so the arrays returned by yfi(),
    /// yfh() and yfg() must already have the right size.
    /// </summary>
    private static void ReadBlocks(BlockEntry[] blocks, BigEndianReader3 reader) {
        for (byte index = 0; index < blocks.Length; index++) {
            long position = reader.GetStreamPosition();
            ChunkType2 type = (ChunkType2) reader.ReadUInt32BigEndian();
            // Rewinds after peeking at the type, so the created block's own kdn read starts at its
            // tag.
            reader.SetStreamPosition(position);
            // Only two block types are accepted; any other throws NotSupportedException and leaves
            // the remaining entries unread.
            switch (type) {
                case (ChunkType2)1668641398:
                case (ChunkType2)1885434465:
                break;
                default:
                throw new System.NotSupportedException(StringTable.DecodeString(2109583547));
            }
            blocks[index] = (BlockEntry) FontTableReader2.Create(type);
            blocks[index].kdn(reader);
        }
    }
}
