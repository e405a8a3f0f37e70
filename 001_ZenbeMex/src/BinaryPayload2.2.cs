/// <summary>
/// Holds a record type, instance and payload and writes them as bbcz header, bbcz length, then the
/// raw bytes; GetStyleIndex returns BinaryWriter2.SizeOf2 of instance and payload length.
/// </summary>
internal sealed class BinaryPayload2 : IFrameSink
{
	private readonly int recordType;

	private readonly int recordInstance;

	private readonly byte[] data;

	internal BinaryPayload2(int recordType, int recordInstance, byte[] data)
	{
		this.recordType = recordType;
		this.recordInstance = recordInstance;
		this.data = data;
	}

	void IFrameSink.ApplyStyle(BinaryWriter2 writer)
	{
		writer.bbcz(recordType, recordInstance);
		writer.bbcz(data.Length);
		writer.Write(data, 0, data.Length);
	}

	int IFrameSink.GetStyleIndex()
	{
		return BinaryWriter2.SizeOf2(recordInstance, data.Length);
	}
}
