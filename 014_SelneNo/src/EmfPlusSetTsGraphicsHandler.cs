/*
 * Converts the body of an EMF+ SetTSGraphics record between a binary stream and an
 * EmfPlusSetTsGraphics object. ReadRecord builds the typed record from the generic one it is
 * handed and reads the fields in a fixed order, and WriteRecord emits them in the same order, so
 * the two methods must change together. The palette is read or written only when HavePalette is
 * true.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusSetTsGraphicsHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext ctx)
    {
        // The four mode bytes and three Int16 values take 4 + 6 = 10 bytes, and two more bytes
        // follow, so the reader consumes 12 bytes before the matrix.
        EmfPlusSetTsGraphics emfPlusSetTsGraphics = new EmfPlusSetTsGraphics(record)
        {
            AntiAliasMode = (EmfPlusSmoothingMode)reader.ReadByte(),
            TextRenderHint = (EmfPlusTextRenderingHint)reader.ReadByte(),
            CompositingMode = (EmfPlusCompositingMode)reader.ReadByte(),
            CompositingQuality = (EmfPlusCompositingQuality)reader.ReadByte(),
            RenderOriginX = reader.ReadInt16(),
            RenderOriginY = reader.ReadInt16(),
            TextContrast = reader.ReadInt16(),
            FilterType = (EmfPlusFilterType)reader.ReadByte(),
            PixelOffset = (EmfPlusPixelOffsetMode)reader.ReadByte(),
            WorldToDevice = MatrixIO2.ReadMatrix(reader)
        };
        // HavePalette is tested only after the fixed fields and the matrix are read, so a palette,
        // when present, is the last part of the body.
        if (emfPlusSetTsGraphics.HavePalette)
        {
            emfPlusSetTsGraphics.Palette = PaletteSerializer.ReadPalette(reader);
        }
        // The caller's reference is replaced by the typed record, and true is returned whatever
        // values were read.
        record = emfPlusSetTsGraphics;
        return true;
    }
    public override void WriteRecord(EmfPlusRecord obj, BinaryWriter writer, ConfigHolder ctx)
    {
        // Precondition: obj must be an EmfPlusSetTsGraphics.
        EmfPlusSetTsGraphics emfPlusSetTsGraphics = obj as EmfPlusSetTsGraphics;
        writer.Write((byte)emfPlusSetTsGraphics.AntiAliasMode);
        writer.Write((byte)emfPlusSetTsGraphics.TextRenderHint);
        writer.Write((byte)emfPlusSetTsGraphics.CompositingMode);
        writer.Write((byte)emfPlusSetTsGraphics.CompositingQuality);
        writer.Write(emfPlusSetTsGraphics.RenderOriginX);
        writer.Write(emfPlusSetTsGraphics.RenderOriginY);
        writer.Write(emfPlusSetTsGraphics.TextContrast);
        writer.Write((byte)emfPlusSetTsGraphics.FilterType);
        writer.Write((byte)emfPlusSetTsGraphics.PixelOffset);
        MatrixIO2.WriteMatrix(emfPlusSetTsGraphics.WorldToDevice, writer);
        if (emfPlusSetTsGraphics.HavePalette)
        {
            PaletteSerializer.WritePalette(emfPlusSetTsGraphics.Palette, writer);
        }
    }
}
