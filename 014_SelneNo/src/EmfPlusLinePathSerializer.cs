/*
 * Stores a line path as a 32-bit point count followed by the path data from PathRecordCodec; the
 * writer emits the count first so that ReadPath receives it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusLinePathSerializer {
    public static EmfPlusLinePath ReadLinePath(BinaryReader reader) {
        EmfPlusLinePath emfPlusLinePath = new EmfPlusLinePath();
        // The count is read before ReadPath starts, because arguments are evaluated first.
        emfPlusLinePath.LinePath = PathRecordCodec.ReadPath(reader, true, reader.ReadInt32());
        return emfPlusLinePath;
    }

    public static void WriteLinePath(EmfPlusLinePath linePath, BinaryWriter writer) {
        writer.Write(linePath.LinePath.PathPoints.Length);
        PathRecordCodec.WritePath(linePath.LinePath, writer, true);
    }
}
