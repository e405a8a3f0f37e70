/*
 * Reads and writes the body of an EMF StretchDIBits record. pml parses the fixed fields and the
 * bitmap into a new EmfStretchDiBits that replaces the caller's record. pmm writes the same fields
 * in the same order, so the two methods must change together.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;


internal sealed class EmfStretchDiBitsHandler : EmfRecordHandler2
{

    public EmfStretchDiBitsHandler()
    {
    }

    public override bool pml(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState emfToWmfConverter)
    {
        // The stream is already past the 8-byte EMF record header. Stepping back 8 gives the
        // record's start, which is passed to WmfDibRecord with the record size and the four values
        // below.
        long position = reader.BaseStream.Position - 8;
        EmfStretchDiBits stretchDiBits = new EmfStretchDiBits(record);
        stretchDiBits.Bounds = RectangleSerializer.ReadRectangle(reader);
        stretchDiBits.XDest = reader.ReadInt32();
        stretchDiBits.YDest = reader.ReadInt32();
        stretchDiBits.XSrc = reader.ReadInt32();
        stretchDiBits.YSrc = reader.ReadInt32();
        stretchDiBits.CxSrc = reader.ReadInt32();
        stretchDiBits.CySrc = reader.ReadInt32();
        // These four values are not kept on the object; they serve only to read the bitmap, and
        // pmm recomputes them on write.
        int source_bitmap_bit_count = reader.ReadInt32();
        int x_bitmap_resolution_pels_per_meter = reader.ReadInt32();
        int y_bitmap_resolution_pels_per_meter = reader.ReadInt32();
        int num = reader.ReadInt32();
        stretchDiBits.UsageSrc = (EmfDibColors)reader.ReadInt32();
        stretchDiBits.BitBltRasterOperation = (WmfTernaryRasterOperation)reader.ReadInt32();
        stretchDiBits.CxDest = reader.ReadInt32();
        stretchDiBits.CyDest = reader.ReadInt32();
        WmfDibRecord emfDibSource = new WmfDibRecord(position, stretchDiBits.Size, source_bitmap_bit_count, x_bitmap_resolution_pels_per_meter, y_bitmap_resolution_pels_per_meter, num, (WmfColorUsageEnum)stretchDiBits.UsageSrc);
        stretchDiBits.SourceBitmap = emfDibSource.ReadBitmap(reader);
        record = stretchDiBits;
        return true;
    }

    public override void pmm(EmfRecord rec, BinaryWriter writer, RecordWriteContext wmfToEmfConverter)
    {
        EmfStretchDiBits stretchDiBits = rec as EmfStretchDiBits;
        RectangleSerializer.WriteRectangle(writer, stretchDiBits.Bounds);
        writer.Write(stretchDiBits.XDest);
        writer.Write(stretchDiBits.YDest);
        writer.Write(stretchDiBits.XSrc);
        writer.Write(stretchDiBits.YSrc);
        writer.Write(stretchDiBits.CxSrc);
        writer.Write(stretchDiBits.CySrc);
        int source_bitmap_bit_count, x_bitmap_resolution_pels_per_meter, y_bitmap_resolution_pels_per_meter, num;
        // The 32 covers the eight ints still to be written before the bitmap: the four layout
        // values, usage, raster operation, CxDest and CyDest. The 8 covers the record header. For
        // a body written from stream position 0, the fields so far take 40 bytes, so the value
        // passed is 8 + 40 + 32 = 80.
        WmfDibRecord.ComputeLayout((int)(8 + writer.BaseStream.Position) + 32, stretchDiBits.SourceBitmap, out source_bitmap_bit_count, out x_bitmap_resolution_pels_per_meter, out y_bitmap_resolution_pels_per_meter, out num);
        writer.Write(source_bitmap_bit_count);
        writer.Write(x_bitmap_resolution_pels_per_meter);
        writer.Write(y_bitmap_resolution_pels_per_meter);
        writer.Write(num);
        writer.Write((int)stretchDiBits.UsageSrc);
        writer.Write((int)stretchDiBits.BitBltRasterOperation);
        writer.Write(stretchDiBits.CxDest);
        writer.Write(stretchDiBits.CyDest);
        WmfDibRecord.WriteBitmap(writer, stretchDiBits.SourceBitmap, source_bitmap_bit_count, y_bitmap_resolution_pels_per_meter);
    }
}
