/*
 * Reads a raster operation code and four Int16 values from the stream into a new ReadSession,
 * which replaces d.
 */
using System.IO;

internal sealed class HeaderReader2 : HeaderReaderBase {
    public HeaderReader2() {
    }
    internal override bool TryRead(ref StateBase d, Stream v) {
        ReadSession session = new ReadSession(d);
        BinaryReader reader = new BinaryReader(v);
        uint rawCode = reader.ReadUInt32();
        RasterOperationCode operation = RasterOperationCode.BLACKNESS;
        // An unknown code returns false with d unchanged, though four bytes have already been
        // read.
        if (RasterOperationTable.TryGetOperation(ref operation, rawCode)) {
            session.d(operation);
        } else {
            return false;
        }
        session.d(reader.ReadInt16());
        session.v(reader.ReadInt16());
        session.c(reader.ReadInt16());
        session.t(reader.ReadInt16());
        d = session;
        return true;
    }
}
