/*
 * Reads and writes an EMF frame-region record: a bounding rectangle, the region data size, an
 * IhBrush value, a width and a height, followed by the region data. ReadRecord replaces the
 * caller's generic record with a typed EmfFrameRgn and uses the stored size to know how much
 * region data to read. WriteRecord copies the source fields into a new record and serializes the
 * region data first, so the size it writes always equals the bytes that follow. It then writes the
 * fields in the same order ReadRecord reads them.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

sealed class EmfFrameRgnRecordHandler : EmfRecordHandler2
{
        public EmfFrameRgnRecordHandler()
        {
        }

        public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
        {
                EmfFrameRgn emfFrameRgnRecord = new EmfFrameRgn(record);

                emfFrameRgnRecord.Bounds = RectangleSerializer.ReadRectangle(reader);

                // The size must be read before RgnData, because it bounds the region data read
                // below.
                emfFrameRgnRecord.RgnDataSize = reader.ReadInt32();

                emfFrameRgnRecord.IhBrush = reader.ReadInt32();
                emfFrameRgnRecord.Width = reader.ReadInt32();
                emfFrameRgnRecord.Height = reader.ReadInt32();

                emfFrameRgnRecord.RgnData = EmfRegionDataSerializer.ReadRegionData(reader, emfFrameRgnRecord.RgnDataSize);

                // Assigning to the ref argument hands the typed record back to the caller in place
                // of the one passed in.
                record = emfFrameRgnRecord;
                return true;
        }

        public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
        {
                EmfFrameRgn emfFrameRgnRecord = new EmfFrameRgn(record);
                // The incoming record must be an EmfFrameRgn, or this cast throws
                // InvalidCastException.
                EmfFrameRgn src = (EmfFrameRgn)record;

                emfFrameRgnRecord.Bounds = src.Bounds;
                emfFrameRgnRecord.RgnDataSize = src.RgnDataSize;
                emfFrameRgnRecord.IhBrush = src.IhBrush;
                emfFrameRgnRecord.Width = src.Width;
                emfFrameRgnRecord.Height = src.Height;
                emfFrameRgnRecord.RgnData = src.RgnData;

                // Make new region buffer and calculate new data size
                byte[] newRegionDataBuffer;
                using (var ms = new MemoryStream())
                using (var writer2 = new BinaryWriter(ms))
                {
                        EmfRegionDataSerializer.WriteRegionData(writer2, emfFrameRgnRecord.RgnData);
                        writer2.Flush();
                        newRegionDataBuffer = ms.ToArray();
                }

                // The size stored on the source is ignored. If the source says 40 but the region
                // serializes to 48 bytes, 48 is written.
                emfFrameRgnRecord.RgnDataSize = newRegionDataBuffer.Length;

                RectangleSerializer.WriteRectangle(writer, emfFrameRgnRecord.Bounds);

                writer.Write(emfFrameRgnRecord.RgnDataSize);
                writer.Write(emfFrameRgnRecord.IhBrush);
                writer.Write(emfFrameRgnRecord.Width);
                writer.Write(emfFrameRgnRecord.Height);

                // The region bytes go last, after the fixed fields, which matches the read order.
                writer.Write(newRegionDataBuffer, 0, newRegionDataBuffer.Length);
        }
}
