/*
 * Writes a ShortBounds record as left, top, right, bottom in that order and reports success; any
 * other record type fails the cast.
 */
using System.IO;

internal sealed class BinaryRecordWriter5 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		ShortBounds shortBounds = (ShortBounds)record;
		// The writer is not disposed, so the caller's stream stays open.
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(shortBounds.GetLeft());
		binaryWriter.Write(shortBounds.GetTop());
		binaryWriter.Write(shortBounds.GetRight());
		binaryWriter.Write(shortBounds.GetBottom());
		return true;
	}
}
