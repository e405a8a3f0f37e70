/*
 * Reads and writes an ImageWrapper2 as a 32-bit index followed by a palette, both through an
 * ObjectState2 view of the value; Read replaces the caller's value with that state and always
 * reports success.
 */
using System.IO;

internal sealed partial class AttributeSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        ObjectState2 state = new ObjectState2(value);
        state.SetIndex(reader.ReadInt32());
        state.SetTarget(PaletteSerializer.ReadPalette(reader));
        value = state;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        ObjectState2 state = new ObjectState2(value);
        writer.Write(state.GetIndex());
        PaletteSerializer.WritePalette(writer, state.GetTarget());
    }
}
