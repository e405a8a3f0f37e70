/*
 * Base for writers of ShapeRecord5 data: subclasses write content, while the shared WriteHeader
 * writes the flags, then the link as ushort.
 */
using System.IO;

internal abstract class EntityWriter4
{
    internal abstract bool WriteContent(ShapeRecord5 record, Stream stream);

    internal static bool WriteHeader(ShapeRecord5 record, Stream stream)
    {
        Stream target = stream;
        var writer = new BinaryWriter(target);
        var headerWriter = writer;
        headerWriter.Write(record.GetFlags());
        headerWriter.Write((ushort)record.GetLink());

        return true;
    }
}
