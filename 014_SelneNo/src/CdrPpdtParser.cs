/*
 * Decodes point-path data records into a CdrPpdt's point array and a matching knot array. Records
 * from version 2400 use their own layout, which describes a line or an L-shaped path by its start
 * and end points. Other versions store a point count, then a block of coordinates, then a block of
 * knot values, in either a full or a compact form.
 */
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrPpdtParser : RecordProcessorBase
{
    public CdrPpdtParser()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int size)
    {
        var ppdt = cdrObject as CdrPpdt;
        if (ppdt == null)
        {
            return;
        }

        // Version 2400 records are handled entirely by ProcessVersion24Record, and nothing below
        // runs for them.
        if (cdrReader.Version == 2400)
        {
            ProcessVersion24Record(reader, cdrReader, ppdt, size);
            return;
        }

        bool compact = false;
        int pointCount = reader.ReadInt16();
        // Each point takes two lengths plus a four-byte knot. At bit depth 16 that is 2*2+4 = 8
        // bytes, and otherwise 2*4+4 = 12.
        short recordSize = (short) (2 * (cdrReader.BitDepth == 16 ? 2 : 4) + 4);
        // A full record holds the two-byte count, four skipped bytes and one record per point, so
        // 3 points at 12 bytes give 3*12+6 = 42. A mismatched size is accepted only when it equals
        // 49, which selects the compact form; any other mismatch leaves the object untouched.
        if (pointCount * recordSize + 6 != size)
        {
            if (size == 49)
            {
                compact = true;
            }
            else
            {
                return;
            }
        }

        if (compact)
        {
            reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            // Compact records store each knot as one byte instead of four, so three bytes come off
            // each point's record size.
            recordSize -= 3;
        }
        else
        {
            reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
        }

        // A negative or oversized count is cut down to the number of whole records left in the
        // stream.
        if (pointCount < 0 || pointCount > reader.GetRemainingLength() / recordSize)
        {
            pointCount = (short) (reader.GetRemainingLength() / recordSize);
        }

        var points = new PointD[pointCount];
        var knots = new int[pointCount];
        // All coordinates come first and the knot values follow as a separate block, so these two
        // loops must run in this order.
        for (int i = 0; i < pointCount; i++)
        {
            points[i] = new PointD(reader.ReadLength(cdrReader.BitDepth), reader.ReadLength(cdrReader.BitDepth));
        }

        for (int i = 0; i < pointCount; i++)
        {
            if (compact)
            {
                knots[i] = reader.ReadByteValue();
            }
            else
            {
                knots[i] = reader.ReadInt32();
            }
        }

        ppdt.KnotVecor = knots;
        ppdt.Points = points;
        // IsEnabled records whether the compact form was read.
        ppdt.IsEnabled = compact;
    }

    /// <summary>
    /// Reads a fixed layout: a four-byte kind, four skipped bytes, the start point and the end
    /// point. It then skips a gap sized from the record length and reads the radius. Kind 0 gives a
    /// two-point line with zero knots. Kind 1 gives a path that runs along X = start.X to end.Y and
    /// then along Y = end.Y to the end point. Any other kind leaves the object unchanged.
    /// </summary>
    private void ProcessVersion24Record(CdrBinaryReader reader, CdrReader cdrReader, CdrPpdt ppdt, int size)
    {
        int kind = reader.ReadInt32();
        reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
        var start = new PointD(reader.ReadLength(cdrReader.BitDepth), reader.ReadLength(cdrReader.BitDepth));
        var end = new PointD(reader.ReadLength(cdrReader.BitDepth), reader.ReadLength(cdrReader.BitDepth));
        reader.GetStream().Seek((long) (size - 28), System.IO.SeekOrigin.Current);
        double radius = reader.ReadLength(cdrReader.BitDepth);

        if (kind == 0)
        {
            ppdt.KnotVecor = new int[2];
            ppdt.Points = new PointD[] { start, end };
            ppdt.IsEnabled = false;
        }

        if (kind == 1)
        {
            // A non-zero radius rounds the corner: the points just before and after the corner are
            // pulled back by the radius along each leg and doubled. For start (0,0), end (10,10)
            // and radius 2, dx = 2 and dy = -2, giving (0,0), (0,8), (0,8), (0,10), (2,10),
            // (2,10), (10,10).
            if (radius != 0d)
            {
                ppdt.KnotVecor = new int[] { 2, 2, 2, 0, 2, 2, 2 };
                double dx = start.X > end.X ? -radius : radius;
                double dy = start.Y > end.Y ? radius : -radius;
                ppdt.Points = new PointD[]
                {
                    start,
                    new PointD(start.X, end.Y + dy),
                    new PointD(start.X, end.Y + dy),
                    new PointD(start.X, end.Y),
                    new PointD(start.X + dx, end.Y),
                    new PointD(start.X + dx, end.Y),
                    end
                };
            }
            else
            {
                // Without a radius the path is three points with a sharp corner at (start.X,
                // end.Y).
                ppdt.KnotVecor = new int[] { 1, 1, 1 };
                ppdt.Points = new PointD[] { start, new PointD(start.X, end.Y), end };
            }

            ppdt.IsEnabled = false;
        }
    }
}
