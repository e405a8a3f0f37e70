/*
 * Writes a BrushTransform record's first value and then its second value.
 */
using System.IO;

internal sealed class PairWriter2 : RecordWriterBase2
{
	public PairWriter2()
	{
	}

	internal override void WritePair(Record3 record, BinaryWriter writer)
	{
		BrushTransform transform = (BrushTransform)(object)record;
		writer.Write(transform.GetFirst());
		writer.Write(transform.GetSecond());
	}
}
