/*
 * Writes a color entity as four values in red, green, blue, alpha order; a non-ColorBytes item
 * throws on the cast.
 */
#pragma warning disable 169, 649
internal sealed class ArcDataWriter : EntityWriterBase
{
    internal override void WriteTo(System.IO.BinaryWriter writer, ShallowCloneable item)
    {
        ColorBytes color = (ColorBytes)(object)item;
        writer.Write(color.GetRed());
        writer.Write(color.GetGreen());
        writer.Write(color.GetBlue());
        writer.Write(color.GetAlpha());
    }
}
