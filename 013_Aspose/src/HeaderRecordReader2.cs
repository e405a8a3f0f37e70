/*
 * Reads one header record from the stream into state, returning false when the leading 16-bit kind
 * is not a defined HeaderKind. On success, eight more 16-bit values and a payload follow, and the
 * new record replaces state.
 */
using System;
using System.Reflection;
using System.IO;
using System.Diagnostics.CodeAnalysis;

internal sealed class HeaderRecordReader2 : HeaderReaderBase {
    public HeaderRecordReader2() {}

    internal override bool TryRead(ref StateBase state, System.IO.Stream stream) {
        HeaderRecord3 record = new HeaderRecord3(state);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        ushort kind = reader.ReadUInt16();
        if (Enum.IsDefined(typeof(HeaderKind), kind)) {
            record.d((HeaderKind)kind);
        }
        else {
            // The kind's two bytes are already consumed, and state is left unchanged.
            return false;
        }
        record.d(reader.ReadUInt16());
        record.v(reader.ReadUInt16());
        record.c(reader.ReadUInt16());
        record.t(reader.ReadUInt16());
        record.n(reader.ReadUInt16());
        record.B(reader.ReadUInt16());
        record.b(reader.ReadUInt16());
        record.m(reader.ReadUInt16());
        // The payload byte count is twice record.ixy(), with the offset taken from the record's
        // v().
        record.d((ExtPenObject)new PayloadReader((long)((StateBase)record).v(), (int)record.ixy() * 2).EUqiFd(reader));
        state = record;
        return true;
    }
}
