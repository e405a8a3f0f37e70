/*
 * Writes a TransformData record as six 4-byte floats in the order d, v, c, t, n, B, casting each
 * value to float first.
 */
using System.IO;

internal sealed class TransformWriter : RecordWriterBase
{
	public TransformWriter()
	{
	}

	internal override void WriteComponents(Record3 record, BinaryWriter writer)
	{
		TransformData transform = (TransformData)record;
		writer.Write((float)transform.d());
		writer.Write((float)transform.v());
		writer.Write((float)transform.c());
		writer.Write((float)transform.t());
		writer.Write((float)transform.n());
		writer.Write((float)transform.B());
	}
}
