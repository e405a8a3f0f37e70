/*
 * Writes an anchor record in fixed order: the anchor as 16 bits, the label through QuadWriter,
 * then the end value before the start value.
 */
using System.IO;

internal sealed class HeaderWriter4 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		// Any record that is not an AnchorRecord throws InvalidCastException here.
		AnchorRecord anchorRecord = (AnchorRecord)(object)record;
		binaryWriter.Write((ushort)anchorRecord.GetAnchor());
		new QuadWriter().WriteTo(binaryWriter, anchorRecord.GetLabel());
		binaryWriter.Write(anchorRecord.GetEndValue());
		binaryWriter.Write(anchorRecord.GetStartValue());
		return true;
	}
}
