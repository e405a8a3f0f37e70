/*
 * A plot item carrying one 16-bit value. WriteContent writes the base fields first and then the
 * value as two big-endian bytes.
 */
using ZenviNor;

internal sealed class ShortRecord3 : PlotItemBase
{
	private short recordValue;

	public short GetRecordValue()
	{
		return recordValue;
	}

	public void SetRecordValue(short value)
	{
		recordValue = value;
	}

	internal override void WriteContent(StreamContainer container)
	{
		WriteFields(container);
		container.Write(BigEndianConverter.Int16ToBigEndianBytes(recordValue));
	}
}
