/*
 * Writes a DrawEllipseRecord's pen to the stream, using UqsSerializer when the record's flag bit
 * is set and Vector4Serializer otherwise.
 */
using System.IO;

internal sealed class ContainerSerializer2 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 encodableObject, Stream encodeTo)
	{
		DrawEllipseRecord record = (DrawEllipseRecord)encodableObject;
		BinaryWriter binaryWriter = new BinaryWriter(encodeTo);
		if (record.GetFlagBit())
		{
			new UqsSerializer().WriteTo(record.GetPen(), binaryWriter);
		}
		else
		{
			new Vector4Serializer().WriteTo(record.GetPen(), binaryWriter);
		}
	}
}
