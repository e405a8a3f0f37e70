/*
 * Replaces the record with a ShapeTarget wrapping it and reads nothing from the stream.
 */
using System.IO;

internal sealed class StreamWrapReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 entity, Stream stream)
    {
        entity = new ShapeTarget(entity);
        return true;
    }
}
