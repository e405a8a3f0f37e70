/*
 * Orders DWG object readers so that certain table and block types come first. LAYER through INSERT
 * get fixed negative ranks from -22 to -15, and layouts get 1000 plus their instance id. All other
 * types get rank 0. Two rank-0 objects are ordered by handle, and a null argument throws.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class AssocObjectComparer : IComparer<DwgObjectReader>
{
    public int Compare(DwgObjectReader x, DwgObjectReader y)
    {
        if (x == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923302131));
        }

        if (y == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923297546));
        }

        if (ReferenceEquals(x, y))
        {
            return 0;
        }

        int xRank = GetRank(x);
        int yRank = GetRank(y);

        if (xRank == yRank && xRank == 0)
        {
            // The handle's eight bytes are read back as an unsigned 64-bit number, so the ordering
            // is by unsigned value.
            ulong xHandle = BitConverter.ToUInt64(BitConverter.GetBytes(x.GetHandle2()), 0);
            ulong yHandle = BitConverter.ToUInt64(BitConverter.GetBytes(y.GetHandle2()), 0);

            if (xHandle == yHandle)
            {
                return 0;
            }

            return xHandle < yHandle ? -1 : 1;
        }

        // When only one side is unranked, its numeric object type becomes its rank. For example,
        // LAYER at -22 precedes any type whose enum value is not negative.
        if (xRank == 0)
        {
            xRank = (int)x.GetObjectType();
        }

        if (yRank == 0)
        {
            yRank = (int)y.GetObjectType();
        }

        if (xRank == yRank)
        {
            return 0;
        }

        return xRank < yRank ? -1 : 1;
    }

    private int GetRank(DwgObjectReader reader)
    {
        switch (reader.GetObjectType())
        {
            case AcDbObjectType.LAYER:
                return -22;
            case AcDbObjectType.APPID_BLOCK:
                return -21;
            case AcDbObjectType.LTYPE_CONTROL:
                return -20;
            case AcDbObjectType.BLOCK:
                return -19;
            case AcDbObjectType.ENDBLK:
                return -18;
            case AcDbObjectType.BLOCK_HEADER:
                return -17;
            case AcDbObjectType.BLOCK_CONTROL:
                return -16;
            case AcDbObjectType.INSERT:
                return -15;
            case AcDbObjectType.LAYOUT:
                // Layout with instance id 3 ranks 1003, so layouts sort by id after the fixed
                // types. The cast throws if the reader is not a LayoutRecord.
                return 1000 + ((LayoutRecord)reader).GetInstanceId();
            default:
                return 0;
        }
    }
}
