/// <summary>
/// Reads a record header: a 16-bit owner, an ignored 16-bit field, and 32-bit index, flags and
/// size. It then seeks past size bytes.
/// </summary>
internal sealed class RecordStateReader
{
    public static RecordState3 Read(ImageWrapper2 image, System.IO.BinaryReader reader, DepthNode.ContainerKind kind, LoadOptions2 options)
    {
        RecordState3 state = new RecordState3(image);
        state.ApplyState(kind);
        state.SetSettings(options);
        state.SetOwner((OwnerRef)reader.ReadInt16());
        reader.ReadInt16();
        state.SetIndex(reader.ReadInt32());
        state.SetFlags(reader.ReadInt32());
        state.SetSize(reader.ReadInt32());
        // Skipping relative to the current position lets the next read start after this record's
        // payload. This needs a seekable stream.
        reader.BaseStream.Seek((long)state.GetSize(), System.IO.SeekOrigin.Current);
        return state;
    }
}
