using System.IO;

/// <summary>
/// Writes a scaled value record
/// </summary>
internal sealed class BinaryRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		ScaledValue value = (ScaledValue)key;
		// The amount is cast to uint, so a negative value is written as its two's complement.
		writer.Write((uint)value.GetAmount());
		return true;
	}
}
