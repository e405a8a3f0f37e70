/*
 * Holds an integer tag and an optional payload. GetPayloadSize returns the tag, and saveData
 * writes the tag big-endian followed by the payload bytes.
 */
using ZenviNor;

[StringValue]
internal sealed class IntegerPayloadRecord : ContainerSegment
{
	private readonly int tagNumber;

	private byte[] metaData;

	public IntegerPayloadRecord(CadName dt, int tag)
		: base(dt)
	{
		tagNumber = tag;
	}

	public override int GetPayloadSize()
	{
		return tagNumber;
	}

	public byte[] GetPayload()
	{
		return metaData;
	}

	public void SetPayload(byte[] metaData)
	{
		this.metaData = metaData;
	}

	public override int GetRecordCount()
	{
		int num = GetSize();
		// With no payload set, the count is GetSize alone.
		if (metaData != null)
		{
			num += metaData.Length;
		}
		return num;
	}

	protected override void saveData(StreamContainer writer)
	{
		writer.Write(BigEndianConverter.Int32ToBigEndianBytes(tagNumber));
		writer.Write(metaData);
	}
}
