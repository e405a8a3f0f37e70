/*
 * Reads and writes the body of an EMF SetDIBitsToDevice record. The body holds bounds, destination
 * and source coordinates, the offsets and sizes of the bitmap header and bits, the colour usage
 * and the starting scan line, followed by the bitmap itself. Both directions use the same field
 * order, and WmfDibRecord converts between the offset and size fields and the bitmap.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class SetDiBitsToDeviceRecordCodec : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSetDiBitsToDevice parsedRecord;
        // The 8-byte type and size header has already been read, so this rewinds to the record
        // start, which is the base EMF measures the bitmap offsets from.
        long offset = reader.BaseStream.Position - 8; // record signature & size
        EmfSetDiBitsToDevice startReccord = new EmfSetDiBitsToDevice(record);
        {
            parsedRecord = startReccord;
        }
        parsedRecord.Bounds = RectangleIO.ReadRectangle(reader);
        parsedRecord.XDest = reader.ReadInt32();
        parsedRecord.YDest = reader.ReadInt32();
        parsedRecord.XSrc = reader.ReadInt32();
        parsedRecord.YSrc = reader.ReadInt32();
        parsedRecord.CxSrc = reader.ReadInt32();
        parsedRecord.CySrc = reader.ReadInt32();
        int offBmiSrc = reader.ReadInt32();
        int cbBmiSrc = reader.ReadInt32();
        int offBitsSrc = reader.ReadInt32();
        int cbBitsSrc = reader.ReadInt32();
        parsedRecord.UsageSrc = (EmfDibColors)reader.ReadInt32();
        parsedRecord.IStartScan = reader.ReadInt32();
        // The record's start offset and Size let WmfDibRecord locate the header and bits inside
        // this record.
        WmfDibRecord bmi = new WmfDibRecord(offset, parsedRecord.Size, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc, (WmfColorUsageEnum)parsedRecord.UsageSrc);
        parsedRecord.SourceBitmap = bmi.ReadBitmap(reader);
        // The parsed subtype replaces the caller's record through the ref parameter, and the
        // method always reports success.
        record = parsedRecord;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // A record of another type gives null here and a NullReferenceException on the next line.
        EmfSetDiBitsToDevice emfSetDiBitsToDevice = record as EmfSetDiBitsToDevice;
        RectangleIO.WriteRectangle(writer, emfSetDiBitsToDevice.Bounds);
        writer.Write(emfSetDiBitsToDevice.XDest);
        writer.Write(emfSetDiBitsToDevice.YDest);
        writer.Write(emfSetDiBitsToDevice.XSrc);
        writer.Write(emfSetDiBitsToDevice.YSrc);
        writer.Write(emfSetDiBitsToDevice.CxSrc);
        writer.Write(emfSetDiBitsToDevice.CySrc);

        // Offsets are computed for where the bitmap will land: the current position plus 8 for the
        // record header plus 24 for the six Int32 fields written before the bitmap.
        WmfDibRecord.GetBitmapLayout(8 + (int)writer.BaseStream.Position + 24, emfSetDiBitsToDevice.SourceBitmap,
            out int offBmiSrc, out int cbBmiSrc, out int offBitsSrc, out int cbBitsSrc);
        writer.Write(offBmiSrc);
        writer.Write(cbBmiSrc);
        writer.Write(offBitsSrc);
        writer.Write(cbBitsSrc);
        writer.Write((int)emfSetDiBitsToDevice.UsageSrc);
        writer.Write(emfSetDiBitsToDevice.IStartScan);
        WmfDibRecord.WriteBitmap(writer, emfSetDiBitsToDevice.SourceBitmap, offBmiSrc, offBitsSrc);
    }
}
