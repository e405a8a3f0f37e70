/*
 * Replaces the header with a ZeroReservedField built from it without reading the stream, and
 * returns true.
 */
using System;
using System.IO;

internal sealed class ZvWrapperStep:StreamHeaderCodec {
    internal override System.Boolean ReadInto(ref PacketHeader3 header,System.IO.Stream stream) {
        ZeroReservedField field=new ZeroReservedField(header);
        header=field;
        return true;
    }
}
