/*
 * Fills a CdrNurbsCurve from a record body: a 16-bit point count, skipped bytes, every point, then
 * one knot per point, with version 2400 handed to bgqa. A length that disagrees with the count is
 * read as a closed curve only when it is exactly 49 bytes.
 */
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using System.IO;

internal sealed partial class CdrPpdtRecordReader : CdrObjectReader
{
	protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader loader, CdrObject cdrObject, int length)
	{
		CdrNurbsCurve curve = cdrObject as CdrNurbsCurve;
		if (curve != null)
		{
			if (loader.Version == 2400)
			{
				bgqa(reader, loader, curve, length);
				return;
			}
			bool isClosed = false;
			int pointsCount = reader.ReadInt16();
			// Each entry is two coordinates plus a 4-byte knot, so 8 bytes at precision 16 and 12
			// otherwise; the +6 below covers the count and the skipped bytes, and closed curves
			// drop 3 for their one-byte knots.
			short pointSize = (short)(2 * ((loader.Precision == 16) ? 2 : 4) + 4);
			if (pointsCount * pointSize + 6 != length)
			{
				if (length != 49)
				{
					return;
				}
				isClosed = true;
			}
			if (isClosed)
			{
				reader.GetStream().Seek(2L, SeekOrigin.Current);
				pointSize -= 3;
			}
			else
			{
				reader.GetStream().Seek(4L, SeekOrigin.Current);
			}
			// Clamps a negative or oversized count to what the remaining bytes can hold.
			if (pointsCount < 0 || pointsCount > reader.GetRemainingBytes() / pointSize)
			{
				pointsCount = (short)(reader.GetRemainingBytes() / pointSize);
			}
			int i = 0;
			int j = 0;
			PointD[] points = new PointD[pointsCount];
			int[] knots = new int[pointsCount];
			for (i = 0; i < pointsCount; i++)
			{
				points[i] = new PointD(reader.ReadScaledLength(loader.Precision), reader.ReadScaledLength(loader.Precision));
			}
			for (j = 0; j < pointsCount; j++)
			{
				knots[j] = (isClosed ? reader.ReadByteValue() : reader.ReadInt32());
			}
			curve.KnotVecor = knots;
			curve.Points = points;
			curve.IsClosed = isClosed;
		}
	}
}
