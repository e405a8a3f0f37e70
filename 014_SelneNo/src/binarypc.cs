/*
 * Two helpers for EMF and EMF+ data. TraceCounters keeps static tallies per record type and per
 * member for debug builds. PathRecordCodec reads and writes an EMF+ path object. ReadPath and
 * WritePath mirror each other: a graphics version, a point count, point flags and a reserved zero,
 * then the points in one of three encodings chosen by the flags, one type byte per point, and
 * optional padding to a 4-byte boundary.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Every public method here is marked Conditional("DEBUG"). Calls to them are compiled out of
/// callers built without DEBUG defined, and the tallies then stay empty.
/// </summary>
internal static class TraceCounters
{
    private static Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType, int> emfRecordCounts
        = new Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType, int>();
    private static Dictionary<SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType, int> emfPlusRecordCounts
        = new Dictionary<SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType, int>();
    private static Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType, int> emfRecordTotals
        = new Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType, int>();
    private static Dictionary<SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType, int> emfPlusRecordTotals
        = new Dictionary<SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType, int>();

    /// <summary>
    /// Holds a count of each traced item for every member name, sorted by member name.
    /// </summary>
    private static SortedDictionary<string, Dictionary<string, int>> memberItemCounts =
        new SortedDictionary<string, Dictionary<string, int>>();

    [Conditional("DEBUG")]
    public static void TraceCount(string item, string memberFullName)
    {
        // The inner dictionary is created the first time a member name is seen.
        if (memberItemCounts.TryGetValue(memberFullName, out var d))
            IncrementCount(d, item);
        else
        {
            d = new Dictionary<string, int>();
            IncrementCount(d, item);
            memberItemCounts[memberFullName] = d;
        }
    }

    [Conditional("DEBUG")]
    public static void TraceCount(bool isNotExecuted, string memberFullName, string item)
    {
    }

    private static void IncrementCount<TKey>(Dictionary<TKey, int> d, TKey key)
    {
        int p;
        // Adds one to an existing count, or starts a missing key at 1.
        d[key] = d.TryGetValue(key, out p) ? (p + 1) : 1;
    }

    private static List<KeyValuePair<TKey, TValue>> ToPairList<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        List<KeyValuePair<TKey, TValue>> l = new List<KeyValuePair<TKey, TValue>>();
        foreach (KeyValuePair<TKey, TValue> kv in dictionary)
        {
            l.Add(kv);
        }

        return l;
    }

    [Conditional("DEBUG")]
    public static void CountEmfRecordTotal(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType type)
    {
        IncrementCount(emfRecordTotals, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfRecord(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType type)
    {
        IncrementCount(emfRecordCounts, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfPlusRecord(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType type)
    {
        IncrementCount(emfPlusRecordCounts, type);
    }

    [Conditional("DEBUG")]
    public static void CountEmfPlusRecordTotal(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRecordType type)
    {
        IncrementCount(emfPlusRecordTotals, type);
    }
}

internal static class PathRecordCodec
{
    /// <summary>
    /// The encoded size must fit maxBytesCount, checked against the header plus the point data.
    /// When the check fails or count is negative, the path comes back with only version and flags
    /// set, and the reader is left just after the 12-byte header.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath ReadPath(BinaryReader reader, bool padding4,
        int maxBytesCount)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path =
            new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath();
        path.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
        int count = reader.ReadInt32();
        path.PathPointFlags = (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusPathPointFlags) reader.ReadInt16();
        reader.ReadInt16(); /*reserved*/
        // The header is 4 bytes of version, 4 of count, 2 of flags and 2 reserved.
        int headerSize = 12;

        if (count < 0)
        {
            return path;
        }

        // Flag 2048 is tested before 16384, so if both are set, the 2-bytes-per-point estimate and
        // PathPointCodec are used. The long cast keeps count times size from overflowing int.
        if ((((UInt16) path.PathPointFlags) & 2048) > 0)
        {
            // For example, 100 plain points need 100 times 8 plus 12, which is 812 bytes, so a cap
            // of 500 stops here.
            if ((long)count * 2 + headerSize > maxBytesCount)
            {
                return path;
            }
            path.PathPoints = PathPointCodec.ReadPoints(count, reader);
        }
        else if ((((UInt16) path.PathPointFlags) & 16384) > 0) // compressed points
        {
            if ((long)count * 4 + headerSize > maxBytesCount)
            {
                return path;
            }
            path.PathPoints = CompressedPointCodec.ReadPoints(count, reader);
        }
        else
        {
            if ((long)count * 8 + headerSize > maxBytesCount)
            {
                return path;
            }
            path.PathPoints = PointFSerializer.ReadPointFArray(count, reader);
        }

        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBasePointType[] pathPointTypes;
        // Flag 4096 selects RLE entries over plain point types; either way each entry is one byte,
        // count in all.
        if ((((UInt16) path.PathPointFlags) & 4096) > 0) // Compressed
        {
            pathPointTypes =
                new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointTypeRle[count];
            for(int i=0;i< pathPointTypes.Length;i++)
            {
                var r = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointTypeRle();
                r.Data = reader.ReadByte();
                pathPointTypes[i] = r;
            }

        }

        else
        {
            pathPointTypes = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointType[count];
            for(int i=0;i< pathPointTypes.Length;i++)
            {
                var r = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointType();
                r.Data = reader.ReadByte();
                pathPointTypes[i] = r;
            }
        }

        if (padding4) // padding
        {
            // Skips to the next 4-byte boundary of the stream position, e.g. from 37 to 40.
            int mod6 = (int)(reader.BaseStream.Position % 4);
            if (mod6 > 0)
            {
                reader.BaseStream.Seek((4 - mod6), SeekOrigin.Current);
            }
        }
        path.PathPointTypes = pathPointTypes;

        return path;
    }

    /// <summary>
    /// A path without points writes nothing. PathPointTypes must be the array type that matches
    /// flag 4096, as ReadPath builds it; otherwise the as cast yields null and reading Length
    /// throws.
    /// </summary>
    public static void WritePath(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path, BinaryWriter writer, bool padding4)
    {
        if (path.PathPoints == null)
        {
            return;
        }
        EmfPlusVersionCodec.WriteGraphicsVersion(path.Version, writer);
        // The count is taken from PathPoints.Length, so the type array must have the same length
        // for the record to read back.
        writer.Write(path.PathPoints.Length);
        writer.Write((UInt16) path.PathPointFlags);
        writer.Write((UInt16) 0);

        var flags = path.PathPointFlags;

        if (((UInt16) flags & 2048) > 0)
        {
            PathPointCodec.WritePoints(path.PathPoints, writer);
        }
        else if ((((UInt16) flags) & 16384) > 0) // compressed points
        {
            CompressedPointCodec.WritePoints(path.PathPoints, writer);
        }
        else
        {
            PointFSerializer.WritePointFArray(path.PathPoints, writer);
        }

        if ((((UInt16) flags) & 4096) > 0) // Compressed
        {
            var cpts = path.PathPointTypes as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointTypeRle[];
            for(int i=0;i< cpts.Length;i++)
            {
                writer.Write((Byte)cpts[i].Data);
            }
        }

        else
        {
            var pts = path.PathPointTypes as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathPointType[];
            for(int i=0;i< pts.Length;i++)
            {
                writer.Write((Byte)pts[i].Data);
            }
        }

        if (padding4) //padding
        {
            int remainder = (int)(writer.BaseStream.Position % 4);
            if (remainder > 0)
            {
                // Pads with zero bytes up to a 4-byte boundary, e.g. 2 bytes at position 38.
                writer.Write(new byte[4 - remainder]);
            }
        }
    }
}
