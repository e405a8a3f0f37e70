using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using EmfRecord = SelneNo.FileFormats.Emf.Emf.Records.EmfRecord;

internal sealed class EmfFillRgnHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfFillRgn fillRgn = new EmfFillRgn(record);
        // The field order is fixed by the record layout: bounds, region size, brush index, then
        // the region data, whose length comes from the size field.
        fillRgn.Bounds = RectangleIO.ReadRectangle(reader);

        fillRgn.RgnDataSize = reader.ReadInt32();   // Size of the RgnData array, in bytes.
        fillRgn.IhBrush = reader.ReadInt32();       // A 32-bit unsigned integer index into the EMF Object Table, specifying the brush (section 2.1.1) object to use to fill the region.
        fillRgn.RgnData = EmfRegionDataSerializer2.ReadRegionData(reader, fillRgn.RgnDataSize);

        // The generic record passed in is replaced by the typed one.
        record = fillRgn;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfFillRgn fillRec = record as EmfFillRgn;

        // Determine the size of the RgnData array.
        EmfFillRgn tempFillRec = fillRec;
        // The region is serialized into a temporary buffer first, because its byte length must be
        // written ahead of the data itself.
        byte[] rgnData;
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                EmfRegionDataSerializer2.WriteRegionData(bw, tempFillRec.RgnData);
                bw.Flush();
                rgnData = ms.ToArray();
            }
        }
        // This also updates RgnDataSize on the caller's record. The write order below must mirror
        // ReadRecord.
        fillRec.RgnDataSize = rgnData.Length;

        // Write the record into a stream and insert all the values
        RectangleIO.WriteRectangle(writer, fillRec.Bounds);

        writer.Write(fillRec.RgnDataSize);      // Size of the RgnData array, in bytes.
        writer.Write(fillRec.IhBrush);          // A 32-bit unsigned integer index into the EMF Object Table, specifying the brush (section 2.1.1) object to use to fill the region.
        writer.Write(rgnData, 0, rgnData.Length);       // An optional RegionData (section 2.2.2.23) object that defines region to be filled.
    }
}
