/// <summary>
/// Lazily loaded block holding a 16-bit version, a 16-bit length and that many data bytes. Each
/// getter calls EnsureLoaded first. Loading reads these fields from the block's offset, or resets
/// them to empty when the block is direct. Serialising a direct block writes the same fields back
/// and pads the result; other blocks defer to the base class.
/// </summary>
internal sealed class VersionedDataBlock : LazyBlock {
    private ushort version;
    private ushort length;
    private byte[] data;
    internal VersionedDataBlock(CodestreamSource source, uint tag, uint offset, uint size) : base(source, tag, offset, size) {
    }
    public static string GetDescription() {
        return StringTable.DecodeString(2109474982);
    }
    public ushort GetVersion() {
        EnsureLoaded();
        return version;
    }
    public ushort GetDataLength() {
        EnsureLoaded();
        return length;
    }
    public byte GetDataByte(ushort index) {
        EnsureLoaded();
        // Out-of-range indexes return 0. When length is 0, length - 1 is the int -1, so every
        // index returns 0.
        if (index > length - 1) {
            return 0;
        }
        return data[(int)index];
    }
    internal override void OnSave(BigEndianReader2 reader) {
        base.OnSave(reader);
    }
    internal override void OnLoad(BigEndianReader2 reader) {
        base.OnLoad(reader);
        // Only a block backed by the source is read from its offset; a direct block is reset to
        // version 0 with no data.
        if (!IsDirect()) {
            reader.SetPosition((long)GetOffset());
            version = reader.ReadUInt16Raw();
            length = reader.ReadUInt16Raw();
            data = new byte[(int)length];
            for (int i = 0; i < length; i++) {
                data[i] = reader.ReadByte();
            }
            return;
        }
        Reset();
    }
    internal override void ReadData(out byte[] bytes, out uint size, out uint checksum) {
        // A direct block is rebuilt from its fields in memory, and PadAndFinish derives the bytes,
        // size and checksum from that stream.
        if (IsDirect()) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try {
                BigEndianWriter writer = new BigEndianWriter((System.IO.Stream)stream, true);
                try {
                    writer.Write(version);
                    writer.Write(length);
                    for (int i = 0; i < length; i++) {
                        writer.Write(data[i]);
                    }
                    this.PadAndFinish(writer, stream, out bytes, out size, out checksum);
                    return;
                } finally {
                    ((System.IDisposable)writer).Dispose();
                }
            } finally {
                ((System.IDisposable)stream).Dispose();
            }
        }
        base.ReadData(out bytes, out size, out checksum);
    }
    private void Reset() {
        version = 0;
        length = 0;
        data = new byte[0];
    }
}
