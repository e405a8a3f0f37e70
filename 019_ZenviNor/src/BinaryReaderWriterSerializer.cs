/*
 * Reads and writes a flags record as a packed style handle followed by three 32-bit integers
 * (flags, index, count). Read builds a new FlagsState and replaces the caller's entity with it, so
 * the write order must match the read order field for field.
 */
using System.IO;

internal sealed class BinaryReaderWriterSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
    {
        FlagsState state = new FlagsState(entity);
        state.SetStyle(PackedHandleSerializer.ReadPackedHandle(reader));
        state.SetFlags(reader.ReadInt32());
        state.SetIndex(reader.ReadInt32());
        state.SetCount(reader.ReadInt32());
        entity = state;
        return true;
    }

    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
    {
        FlagsState state = entity as FlagsState;
        PackedHandleSerializer.WritePackedHandle(state.GetStyle(), writer);
        writer.Write(state.GetFlags());
        writer.Write(state.GetIndex());
        writer.Write(state.GetCount());
        // After the fields are written, the resource holder's image resource is set to
        // CodecKind.None.
        resources.ImageResource = CodecKind.None;
    }
}
