/// <summary>
/// Reads the geometry of a curve record into a bezier object, choosing the field layout by the
/// loader's file version. Below version 600 only a start point and flags are taken; newer layouts
/// add an end point, a point count and the point and command arrays. Coordinates and flags are read
/// at the loader's precision, and fixed gaps between fields are skipped by seeking, so each offset
/// must match its version range.
/// </summary>
internal sealed class CdrCurveReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int size)
    {
        CdrBezierObject bezier = cdrObject as CdrBezierObject;
        // Objects that are not beziers are left untouched and nothing is consumed from the stream.
        if (bezier == null)
        {
            return;
        }

        short pointCount;
        double startX = 0.0;
        double startY = 0.0;
        double endX = 0.0;
        double endY = 0.0;
        int flags = 0;
        // In this older layout the end point stays at (0,0) and no control points or commands are
        // assigned.
        if (loader.Version < 600)
        {
            startX = reader.ReadScaledLength(loader.Precision);
            startY = reader.ReadScaledLength(loader.Precision);
            endX = 0.0;
            endY = 0.0;
            if (loader.Version < 400)
            {
                reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            }
            reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
            flags = reader.ReadSizedValue(loader.Precision);
            reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
        }
        else
        {
            startX = reader.ReadScaledLength(loader.Precision);
            startY = reader.ReadScaledLength(loader.Precision);
            endX = reader.ReadScaledLength(loader.Precision);
            endY = reader.ReadScaledLength(loader.Precision);
            reader.GetStream().Seek(16L, System.IO.SeekOrigin.Current);
            reader.GetStream().Seek(16L, System.IO.SeekOrigin.Current);
            flags = reader.ReadSizedValue(loader.Precision);
            if (loader.Version < 800)
            {
                reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
            }
            else if (loader.Version >= 800 && loader.Version < 900)
            {
                reader.GetStream().Seek(12L, System.IO.SeekOrigin.Current);
            }
            else
            {
                reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
            }
            pointCount = reader.ReadInt16();
            reader.GetStream().Seek(2L, System.IO.SeekOrigin.Current);
            // Each point takes two coordinates plus one command byte: 2*2+1 = 5 bytes at precision
            // 16, otherwise 2*4+1 = 9.
            short pointRecordSize = (short)(2 * ((loader.Precision == 16) ? 2 : 4) + 1);
            // A negative or oversized count is cut to what the remaining bytes can hold; for
            // example 47 bytes left at 9 bytes per point gives 5 points.
            if (pointCount < 0 || pointCount > reader.GetRemainingBytes() / pointRecordSize)
            {
                pointCount = (short)(reader.GetRemainingBytes() / pointRecordSize);
            }

            SelneNo.FileFormats.Cdr.Types.PointD[] points = new SelneNo.FileFormats.Cdr.Types.PointD[pointCount];
            byte[] commands = new byte[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                points[i] = new SelneNo.FileFormats.Cdr.Types.PointD(reader.ReadScaledLength(loader.Precision), reader.ReadScaledLength(loader.Precision));
            }

            // All coordinates come first and all command bytes follow them, so the two loops
            // cannot be merged.
            for (int i = 0; i < pointCount; i++)
            {
                commands[i] = reader.ReadByteValue();
            }

            bezier.ControlPoints = points;
            bezier.Commands = commands;
        }

        bezier.Flags = flags;
        bezier.StartPoint = new SelneNo.FileFormats.Cdr.Types.PointD(startX, startY);
        bezier.EndPoint = new SelneNo.FileFormats.Cdr.Types.PointD(endX, endY);
    }
}
