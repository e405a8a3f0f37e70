/*
 * Decodes a 40-byte header into a TransformRecord: two 16-bit values, one 32-bit value, twenty
 * single bytes, then three more 32-bit values.
 */
using System.IO;

internal sealed class RecordHeaderReader2 : RecordReaderBase {

	public RecordHeaderReader2() : base() {
	}

	internal override Record4 ReadHeader(BinaryReader reader) {
		TransformRecord record = new TransformRecord();
		// Setter names repeat across widths, so each read must keep both its position and its
		// value type for the fields to land where they did.
		record.d(reader.ReadInt16());
		record.v(reader.ReadInt16());
		record.d(reader.ReadInt32());
		record.d(reader.ReadByte());
		record.v(reader.ReadByte());
		record.c(reader.ReadByte());
		record.t(reader.ReadByte());
		record.n(reader.ReadByte());
		record.B(reader.ReadByte());
		record.b(reader.ReadByte());
		record.m(reader.ReadByte());
		record.O(reader.ReadByte());
		record.u(reader.ReadByte());
		record.g(reader.ReadByte());
		record.e(reader.ReadByte());
		record.N(reader.ReadByte());
		record.Y(reader.ReadByte());
		record.M(reader.ReadByte());
		record.T(reader.ReadByte());
		record.K(reader.ReadByte());
		record.I(reader.ReadByte());
		record.V(reader.ReadByte());
		record.U(reader.ReadByte());
		// These three trailing 32-bit values end the header, leaving the reader just past its
		// fortieth byte.
		record.v(reader.ReadInt32());
		record.c(reader.ReadInt32());
		record.t(reader.ReadInt32());
		return record;
	}
}
