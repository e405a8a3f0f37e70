/*
 * Wraps the record in a ByteBuffer2 and fills it with as many stream bytes as its GetFlags5 value
 * gives.
 */
using System.IO;

internal sealed class ByteBufferLoader : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
	{
		ByteBuffer2 buffer = new ByteBuffer2(record);
		buffer.SetData(reader.ReadBytes((int)buffer.GetFlags5()));
		record = buffer;
		return true;
	}
}
