/*
 * Reads and writes an EMF fill-region record. The fields are the bounds rectangle, the region data
 * size, the brush index and then the region data, in the same order in both directions. Reading
 * takes the region's length from the stored size, while writing recomputes the size from the
 * serialized region.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfFillRgnHandler : EmfRecordHandler2
{
    public EmfFillRgnHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfFillRgn recordFillRgn = new(record)
        {
            Bounds = RectangleSerializer.ReadRectangle(reader),
            RgnDataSize = reader.ReadInt32(),
            IhBrush = reader.ReadInt32()
        };
        // Region data is read last because its length comes from RgnDataSize, which is read just
        // before it.
        recordFillRgn.RgnData = EmfRegionDataSerializer.ReadRegionData(reader, recordFillRgn.RgnDataSize);
        record = recordFillRgn;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfFillRgn emfFillRgn = record as EmfFillRgn;
        byte[] regionBytes;
        // The region is serialized to a scratch stream first, so its byte length is known before
        // the size field, which precedes it in the record, is written.
        using (MemoryStream memoryStream = new())
        {
            using (BinaryWriter binaryWriter = new(memoryStream))
            {
                EmfRegionDataSerializer.WriteRegionData(binaryWriter, emfFillRgn.RgnData);
                // Flush pushes any bytes still buffered in the writer into the stream before
                // ToArray copies them.
                binaryWriter.Flush();
                regionBytes = memoryStream.ToArray();
            }
        }

        // Updating the record's size keeps the in-memory record consistent with the bytes written
        // below.
        emfFillRgn.RgnDataSize = regionBytes.Length;
        RectangleSerializer.WriteRectangle(writer, emfFillRgn.Bounds);
        writer.Write(emfFillRgn.RgnDataSize);
        writer.Write(emfFillRgn.IhBrush);
        writer.Write(regionBytes, 0, regionBytes.Length);
    }
}
