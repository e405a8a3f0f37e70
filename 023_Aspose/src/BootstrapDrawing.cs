/// <summary>
/// Reads a fixed-layout image record header from the stream into a RenderState4 built from the
/// incoming record, reading each field in stream order. It then builds a HeaderSummary from the
/// collected values to read trailing metadata, and only then replaces the caller's record.
/// IndexedValue pairs an int index with a SubtableHeader and cannot be changed after construction.
/// </summary>
internal sealed class FileHeaderReader : ChunkHandler
{
    public FileHeaderReader()
    {
    }

    internal override bool Read(ref Record2 record, System.IO.Stream input)
    {
        // The record offset is taken as 8 bytes before the current position, so it includes bytes
        // the caller consumed before calling Read.
        long start = input.Position - 8L;
        // The reader is left undisposed, because disposing a BinaryReader would also close input.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(input);
        RenderState4 state = new RenderState4(record);
        // Every following read advances the stream, so this order must match the on-disk layout
        // exactly.
        state.SetSource((DisplayMode)new ChunkHeader().Read(reader));
        state.SetWidth(reader.ReadInt32());
        state.SetHeight(reader.ReadInt32());
        state.SetOffsetX(reader.ReadInt32());
        state.SetOffsetY(reader.ReadInt32());
        state.SetMask((RecordBody)new BodyReader().Read(reader));
        state.SetStride(reader.ReadInt32());
        state.SetDepth(reader.ReadInt32());
        state.SetPalette((ResourceData)new BinaryDataReader().Read(reader));
        state.SetAlpha((RecordBody)new BodyReader().Read(reader));
        state.SetTransform((TargetHandle)reader.ReadUInt32());
        state.SetFlags(reader.ReadUInt32());
        state.SetSequence(reader.ReadUInt32());
        state.SetChecksum(reader.ReadUInt32());
        state.SetTimestamp(reader.ReadUInt32());
        state.SetRetries(reader.ReadInt32());
        state.SetLimit(reader.ReadInt32());
        // The transform is cut to its low 16 bits, so 0x00012345 becomes 0x2345.
        HeaderSummary summary = new HeaderSummary(start, state.GetSize(), state.GetFlags(), state.GetSequence(), state.GetChecksum(), state.GetTimestamp(), (Extent)(ushort)(uint)state.GetTransform());
        state.SetMeta(summary.ReadMeta(reader));
        // The ref record is assigned only here, so an exception from any earlier read leaves the
        // caller's record unchanged.
        record = state;
        return true;
    }
}

internal sealed class IndexedValue
{
    private int index;
    private SubtableHeader value;
    
    internal IndexedValue(int d, SubtableHeader v)
    {
        this.index = d;
        this.value = v;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public SubtableHeader GetValue()
    {
        return this.value;
    }
}

[Marker]
internal sealed class Placeholder7
{
    public Placeholder7()
    {
    }
}
