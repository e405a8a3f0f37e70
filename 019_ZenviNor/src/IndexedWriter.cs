/*
 * Writes the common header for a key, then the key's handle as an unsigned 32-bit value.
 */
using System.IO;

internal sealed class IndexedWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		HandleHolder2 handleHolder = (HandleHolder2)key;
		writer.Write((uint)handleHolder.GetHandle());
		return true;
	}
}
