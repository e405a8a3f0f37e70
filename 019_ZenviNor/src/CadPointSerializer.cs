/*
 * Reads and writes a two-dimensional point as an X double followed by a Y double through a
 * DoubleBitCodec, so both methods must keep that order.
 */
using System;

internal sealed class CadPointSerializer : CadObjectBase2 {
	public CoordinatePair3 ReadHandle() {
		CoordinatePair3 point = new CoordinatePair3();
		// The codec starts at the current Position, and afterwards Position moves to the codec's
		// offset so the next read continues past the point.
		DoubleBitCodec reader = new DoubleBitCodec(Buffer, Position);
		point.SetX(reader.ReadDouble());
		point.SetY(reader.ReadDouble());
		Position = reader.GetOffset();
		return point;
	}

	public static void WritePoint(ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint point, BitWriter5 writer) {
		DoubleBitCodec codec = new DoubleBitCodec(writer);
		codec.WriteDouble(point.X);
		codec.WriteDouble(point.Y);
	}
}
