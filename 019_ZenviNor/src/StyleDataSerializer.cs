/*
 * Writes a DrawState in a fixed order. Brush, pen and transform go out as uint. Width, flags,
 * mode, scale and offset follow. Clip and mask are written through DanWriter, and the effect is
 * written last through an OptionsSerializer built from the brush.
 */
using System.IO;

internal sealed class StyleDataSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase file, BinaryWriter writer)
    {
        var headerInfo = (DrawState)file;
        writer.Write((uint)headerInfo.GetBrush());
        writer.Write((uint)headerInfo.GetPen());
        writer.Write(headerInfo.GetWidth());
        writer.Write(headerInfo.GetFlags());
        writer.Write(headerInfo.GetMode());
        writer.Write((uint)headerInfo.GetTransform());
        writer.Write(headerInfo.GetScale());
        writer.Write(headerInfo.GetOffset());
        new DanWriter().WriteTo(headerInfo.GetClip(), writer);
        new DanWriter().WriteTo(headerInfo.GetMask(), writer);
        new OptionsSerializer(headerInfo.GetBrush()).WriteTo(headerInfo.GetEffect(), writer);
    }
}
