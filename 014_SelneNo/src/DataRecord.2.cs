using SelneNo;

/// <summary>
/// The fixed length is a constant; the data length is the length of the payload.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class DataRecord : BinaryRecord
{
    [Serialized]
    public byte[] Payload { get; set; }

    [DefaultConstructor]
    public DataRecord()
    {
		base.SetFlags(1016);
	}

    public override int GetDataLength()
	{
		return Payload.Length;
	}

    public override int GetFixedLength()
	{
		return 5;
	}

	protected override void WriteData(StreamContainer a)
	{
		a.Write(Payload);
	}
}
