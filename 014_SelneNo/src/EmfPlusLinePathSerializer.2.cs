/*
 * Reads and writes the path of an EMF+ line path object by delegating to the path serializer with
 * its true flag set. Reading takes a leading int32 as the path flags, and writing puts the point
 * count in that slot.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusLinePathSerializer
{
    public static EmfPlusLinePath ReadLinePath(BinaryReader reader)
    {
        var res = new EmfPlusLinePath();
        var flags = reader.ReadInt32();
        res.LinePath = EmfPlusPathSerializer.ReadPath(reader, true, flags);

        return res;
    }

    public static void WriteLinePath(EmfPlusLinePath path, BinaryWriter writer)
    {
        writer.Write(path.LinePath.PathPoints.Length);
        EmfPlusPathSerializer.WritePath(path.LinePath, writer, true);
    }
}
