/*
 * Casts the record to StyleContainer, wraps the stream in a BinaryWriter and hands the record's
 * style to a new QuadWriter, then reports success.
 */
using System;
using System.IO;

internal sealed class ArrayPayloadWriter2:EntityWriter4 {
    internal override System.Boolean WriteContent(ShapeRecord5 record,System.IO.Stream stream) {
        // A record of any other type throws InvalidCastException here, before anything is written.
        StyleContainer container=(StyleContainer)record;
        System.IO.BinaryWriter writer=new System.IO.BinaryWriter(stream);
        new QuadWriter().WriteTo(writer,container.GetStyle());
        return true;
    }
}
