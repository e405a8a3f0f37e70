/*
 * Writes the shared header for the key, then the ItemRef's version, then its state through a
 * WhwWriter, and always returns true; a key that is not an ItemRef makes the cast throw.
 */
using System.IO;

internal sealed class RecordWriter5 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		ItemRef itemRef = (ItemRef)key;
		writer.Write(itemRef.GetVersion());
		new WhwWriter().WriteBinary(writer, itemRef.GetState());
		return true;
	}
}
