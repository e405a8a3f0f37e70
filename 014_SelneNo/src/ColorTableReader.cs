/*
 * Reads a unit-values section from a PSD stream. After checking the signature and reading the
 * class id, it reads an 8-byte big-endian header holding the unit and the count. It then reads
 * that many big-endian doubles into a UnitValuesRecord.
 */
using SelneNo;

[Tag]
internal sealed class ColorTableReader : PsdFormatHandler3
{
	public override bool IsValidStream(StreamContainer stream)
	{
		return IsSignatureValid(stream, 1433290348);
	}

	public override KeyedStreamBlock LoadImage(StreamContainer stream)
	{
		ClassIdentifier classId = ReadSection(stream, typeof(UnitValuesRecord), 1433290348);
		byte[] buffer = PsdIoHelpers.ReadBytes(stream, 8L);
		MeasureUnit unit = (MeasureUnit)ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
		int count = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
		// Checks the count against the bytes still left before allocating; with 80 bytes left, at
		// most 10 values pass.
		if (count < 0 || count > (stream.Length - stream.Position) / 8)
		{
			throw new DecodeException("count" + count);
		}
		double[] values = new double[count];
		// count * 8L is computed as a long, so a large count cannot overflow int.
		buffer = PsdIoHelpers.ReadBytes(stream, count * 8L);
		for (int i = 0; i < count; i++)
		{
			values[i] = ByteOrderConverter.ReadDoubleBigEndian(buffer, i * 8);
		}
		return new UnitValuesRecord(classId, unit, values);
	}
}
