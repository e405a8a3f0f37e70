/*
 * Reads a record body as raw bytes and replaces the passed record with a buffer that holds them.
 */
using System.IO;

internal sealed class ByteArrayReader : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
	{
		RawDataBuffer rawDataBuffer = new RawDataBuffer(record);
		rawDataBuffer.SetData(reader.ReadBytes((int)rawDataBuffer.GetFlags5()));
		record = rawDataBuffer;
		return true;
	}
}
