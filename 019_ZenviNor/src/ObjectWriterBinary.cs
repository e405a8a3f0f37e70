/*
 * Writes only the header for the given key and then returns true without writing anything else.
 */
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities.AcDimensions;
internal sealed class ObjectWriterBinary : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey template, BinaryWriter writer)
    {
        WriteHeader(template, writer);
        return true;
    }
}
