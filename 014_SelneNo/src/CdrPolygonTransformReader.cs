/*
 * Reads a polygon transform body from a chunk stream and stores the angle count, next-point value,
 * two radii and a position on a CdrPolygonTransform. The loader's version decides where a 4-byte
 * gap is skipped, and its precision scales the position.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrPolygonTransformReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int length)
    {
        // Objects of other types are left as they are, and none of the body is read.
        CdrPolygonTransform transform = cdrObject as CdrPolygonTransform;
        if (transform == null)
        {
            return;
        }

        if (loader.Version < 1300)
            reader.GetStream().Seek(4, SeekOrigin.Current);
        int numAngles = reader.ReadInt32();
        int nextPoint;
        nextPoint = reader.ReadInt32();
        // Either branch consumes one more 4-byte value, so the radii start at the same offset: a
        // first value of 1 or less is replaced by the next int, otherwise the next int is skipped.
        if (nextPoint <= 1)
        {
            nextPoint = reader.ReadInt32();
        }

        else
        {
            reader.GetStream().Seek(4, SeekOrigin.Current);
        }

        if (loader.Version >= 1300)
            reader.GetStream().Seek(4, SeekOrigin.Current);
        double xRadius = reader.ReadDouble();
        double yRadius = reader.ReadDouble();
        double positionX = reader.ReadScaledLength(loader.Precision);
        double positionY = reader.ReadScaledLength(loader.Precision);

        // Copy the values to the object here
        transform.NumAngles = numAngles;
        transform.NextPoint = nextPoint;
        transform.XRadius = xRadius;
        transform.YRadius = yRadius;
        transform.Position = new PointD(positionX, positionY);
    }
}
