/*
 * Parses a header as two little-endian 16-bit fields, a kind and then a signed code, into a
 * LabelledShortRecord built from the incoming state, which then replaces the caller's state.
 */
using System;
using System.IO;

internal sealed class HeaderRecordReader : HeaderReaderBase {
    public HeaderRecordReader() {
    }
    internal override bool TryRead(ref StateBase state, Stream stream) {
        LabelledShortRecord record = new LabelledShortRecord(state);
        BinaryReader binaryReader = new BinaryReader(stream);
        ushort kind = binaryReader.ReadUInt16();
        // An undefined kind returns false after only the two kind bytes are consumed, and state is
        // left as it was.
        if (Enum.IsDefined(typeof(ResourceKind), kind))
            record.SetLabel((ResourceKind)kind);
        else
            return false;
        record.SetCode(binaryReader.ReadInt16());
        state = record;
        return true;
    }
}
