/// <summary>
/// Reads one color-table record into a new RecordState2 built from the incoming key. It reads a
/// frame, six 32-bit integers, six 32-bit unsigned values and then an image payload, and replaces
/// the key with the populated state.
/// </summary>
internal sealed class ColorTableRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader;
        RecordState2 state;

        // The record is taken to begin 8 bytes before the current position, and that offset is
        // what the image block receives.
        long startPosition = stream.Position - 8L;
        reader = new System.IO.BinaryReader(stream);
        state = new RecordState2(key);

        state.SetFrame(new QuadIntReader().ReadEntity(reader));
        state.SetLeft(reader.ReadInt32());
        state.SetTop(reader.ReadInt32());
        state.SetRight(reader.ReadInt32());
        state.SetBottom(reader.ReadInt32());
        state.SetWidthValue(reader.ReadInt32());
        state.SetHeightValue(reader.ReadInt32());
        state.SetFlags(reader.ReadUInt32());
        state.SetMaskValue(reader.ReadUInt32());
        state.SetTag(reader.ReadUInt32());
        state.SetStamp(reader.ReadUInt32());
        state.SetKind((DibColorUsage)reader.ReadUInt32());
        state.SetExtra(reader.ReadUInt32());
        // The block gets the revision and the four flag values already read, with the kind
        // narrowed to 16 bits, so these reads must come first.
        DibImageBlock block = new DibImageBlock(startPosition, state.GetRevision(), state.GetFlags(), state.GetMaskValue(), state.GetTag(), state.GetStamp(), (ParameterMode)(ushort)state.GetKind());

        state.SetImage(block.ReadPayload(reader));
        // The caller's key is replaced only after the payload has been read; a read error
        // propagates as an exception instead.
        key = state;

        return true;
    }
}
