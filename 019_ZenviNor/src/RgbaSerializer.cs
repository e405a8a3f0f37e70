/*
 * Writes an Int16Bounds entity as left, top, right, bottom in that order, and any other entity
 * type throws on the cast.
 */
using System.IO;

internal sealed class RgbaSerializer : EntityWriterBase {
	internal override void WriteTo(BinaryWriter writer, ShallowCloneable entity) {
		Int16Bounds bounds = (Int16Bounds)entity;
		writer.Write(bounds.GetLeft());
		writer.Write(bounds.GetTop());
		writer.Write(bounds.GetRight());
		writer.Write(bounds.GetBottom());
	}
}
