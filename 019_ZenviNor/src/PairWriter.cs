/*
 * Writes a pair record's two values to the stream in order and always reports success.
 */
using System.IO;

internal sealed class PairWriter : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 record, Stream stream)
	{
		PairRecord3 pair = (PairRecord3)(object)record;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(pair.ajal());
		binaryWriter.Write(pair.ajan());
		return true;
	}
}
