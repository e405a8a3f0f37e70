/*
 * Reads a line style payload: a float thickness, then a 32-bit integer whose positive values mark
 * the style dashed.
 */
using System.IO;

internal sealed class FloatFlagReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        LineStyle2 style = new LineStyle2();
        style.SetThickness(reader.ReadSingle());
        style.SetDashed(reader.ReadInt32() > 0);
        return style;
    }
}
