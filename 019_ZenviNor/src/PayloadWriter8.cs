/*
 * Writes only the shared header for the key and always reports success.
 */
using System.IO;

internal sealed class PayloadWriter8 : BinaryPayloadWriter {
	internal override bool WriteBody(FileCacheKey key,BinaryWriter writer) {
		BinaryPayloadWriter.WriteHeader(key,writer);
		return true;
	}
}
