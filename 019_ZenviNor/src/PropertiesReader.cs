/*
 * Reads an ImageState2 payload from a binary stream in a fixed order: two uint fields, a source
 * rectangle, two four-byte colors, two ints, then brush data.
 */
using System.IO;

internal sealed class PropertiesReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        ImageState2 state = new ImageState2();
        state.SetKey((BrushDataFlags)reader.ReadUInt32());
        state.SetFlags((WrapMode4)reader.ReadUInt32());
        state.SetSource((FloatRect3)(object)new Vector3Reader().ReadPayload(reader));
        state.SetExtra((CmykColor3)(object)new FourByteReader().ReadPayload(reader));
        state.SetSecondary((CmykColor3)(object)new FourByteReader().ReadPayload(reader));
        state.SetIndex(reader.ReadInt32());
        state.SetOffset(reader.ReadInt32());
        // BrushDataReader is passed the key read at the start, so the key must be read before this
        // call.
        state.SetTertiary((Composite2)(object)new BrushDataReader(state.GetKey()).ReadPayload(reader));
        return state;
    }
}
