/*
 * Wraps the incoming record in a WrappedShapeRecord without reading the stream, and always returns
 * true.
 */
using System.IO;
using ZenviNor.Dgn;

internal sealed class StreamWrapperFilter : RecordReaderBase {
    internal override bool ReadFrom(ref ShapeRecord5 fillEntryHeader, Stream stream) {
        fillEntryHeader = new WrappedShapeRecord(fillEntryHeader);
        return true;
    }
}
