/*
 * Reads and writes the body of a set-TS-graphics record in one fixed field order. The fields are
 * four byte-sized modes, then render origin X, render origin Y and text contrast as 16-bit values,
 * then the filter type and pixel offset bytes, then a world-to-device matrix. A palette follows
 * only when HavePalette is true. ReadRecord replaces the record it was passed with the typed one,
 * and InitializeWrite writes the same fields in the same order, so any change to one must be made
 * in the other.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal sealed class SetTsGraphicsHandler : EmfPlusRecordSerializer
{
    public SetTsGraphicsHandler()
    {
    }

    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState deviceContext)
    {            
        EmfPlusSetTsGraphics rec = new EmfPlusSetTsGraphics(record);
        // Each enum is read from a single byte, so only values from 0 to 255 round-trip.
        rec.AntiAliasMode = (EmfPlusSmoothingMode)reader.ReadByte();
        rec.TextRenderHint = (EmfPlusTextRenderingHint)reader.ReadByte();
        rec.CompositingMode = (EmfPlusCompositingMode)reader.ReadByte();
        rec.CompositingQuality = (EmfPlusCompositingQuality)reader.ReadByte();
        rec.RenderOriginX = reader.ReadInt16();
        rec.RenderOriginY = reader.ReadInt16();
        rec.TextContrast = reader.ReadInt16();
        rec.FilterType = (EmfPlusFilterType)reader.ReadByte();
        rec.PixelOffset = (EmfPlusPixelOffsetMode)reader.ReadByte();
        rec.WorldToDevice = MatrixSerializer2.ReadMatrix(reader);
        if (rec.HavePalette) rec.Palette = EmfPlusPaletteSerializer.ReadPalette(reader);

        record = rec;            
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext graphicsState)
    {
        // The record is cast with as, and every field below is read from that typed record.
        EmfPlusSetTsGraphics rec = record as EmfPlusSetTsGraphics;

        writer.Write((byte)rec.AntiAliasMode);
        writer.Write((byte)rec.TextRenderHint);
        writer.Write((byte)rec.CompositingMode);
        writer.Write((byte)rec.CompositingQuality);
        writer.Write(rec.RenderOriginX);
        writer.Write(rec.RenderOriginY);
        writer.Write(rec.TextContrast);
        writer.Write((byte)rec.FilterType);
        writer.Write((byte)rec.PixelOffset);
        MatrixSerializer2.WriteMatrix(rec.WorldToDevice, writer);
        if (rec.HavePalette) EmfPlusPaletteSerializer.WritePalette(rec.Palette, writer);
    }
}
