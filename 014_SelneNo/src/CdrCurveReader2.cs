/*
 * Fills a CdrCurve from its chunk: an Int32 point count, then both scaled coordinates of every
 * point, then one type byte per point. Objects that are not curves are left as they are.
 */
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class CdrCurveReader2 : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int extra)
    {
        var curve = cdrObject as CdrCurve;
        if (curve == null)
        {
            return;
        }

        int pointsCount = reader.ReadInt32();
        // A point costs two coordinates of 2 bytes at precision 16, otherwise 4, plus a type byte,
        // which makes 5 or 9. A bad count is cut to what fits: 50 bytes at precision 16 allow 10
        // points.
        short structSize = (short)((2 * (loader.Precision == 16 ? 2 : 4)) + 1);
        if (pointsCount < 0 || pointsCount > (reader.GetRemainingBytes() / structSize))
        {
            pointsCount = (int)(reader.GetRemainingBytes() / structSize);
        }

        PointD[] points = new PointD[pointsCount];
        byte[] pointTypes = new byte[pointsCount];
        for (int i = 0; i < pointsCount; i++)
        {
            points[i] = new PointD(reader.ReadScaledLength(loader.Precision), reader.ReadScaledLength(loader.Precision));
        }

        for (int i = 0; i < pointsCount; i++)
        {
            pointTypes[i] = reader.ReadByteValue();
        }

        curve.Points = points;
        curve.PointTypes = pointTypes;
    }
}
