/*
 * Casts the record to HandleHolder5, wraps the stream in a BinaryWriter and writes the record's
 * handle through a new BinaryRecordWriter9, then reports success.
 */
using System;
using System.IO;

internal sealed class BinaryPayloadWriter2:EntityWriter4 {
    internal override System.Boolean WriteContent(ShapeRecord5 record,System.IO.Stream stream) {
        HandleHolder5 holder=(HandleHolder5)record;
        System.IO.BinaryWriter writer=new System.IO.BinaryWriter(stream);
        new BinaryRecordWriter9().WriteTo(writer,holder.GetHandle());
        return true;
    }
}
