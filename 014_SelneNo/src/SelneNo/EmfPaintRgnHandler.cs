/*
 * Reads and writes an EMF paint-region record: a bounding rectangle, a 32-bit region-data size,
 * and then the region data. Reading checks the declared size before loading the data. Writing
 * serialises the region first, so the size written always matches the bytes that follow it.
 */
namespace SelneNo
{
    using System.Linq;
    using System.IO;
    using SelneNo.FileFormats.Emf.Emf.Records;

    internal sealed class EmfPaintRgnHandler : EmfRecordHandler2
    {
        public EmfPaintRgnHandler()
        {
        }

        public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
        {
            EmfPaintRgn paintRgn = new EmfPaintRgn(record);
            paintRgn.Bounds = RectangleSerializer.ReadRectangle(reader);
            paintRgn.RgnDataSize = reader.ReadInt32();
            Stream input = reader.BaseStream;
            // A negative size, or a size larger than the bytes left in a seekable stream, raises
            // EndOfStreamException before any region data is read. For example, size 120 with 100
            // bytes remaining fails. Non-seekable streams get only the negative check.
            if (paintRgn.RgnDataSize < 0 || (input.CanSeek && paintRgn.RgnDataSize > input.Length - input.Position))
            {
                throw new EndOfStreamException();
            }

            paintRgn.RgnData = EmfRegionDataSerializer.ReadRegionData(reader, paintRgn.RgnDataSize);
            // The caller's record reference is replaced by the decoded EmfPaintRgn.
            record = paintRgn;
            return true;
        }

        public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
        {
            EmfPaintRgn paintRgn = record as EmfPaintRgn;
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter regionWriter = new BinaryWriter(stream))
                {
                    // Region data goes to a scratch stream first, so its length is known before
                    // the size field that precedes it is written. RgnDataSize on the record is
                    // updated to that length.
                    EmfRegionDataSerializer.WriteRegionData(regionWriter, paintRgn.RgnData);
                    regionWriter.Flush();
                    byte[] regionData = stream.ToArray();
                    paintRgn.RgnDataSize = regionData.Length;
                    RectangleSerializer.WriteRectangle(writer, paintRgn.Bounds);
                    writer.Write(paintRgn.RgnDataSize);
                    writer.Write(regionData, 0, regionData.Length);
                }
            }
        }
    }
}
