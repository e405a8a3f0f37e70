/*
 * Recognizes a record by a fixed tag and reads it as a DoubleArrayRecord: a chunk name, a 4-byte
 * unit type, a 4-byte count, then that many big-endian 8-byte doubles.
 */
using ZenviNor;

[StringValue]
internal sealed class StreamRecordReader2 : PsdDecoder
{
	public override bool CanRead(StreamContainer stm)
	{
		return PsdDecoder.IsMatchAt(stm, 1433290348);
	}

	public override ContainerSegment Read(StreamContainer stm)
	{
		CadName name = PsdDecoder.ReadExpectedChunk(stm, typeof(DoubleArrayRecord), 1433290348);
		byte[] buffer = PsdStreamHelper.ReadExactBytes(stm, 8L);
		MeasureUnit type = (MeasureUnit)BigEndianConverter.ReadInt32BigEndian(buffer, 0);
		int count = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
		// The size is computed in long to avoid int overflow; for example, a count of 300,000,000
		// needs 2,400,000,000 bytes. Negative or oversized counts throw before any allocation.
		if (count < 0 || (long)count * 8L > stm.Stream.Length - stm.Stream.Position)
		{
			throw new System.IO.InvalidDataException();
		}
		buffer = PsdStreamHelper.ReadExactBytes(stm, (long)count * 8L);
		double[] values = new double[count];
		for (int i = 0; i < count; i++)
		{
			values[i] = BigEndianConverter.ReadDoubleBigEndian(buffer, i * 8);
		}
		return new DoubleArrayRecord(name, type, values);
	}
}
