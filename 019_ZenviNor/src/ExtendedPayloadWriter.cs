/*
 * Writes a NodeLink2 as its parent narrowed to a ushort. The index is written only when the flags
 * exceed 4.
 */
using System.IO;

internal sealed class ExtendedPayloadWriter : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		NodeLink2 link = (NodeLink2)record;
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write((ushort)link.GetParent());
		if (link.GetFlags() > 4u)
		{
			writer.Write(link.GetIndex());
		}
		return true;
	}
}
