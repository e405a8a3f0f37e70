/*
 * Reads and writes the bit-block transfer record body field by field, in the same order both ways.
 * The source bitmap sits at offsets stored in the record itself. Reading measures those offsets
 * from the record's start and hands them to WmfDibRecord to load the bitmap. Writing asks
 * WmfDibRecord for a layout first, then writes the four offset and size fields, then the bitmap.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// Reads and writes bit-block transfer records.
/// </summary>
internal sealed class EmfBitBltRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The reader sits 8 bytes past the record's start, so stepping back gives the base that
        // the offBmiSrc and offBitsSrc fields below are counted from.
        long recordStart = reader.BaseStream.Position - 8;
        var emfBitBlt = new EmfBitBlt(record);
        emfBitBlt.Bounds = RectangleIO.ReadRectangle(reader);
        emfBitBlt.XDest = reader.ReadInt32();
        emfBitBlt.YDest = reader.ReadInt32();
        emfBitBlt.CxDest = reader.ReadInt32();
        emfBitBlt.CyDest = reader.ReadInt32();
        emfBitBlt.BitBltRasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        emfBitBlt.XSrc = reader.ReadInt32();
        emfBitBlt.YSrc = reader.ReadInt32();
        emfBitBlt.XformSrc = MatrixIO.ReadMatrix(reader);
        emfBitBlt.BkSrcArgb32Color = ColorIO.ReadColor(reader);
        emfBitBlt.UsageSrc = (EmfDibColors)reader.ReadInt32();
        var offBmiSrc = reader.ReadInt32();
        var cbBmiSrc = reader.ReadInt32();
        var offBitsSrc = reader.ReadInt32();
        var cbBitsSrc = reader.ReadInt32();
        var sourcePixelData = new WmfDibRecord(recordStart, emfBitBlt.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc, (WmfColorUsageEnum)emfBitBlt.UsageSrc);

        emfBitBlt.SourceBitmap = sourcePixelData.ReadBitmap(reader);

        record = emfBitBlt;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        var emfBitBlt = record as EmfBitBlt;
        RectangleIO.WriteRectangle(writer, emfBitBlt.Bounds);
        writer.Write(emfBitBlt.XDest);
        writer.Write(emfBitBlt.YDest);
        writer.Write(emfBitBlt.CxDest);
        writer.Write(emfBitBlt.CyDest);
        writer.Write((int)emfBitBlt.BitBltRasterOperation);
        writer.Write(emfBitBlt.XSrc);
        writer.Write(emfBitBlt.YSrc);
        MatrixIO.WriteMatrix(writer, emfBitBlt.XformSrc);
        ColorIO.WriteColor(writer, emfBitBlt.BkSrcArgb32Color);
        writer.Write((int) emfBitBlt.UsageSrc);

        // The base adds the 16 bytes of the four offset and size fields written next, so the
        // bitmap lands after them, plus 8 to match the 8 bytes the reader steps back over.
        WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + 16, emfBitBlt.SourceBitmap, out var offBmiSrc, out var cbBmiSrc, out var offBitsSrc, out var cbBitsSrc);
        // Offsets and lengths, in bytes
        writer.Write(offBmiSrc);
        writer.Write(cbBmiSrc);
        writer.Write(offBitsSrc);
        writer.Write(cbBitsSrc);
        WmfDibRecord.WriteBitmap(writer, emfBitBlt.SourceBitmap, offBmiSrc, offBitsSrc);
    }
}
