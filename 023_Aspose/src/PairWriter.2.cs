/*
 * Writes an ElementRecord's first and second values, in that order.
 */
using System.IO;

internal sealed class PairWriter : SerializerBase
{
	public PairWriter()
	{
	}

	internal override void WritePair(BinaryWriter writer, Record4 record)
	{
		ElementRecord element = (ElementRecord)record;
		writer.Write(element.GetFirst());
		writer.Write(element.GetSecond());
	}
}
