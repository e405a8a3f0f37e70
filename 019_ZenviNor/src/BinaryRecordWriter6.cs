/*
 * Writes a block record to a stream: first its payload through a QuadWriter, then its origin X and
 * origin Y, in that order.
 */
using System.IO;

internal sealed class BinaryRecordWriter6 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		BlockInfo blockInfo = (BlockInfo)record;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		new QuadWriter().WriteTo(binaryWriter, blockInfo.GetPayload());
		binaryWriter.Write(blockInfo.GetOriginX());
		binaryWriter.Write(blockInfo.GetOriginY());
		return true;
	}
}
