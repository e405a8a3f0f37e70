/*
 * Writes the shared record header, then the single key value of a KeyedItem2, and reports success.
 */
using System.IO;

internal sealed class BjgjRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter binaryWriter)
	{
		BinaryPayloadWriter.WriteHeader(key, binaryWriter);
		KeyedItem2 item = (KeyedItem2)(object)key;
		binaryWriter.Write(item.GetKey());
		return true;
	}
}
