/*
 * Writes a record in this order: header, frame, bounds, sizes, flags, mask, tag, stamp, kind and
 * extra. A BlockEntry built from several of those values then writes the image.
 */
using System.IO;

internal sealed class RecordWriter4 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey obj, BinaryWriter writer)
    {
        // Taken before the header is written, so BlockEntry receives the record's starting offset.
        long position = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(obj, writer);
        RecordState2 state = (RecordState2)obj;
        new BrushWriter2().WriteTo(writer, state.GetFrame());
        writer.Write(state.GetLeft());
        writer.Write(state.GetTop());
        writer.Write(state.GetRight());
        writer.Write(state.GetBottom());
        writer.Write(state.GetWidthValue());
        writer.Write(state.GetHeightValue());
        writer.Write(state.GetFlags());
        writer.Write(state.GetMaskValue());
        writer.Write(state.GetTag());
        writer.Write(state.GetStamp());
        writer.Write((uint)state.GetKind());
        writer.Write(state.GetExtra());
        // The kind passes through uint to ushort, keeping only its low 16 bits; for example,
        // 0x10003 becomes 3.
        new BlockEntry(position, state.GetRevision(), state.GetFlags(), state.GetMaskValue(), state.GetTag(), state.GetStamp(), (ParameterMode)(ushort)(uint)state.GetKind()).WriteEntry(writer, state.GetImage());
        return true;
    }
}
