/*
 * Writes a brush entity in this order: the style as 16 bits, the colour through QuadWriter, then
 * the pattern as 16 bits. An entity that is not a BrushFactory2 makes the cast throw.
 */
using System.IO;

internal sealed class ColladaRecordSerializer : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter writer, ShallowCloneable entity)
    {
        BrushFactory2 brush = (BrushFactory2)entity;
        writer.Write((ushort)brush.GetStyle());
        new QuadWriter().WriteTo(writer, brush.GetColor());
        writer.Write((ushort)brush.GetPattern());
    }
}
