/*
 * Reads a CDR polygon transform's angle count, next-point value, two radii and position into the
 * object; objects of any other type are left alone. The layout depends on the file version. Before
 * 1300, four bytes precede the fields; from 1300 on, four bytes follow the next-point values.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class PolygonTransformRecordHandler : RecordProcessorBase
{
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader context, CdrObject cdrObject, int length)
    {
        CdrPolygonTransform transform = cdrObject as CdrPolygonTransform;
        if (transform == null)
        {
            return;
        }

        if (context.Version < 1300)
        {
            reader.GetStream().Seek(4L, SeekOrigin.Current);
        }

        int numAngles = reader.ReadInt32();
        int nextPoint = reader.ReadInt32();
        // A next-point value of 0 or 1 is replaced by the following int, and otherwise that int is
        // skipped, so both paths consume 8 bytes.
        if (nextPoint <= 1)
        {
            nextPoint = reader.ReadInt32();
        }
        else
        {
            reader.GetStream().Seek(4L, SeekOrigin.Current);
        }

        if (context.Version >= 1300)
        {
            reader.GetStream().Seek(4L, SeekOrigin.Current);
        }

        double xRadius = reader.ReadDouble();
        double yRadius = reader.ReadDouble();
        // The position coordinates are read with ReadLength at the context's bit depth, unlike the
        // radii, which are plain doubles.
        double x = reader.ReadLength(context.BitDepth);
        double y = reader.ReadLength(context.BitDepth);

        transform.NumAngles = numAngles;
        transform.NextPoint = nextPoint;
        transform.XRadius = xRadius;
        transform.YRadius = yRadius;
        transform.Position = new PointD(x, y);
    }
}
