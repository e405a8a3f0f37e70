/*
 * Reads and writes an EMF+ region-node path as an Int32 length followed by path data. On write the
 * length is the path's point count, and on read that value is passed to ReadPath as its length.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class RegionNodePathCodec
{
    public static EmfPlusRegionNodePath ReadRegionNodePath(BinaryReader reader)
    {
        EmfPlusRegionNodePath result = new EmfPlusRegionNodePath();
        int length = reader.ReadInt32();

        result.RegionNodePath = PathRecordCodec.ReadPath(reader, true, length);
        return result;
    }

    public static void WriteRegionNodePath(EmfPlusRegionNodePath instance, BinaryWriter writer)
    {
        writer.Write(instance.RegionNodePath.PathPoints.Length);
        PathRecordCodec.WritePath(instance.RegionNodePath, writer, true);
    }
}
