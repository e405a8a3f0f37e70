/*
 * Reads and writes EMF Polygon16 records as a bounding rectangle, a point count and that many
 * points.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

sealed class EmfPolygon16RecordHandler : EmfRecordHandler2
{
        public EmfPolygon16RecordHandler()
        {
        }

        public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
        {
                EmfPolygon16 emfPolygon16Record = new EmfPolygon16(record);
                emfPolygon16Record.Bounds = RectangleSerializer.ReadRectangle(reader);

                int count = reader.ReadInt32();

                // The count in the stream is capped by what the record size can hold. With Size
                // 68, (68 - 28) / 4 allows at most 10 points, so a stored count of 20 reads only
                // 10.
                int maximumPointsCount = (int)((emfPolygon16Record.Size - 28) / 4);
                count = Math.Min(count, maximumPointsCount);
                emfPolygon16Record.APoints = PointSerializer.ReadPoints(count, reader);

                record = emfPolygon16Record;
                return true;
        }

        public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
        {
                var emfPolygon16Record = record as EmfPolygon16;

                RectangleSerializer.WriteRectangle(writer, emfPolygon16Record.Bounds);

                Point[] aPoint = emfPolygon16Record.APoints;
                // The written count comes from the point array itself, so it always matches the
                // points that follow, even when reading capped the original count.
                writer.Write(aPoint.Length);
                PointSerializer.WritePoints(writer, aPoint);
        }
}
