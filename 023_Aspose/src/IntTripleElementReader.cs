/*
 * Reads nine consecutive 32-bit integers into a MatrixData2 made of three IntTriple rows. The
 * stream has no field tags, so the read order must match the file layout.
 */
using System.IO;

internal sealed class IntTripleElementReader : BinaryElementReader {

	public IntTripleElementReader() : base() {
	}

	internal override Record ReadElement(BinaryReader reader) {
		// The rows d, v and c are each created and then filled with their own d, v and c values,
		// in that order.
		MatrixData2 matrix = new MatrixData2();
		matrix.d(new IntTriple());
		matrix.d().d(reader.ReadInt32());
		matrix.d().v(reader.ReadInt32());
		matrix.d().c(reader.ReadInt32());
		matrix.v(new IntTriple());
		matrix.v().d(reader.ReadInt32());
		matrix.v().v(reader.ReadInt32());
		matrix.v().c(reader.ReadInt32());
		matrix.c(new IntTriple());
		matrix.c().d(reader.ReadInt32());
		matrix.c().v(reader.ReadInt32());
		matrix.c().c(reader.ReadInt32());
		return matrix;
	}
}
