/*
 * Writes a FontDescriptor's metrics to a binary stream in a fixed field order; whatever reads them
 * back must use exactly this order.
 */
using System.IO;

internal sealed class MetricsWriter : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter binaryWriter, ShallowCloneable file)
    {
        FontDescriptor descriptor = (FontDescriptor)(object)file;
        binaryWriter.Write(descriptor.GetAscent());
        binaryWriter.Write(descriptor.GetDescent());
        binaryWriter.Write(descriptor.GetLineGap());
        binaryWriter.Write(descriptor.GetXHeight());
        binaryWriter.Write(descriptor.GetCapHeight());
        binaryWriter.Write(descriptor.GetWeightClass());
        binaryWriter.Write(descriptor.GetStyleFlags());
        binaryWriter.Write(descriptor.GetFamilyClass());
        // These four values are cast to byte, so each takes one byte and only its low 8 bits are
        // kept.
        binaryWriter.Write((byte)descriptor.GetCharset());
        binaryWriter.Write((byte)descriptor.GetGlyphTable());
        binaryWriter.Write((byte)descriptor.GetNameTable());
        binaryWriter.Write((byte)descriptor.GetPostTable());
        binaryWriter.Write(descriptor.GetIsFixedPitch());
        binaryWriter.Write(descriptor.GetFontData());
    }
}
