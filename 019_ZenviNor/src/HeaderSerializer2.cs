/*
 * Writes a ShortPairBox's first and then its second value back to back in binary form and always
 * reports success.
 */
using System.IO;

internal sealed class HeaderSerializer2 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 src, Stream outputStream)
	{
		ShortPairBox box = (ShortPairBox)src;
		BinaryWriter binaryWriter = new BinaryWriter(outputStream);
		binaryWriter.Write(box.GetFirstValue());
		binaryWriter.Write(box.GetSecondValue());
		return true;
	}
}
