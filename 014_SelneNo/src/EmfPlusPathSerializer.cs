/*
 * Reads and writes an EmfPlusPath in this order: graphics version, 32-bit point count, 16-bit
 * point flags, a 16-bit reserved word, the points, and one type byte per point, optionally
 * followed by padding to a 4-byte stream boundary. The flags choose one of three point encodings.
 * ReadPath checks that the points fit before endOfRecord and returns a partly filled path instead
 * of throwing when they don't. WritePath makes the same flag tests in the same order, so a written
 * path reads back in the same encoding.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using PointF = SelneNo.PointF;

internal static class EmfPlusPathSerializer
{
    public static EmfPlusPath ReadPath(BinaryReader r, bool readAlignPoints, int endOfRecord)
    {
        var result = new EmfPlusPath();

        result.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(r);
        var pointCount = r.ReadInt32();
        var pointFlags = (EmfPlusPathPointFlags)r.ReadInt16();
        result.PathPointFlags = pointFlags;

        r.ReadInt16();

        // Counts the 12 header bytes that sit ahead of the points in the bounds checks below.
        var baseOffsetStart = 12;
        // A negative count returns a path with only Version and PathPointFlags filled; PathPoints
        // and PathPointTypes stay unset.
        if (pointCount < 0)
        {
            return result;
        }

        PointF[] pathPoint = null;
        if ((pointFlags & EmfPlusPathPointFlags.U2FormatPoints) > 0)
        {
            // This encoding takes 2 bytes per point. The cast to long keeps a huge count from
            // overflowing: for example, 1000 points need 1000*2+12 = 2012 bytes within
            // endOfRecord.
            if ((long)pointCount * 2 + baseOffsetStart > endOfRecord)
                return result;

            pathPoint = PackedPointSerializer.ReadPoints(pointCount, r);
        }
        else if ((pointFlags & EmfPlusPathPointFlags.U1FormatPoints) > 0)
        {
            // This encoding takes 4 bytes per point, for example 10 points need 52 bytes.
            if ((long)pointCount * 4 + baseOffsetStart > endOfRecord)
                return result;

            pathPoint = PointArraySerializer.ReadPoints(pointCount, r);
        }
        else
        {
            // When neither format flag is set, points are read as PointF at 8 bytes each, so 10
            // points need 92 bytes.
            if ((long)pointCount * 8 + baseOffsetStart > endOfRecord)
                return result;

            pathPoint = PointFSerializer.ReadPointFArray(pointCount, r);
        }

        result.PathPoints = pathPoint;

        EmfPlusBasePointType[] pointTypes;
        // Both branches read exactly one type byte per point; only the element class differs with
        // the compression flag.
        if ((pointFlags & EmfPlusPathPointFlags.CompressedValuesArePresent) > 0)
        {
            pointTypes = new EmfPlusPathPointTypeRle[pointCount];
            for (var i = 0; i < pointTypes.Length; i++)
            {
                var pointRleType = new EmfPlusPathPointTypeRle();
                pointRleType.Data = r.ReadByte();

                pointTypes[i] = pointRleType;
            }
        }
        else
        {
            pointTypes = new EmfPlusPathPointType[pointCount];
            for (var i = 0; i < pointTypes.Length; i++)
            {
                var pointType = new EmfPlusPathPointType();
                pointType.Data = r.ReadByte();

                pointTypes[i] = pointType;
            }
        }

        if (readAlignPoints)
        {
            // Skips ahead to the next multiple of 4 in the stream. For example, position 22 gives
            // fixX 2 and a 2-byte skip to 24, while position 24 skips nothing.
            var fixX = (int)(r.BaseStream.Position % 4);
            if (fixX > 0)
            {
                r.BaseStream.Seek(4 - fixX, SeekOrigin.Current);
            }
        }

        result.PathPointTypes = pointTypes;
        return result;
    }

    public static void WritePath(EmfPlusPath value, BinaryWriter writer, bool writeAlignPoints)
    {
        // A path without points writes nothing at all, not even the version or the count.
        if (value.PathPoints == null)
        {
            return;
        }

        EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(value.Version, writer);
        // The count written is the point array length. A reader then reads that many type bytes,
        // so PathPointTypes must have the same length.
        writer.Write(value.PathPoints.Length);
        writer.Write((Int16)value.PathPointFlags);

        writer.Write((Int16)0);

        var pointFlags = value.PathPointFlags;
        if ((pointFlags & EmfPlusPathPointFlags.U2FormatPoints) > 0)
        {
            PackedPointSerializer.WritePoints(value.PathPoints, writer);
        }
        else
        {
            if ((pointFlags & EmfPlusPathPointFlags.U1FormatPoints) > 0)
            {
                PointArraySerializer.WritePoints(value.PathPoints, writer);
            }
            else
            {
                PointFSerializer.WritePointFArray(value.PathPoints, writer);
            }
        }

        if ((pointFlags & EmfPlusPathPointFlags.CompressedValuesArePresent) > 0)
        {
            // The runtime class of the type array must match the compression flag, because the
            // as-cast yields null otherwise.
            var rlePoints = value.PathPointTypes as EmfPlusPathPointTypeRle[];
            for (var i = 0; i < rlePoints.Length; i++)
            {
                writer.Write((byte)rlePoints[i].Data);
            }
        }
        else
        {
            var points = value.PathPointTypes as EmfPlusPathPointType[];
            for (var i = 0; i < points.Length; i++)
            {
                writer.Write((byte)points[i].Data);
            }
        }

        if (writeAlignPoints)
        {
            // Pads with zero bytes to the same 4-byte boundary that ReadPath skips to.
            var offset = (int)(writer.BaseStream.Position % 4);
            if (offset > 0)
            {
                var align = new byte[4 - offset];
                writer.Write(align);
            }
        }
    }
}
