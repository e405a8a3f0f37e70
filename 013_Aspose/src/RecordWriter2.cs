/*
 * Writes a record as its kind, then its length, then each integer value in array order.
 */
using System.IO;


internal sealed class RecordWriter2 : QuadRecordWriterBase
{
	public RecordWriter2()
	{
	}

	internal override void WriteRecord(BinaryWriter writer, AffineTransform2 value)
	{
		RecordData record = (RecordData)(object)value;
		writer.Write(record.GetKind());
		writer.Write(record.GetLength());
		int[] array = record.GetValues();
		foreach (int num in array)
		{
			writer.Write(num);
		}
	}
}
