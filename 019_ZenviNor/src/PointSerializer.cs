/*
 * Stores a ScaleSettings2 as an Int32 unit value followed by the X and Y scales as 32-bit floats,
 * in the same order both ways.
 */
using System.IO;

internal static class PointSerializer {
	public static ScaleSettings2 ReadPoint(BinaryReader reader) {
		ScaleSettings2 paper = new ScaleSettings2();
		paper.SetUnits(reader.ReadInt32());
		paper.SetScaleX(reader.ReadSingle());
		paper.SetScaleY(reader.ReadSingle());
		return paper;
	}

	public static void WritePoint(ScaleSettings2 paper, BinaryWriter writer) {
		writer.Write(paper.GetUnits());
		// Scales are narrowed to float here, matching the ReadSingle calls in ReadPoint.
		writer.Write((float)paper.GetScaleX());
		writer.Write((float)paper.GetScaleY());
	}
}
