using System;

/// <summary>
/// Moves the edges of a RectangleElement2 between the file and the element. WriteChunk reads the
/// edges from the reader and passes them to befy, and WriteHeader writes befx()'s result through
/// WriteRectangleReversed. Both throw ArgumentException for any other Element5 type.
/// </summary>
internal sealed class ObjectSerializer2 : ChunkWriterBase {
    public override void WriteChunk(Element5 thisObject, BinaryStreamReader2 crDycrFileReader, PositionedRecord crDocument) {
        object obj = thisObject as RectangleElement2;
        if (obj == null) {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + thisObject.GetType().Name);
        }
        (obj as RectangleElement2).befy(crDycrFileReader.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 thisObject, BinaryRecordWriter7 io) {
        RectangleElement2 obj;
        if ((obj = thisObject as RectangleElement2) == null) {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + thisObject.GetType().Name);
        }
        io.WriteRectangleReversed(obj.befx());
    }
}
