/*
 * Reads and writes an EMF StretchBlt record. The fixed fields come in a set order, followed by
 * four offset and size fields and the source size, which locate a device-independent bitmap that
 * WmfDibRecord reads or writes. WriteRecord emits the fields in the same order ReadRecord consumes
 * them and gets the offset and size values from WmfDibRecord.ComputeLayout.
 */
using System.IO;

internal sealed class EmfStretchBltCodec : EmfRecordHandler2
{
    public EmfStretchBltCodec() { }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record,
        BinaryReader reader, EmfPlusObjectState state)
    {
        // Steps back over the 8 bytes read before this handler, so recordStart is where the record
        // begins; WmfDibRecord resolves the stored offsets against it.
        long recordStart = reader.BaseStream.Position - 8;
        SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt stretchBlt =
            new SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt(record);
        stretchBlt.Bounds = RectangleSerializer.ReadRectangle(reader);
        stretchBlt.XDest = reader.ReadInt32();
        stretchBlt.YDest = reader.ReadInt32();
        stretchBlt.CxDest = reader.ReadInt32();
        stretchBlt.CyDest = reader.ReadInt32();
        stretchBlt.BitBltRasterOperation = (SelneNo.FileFormats.Wmf.Consts.WmfTernaryRasterOperation)reader.ReadInt32();
        stretchBlt.XSrc = reader.ReadInt32();
        stretchBlt.YSrc = reader.ReadInt32();
        stretchBlt.XformSrc = MatrixSerializer.ReadMatrix(reader);
        stretchBlt.Argb32BkColorSrc = RgbColorSerializer.ReadRgb(reader);
        stretchBlt.UsageSrc = (SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors)reader.ReadInt32();
        int bitmapInfoOffset = reader.ReadInt32();
        int bitmapInfoSize = reader.ReadInt32();
        int bitsOffset = reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        stretchBlt.CxSrc = reader.ReadInt32();
        stretchBlt.CySrc = reader.ReadInt32();
        WmfDibRecord dibRecord = new WmfDibRecord(recordStart, stretchBlt.Size, bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize,
            (SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum)stretchBlt.UsageSrc);
        stretchBlt.SourceBitmap = dibRecord.ReadBitmap(reader);
        record = stretchBlt;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record,
        BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt stretchBlt =
            record as SelneNo.FileFormats.Emf.Emf.Records.EmfStretchBlt;
        RectangleSerializer.WriteRectangle(writer, stretchBlt.Bounds);
        writer.Write(stretchBlt.XDest);
        writer.Write(stretchBlt.YDest);
        writer.Write(stretchBlt.CxDest);
        writer.Write(stretchBlt.CyDest);
        writer.Write((int)stretchBlt.BitBltRasterOperation);
        writer.Write(stretchBlt.XSrc);
        writer.Write(stretchBlt.YSrc);
        MatrixSerializer.WriteMatrix(writer, stretchBlt.XformSrc);
        RgbColorSerializer.WriteRgb(writer, stretchBlt.Argb32BkColorSrc);
        writer.Write((int)stretchBlt.UsageSrc);
        int bitmapInfoOffset, bitmapInfoSize, bitsOffset, bitsSize;
        // The base is the current position plus 24 bytes for the six 4-byte fields still to write,
        // plus the same 8 bytes the reader steps back over.
        WmfDibRecord.ComputeLayout(8 + (int)writer.BaseStream.Position + 24, stretchBlt.SourceBitmap, out bitmapInfoOffset, out bitmapInfoSize, out bitsOffset, out bitsSize);
        writer.Write(bitmapInfoOffset);
        writer.Write(bitmapInfoSize);
        writer.Write(bitsOffset);
        writer.Write(bitsSize);
        writer.Write(stretchBlt.CxSrc);
        writer.Write(stretchBlt.CySrc);
        // The bitmap is written at the offsets just computed, so the stored fields and the written
        // layout agree.
        WmfDibRecord.WriteBitmap(writer, stretchBlt.SourceBitmap, bitmapInfoOffset, bitsOffset);
    }
}
