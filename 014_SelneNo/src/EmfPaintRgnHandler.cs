/*
 * Reads and writes a paint-region metafile record laid out as a bounds rectangle, a 32-bit region
 * data size, and then the region data itself.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPaintRgnHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPaintRgn emfPaintRgn = new EmfPaintRgn(record);
        emfPaintRgn.Bounds = RectangleIO.ReadRectangle(reader);
        emfPaintRgn.RgnDataSize = reader.ReadInt32();
        emfPaintRgn.RgnData = EmfRegionDataSerializer2.ReadRegionData(reader, emfPaintRgn.RgnDataSize);
        // The caller's generic record is replaced by the typed one through the ref parameter.
        record = emfPaintRgn;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPaintRgn emfPaintRgn = record as EmfPaintRgn;
        byte[] array;
        // Region data is serialized into memory first so that its byte length is known. That
        // length is stored in RgnDataSize and written ahead of the data, so any size read earlier
        // is not reused.
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter regionWriter = new BinaryWriter(memoryStream))
            {
                EmfRegionDataSerializer2.WriteRegionData(regionWriter, emfPaintRgn.RgnData);
                regionWriter.Flush();
                array = memoryStream.ToArray();
            }
        }
        emfPaintRgn.RgnDataSize = array.Length;
        RectangleIO.WriteRectangle(writer, emfPaintRgn.Bounds);
        writer.Write(emfPaintRgn.RgnDataSize);
        writer.Write(array, 0, array.Length);
    }
}
