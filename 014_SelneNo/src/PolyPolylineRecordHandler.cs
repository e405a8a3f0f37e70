/// <summary>
/// Reads and writes a poly-polyline EMF record: bounds, polyline count, total point count, one
/// point count per polyline, and then the points as a jagged array. Reading checks the counts
/// against the bytes left before allocating.
/// </summary>
internal sealed class PolyPolylineRecordHandler : EmfRecordHandler2
{
    public PolyPolylineRecordHandler() : base()
    {
    }

    public override bool pml(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline polyline = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline(record);
        polyline.Bounds = RectangleSerializer.ReadRectangle(reader);
        int polylineCount = reader.ReadInt32();
        int totalPointCount = reader.ReadInt32();
        System.IO.Stream input = reader.BaseStream;
        // Each count takes 4 bytes, so with 40 bytes left a polylineCount of 11 throws
        // EndOfStreamException before ReadIntArray allocates. Non-seekable streams skip this size
        // check.
        if (polylineCount < 0 || (input.CanSeek && polylineCount > (input.Length - input.Position) / 4))
        {
            throw new System.IO.EndOfStreamException();
        }

        int[] pointCounts = BinaryHelpers.ReadIntArray(polylineCount, reader);
        // The counts are summed in a long so the running total cannot overflow. A negative count,
        // or a running total above the remaining bytes divided by 4, throws.
        long pointTotal = 0;
        foreach (int count in pointCounts)
        {
            pointTotal += count;
            if (count < 0 || (input.CanSeek && pointTotal > (input.Length - input.Position) / 4))
            {
                throw new System.IO.EndOfStreamException();
            }
        }
        polyline.APoints = PointIO.ReadPointJagged(pointCounts, reader);
        record = polyline;
        return true;
    }

    public override void pmm(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline polyline = (object)record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolyPolyline;
        RectangleSerializer.WriteRectangle(writer, polyline.Bounds);
        SelneNo.Point[][] points = polyline.APoints;
        // The written totals and per-polyline counts are derived from APoints itself.
        writer.Write(points.Length);
        writer.Write(BinaryHelpers.CountPoints(polyline.APoints));
        BinaryHelpers.WritePointCounts(writer, polyline.APoints);
        PointIO.baqx(writer, points);
    }
}
