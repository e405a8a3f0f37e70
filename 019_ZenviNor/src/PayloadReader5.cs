/*
 * Matches a chunk by its signature. It then reads that chunk into a ParameterRecord, followed by a
 * big-endian int32 taken as a MeasureUnit and a big-endian double width.
 */
using ZenviNor;

[StringValue]
internal sealed class PayloadReader5 : PsdDecoder
{
	private const int Signature = 1433302086;

	public override bool CanRead(StreamContainer stream)
	{
		return PsdDecoder.IsMatchAt(stream, Signature);
	}

	public override ContainerSegment Read(StreamContainer stream)
	{
		ParameterRecord record = new ParameterRecord(PsdDecoder.ReadExpectedChunk(stream, typeof(ParameterRecord), Signature));
		record.SetCurve((MeasureUnit)BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0));
		record.SetWidth(BigEndianConverter.ReadDoubleBigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0));
		return record;
	}
}
