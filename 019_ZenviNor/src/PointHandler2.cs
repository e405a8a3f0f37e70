/*
 * Serialises an anchor point as two 32-bit ints, X then Y. Read replaces the record with an
 * AnchorState carrying the point. Write expects an AnchorState, since the as-cast yields null for
 * any other record.
 */
using System.IO;

internal sealed class PointHandler2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        AnchorState state = new AnchorState(record);
        state.SetAnchor(new ZenviNor.Point(reader.ReadInt32(), reader.ReadInt32()));
        record = state;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        AnchorState state = record as AnchorState;
        writer.Write(state.GetAnchor().X);
        writer.Write(state.GetAnchor().Y);
    }
}
