/*
 * Writes a TrailerRecord through a BinaryWriter over the stream: the handle code, then the codes
 * and shorts. The signature flag decides between an extra first short, when it is invalid, and a
 * trailing nested image record, when it is valid.
 */
using System.IO;

internal sealed class StreamRecordWriter : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 value, Stream stream)
	{
		TrailerRecord record = (TrailerRecord)value;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(RasterOpCodes.GetCode(record.GetHandleData()));
		binaryWriter.Write(record.GetFirstCode());
		binaryWriter.Write(record.GetSecondCode());
		if (!record.IsSignatureValid())
		{
			binaryWriter.Write(record.GetFirstShort());
		}
		binaryWriter.Write(record.GetSecondShort());
		binaryWriter.Write(record.GetThirdShort());
		binaryWriter.Write(record.GetThirdCode());
		binaryWriter.Write(record.GetFourthCode());
		if (record.IsSignatureValid())
		{
			new ImageWriter2().WriteTo(binaryWriter, record.GetNestedRecord());
		}
		return true;
	}
}
