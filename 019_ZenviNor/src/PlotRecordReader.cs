/*
 * Reads a render state from a fixed sequence of fields. The sequence is three floats, an int flag,
 * three uint enums, two floats and two point pairs.
 */
using System.IO;

internal sealed class PlotRecordReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        RenderState state = new RenderState();
        state.SetThreshold(reader.ReadSingle());
        state.SetOffset(reader.ReadSingle());
        state.SetScale(reader.ReadSingle());
        // Any positive value enables the state, and zero or a negative value disables it.
        state.SetEnabled(reader.ReadInt32() > 0);
        state.SetSource((LineCapType)reader.ReadUInt32());
        state.SetTarget((LineCapType)reader.ReadUInt32());
        state.SetMode((LineJoinType)(int)reader.ReadUInt32());
        state.SetOpacity(reader.ReadSingle());
        state.SetBlend(reader.ReadSingle());
        state.SetBrush((FloatPair)new PointPairReader().ReadPayload(reader));
        state.SetOutline((FloatPair)new PointPairReader().ReadPayload(reader));
        return state;
    }
}
