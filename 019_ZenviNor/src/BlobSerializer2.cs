/*
 * Stores a PolygonShape2 as an Int32 point count followed, only when the count is positive, by the
 * points through PointFIO.
 */
using System.IO;

internal static class BlobSerializer2 {
	public static PolygonShape2 ReadBlob(BinaryReader reader) {
		int num = reader.ReadInt32();
		PolygonShape2 shape = new PolygonShape2();
		// A zero or negative count yields a shape with no points set.
		if (num > 0) {
			shape.SetPoints(PointFIO.ReadPointFArray(num, reader));
		}
		return shape;
	}

	public static void WriteBlob(PolygonShape2 data, BinaryWriter writer) {
		writer.Write(data.GetPoints().Length);
		if (data.GetPoints().Length != 0) {
			PointFIO.WritePointFArray(data.GetPoints(), writer);
		}
	}
}
