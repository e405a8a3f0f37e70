/// <summary>
/// Reads and writes a TargetLevelState as a 16-bit level, a 16-bit count and that many 32-bit
/// integers, which become the values of the state's target. Both directions throw ArgumentException
/// for any other element type, and writing also throws when the target's values are null.
/// </summary>
internal sealed class ArrayNodeSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        TargetLevelState state = element as TargetLevelState;
        if (element as TargetLevelState == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        state.SetLevel(reader.ReadUInt16());
        // The count is an unsigned 16-bit value, so at most 65535 integers are read into the
        // target.
        var count = reader.ReadUInt16();
        state.GetTarget().SetValues(reader.ReadInt32Array(count));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        TargetLevelState state;
        if ((state = element as TargetLevelState) == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        if (state.GetTarget().GetValues() == null)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923761609));
        }

        // Fields go out in the order WriteChunk reads them: level, then count, then the values.
        writer.WriteWord(state.GetLevel());
        writer.WriteWord(state.GetTarget().GetValues().Length);
        writer.WriteInt32Array(state.GetTarget().GetValues());
    }
}
