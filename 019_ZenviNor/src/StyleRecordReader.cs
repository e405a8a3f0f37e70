/*
 * Reads a draw state field by field in a fixed order. The brush flags are read first because they
 * later control how the final fill-style payload is read.
 */
using System.IO;

internal sealed class StyleRecordReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        DrawState state = new DrawState();
        state.SetBrush((CustomLineCapDataFlags)reader.ReadUInt32());
        state.SetPen((LineCapType)reader.ReadUInt32());
        state.SetWidth(reader.ReadSingle());
        state.SetFlags(reader.ReadUInt32());
        state.SetMode(reader.ReadUInt32());
        state.SetTransform((LineJoinType)(int)reader.ReadUInt32());
        state.SetScale(reader.ReadSingle());
        state.SetOffset(reader.ReadSingle());
        state.SetClip((FloatPair)new PointPairReader().ReadPayload(reader));
        state.SetMask((FloatPair)new PointPairReader().ReadPayload(reader));
        // FlagGatedReader is given the brush value read at the very start, so it depends on the
        // earlier fields having been read in this order.
        state.SetEffect((FillStyle4)new FlagGatedReader(state.GetBrush()).ReadPayload(reader));
        return state;
    }
}
