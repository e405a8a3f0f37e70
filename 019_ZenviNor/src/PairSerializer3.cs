/*
 * Reads two values, width then height, into an ImageSize2 built from the incoming result and
 * replaces result with it, always returning true. Write emits the same two values in the same
 * order.
 */
using System.IO;

internal sealed class PairSerializer3 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags result, BinaryReader reader, DecoderTables3 context)
    {
        var switchState = new ImageSize2(result);

        switchState.SetWidth(reader.ReadInt32());
        switchState.SetHeight(reader.ReadInt32());

        result = switchState;

        return true;
    }

    public override void Write(CadEntityFlags source, BinaryWriter writer, ResourceHolder7 context)
    {
        // The source must be an ImageSize2; otherwise `as` yields null and the first GetWidth call
        // throws.
        ImageSize2 switchState = source as ImageSize2;

        writer.Write(switchState.GetWidth());
        writer.Write(switchState.GetHeight());
    }
}
