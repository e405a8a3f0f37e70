/*
 * Moves one point between a PointElement and binary data: WriteChunk stores reader.ReadPoint() in
 * the element, and WriteHeader passes the element's point to writer.WritePointYX. Both throw
 * ArgumentException, naming this class and the element's type, for any element that is not a
 * PointElement.
 */
using System;

internal sealed class NodeRouter : ChunkWriterBase {
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record) {
        var target = element as PointElement;
        if (target == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        
        target.SetPoint(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer) {
        var target = element as PointElement;
        if (target == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        
        writer.WritePointYX(target.GetPoint());
    }
}
