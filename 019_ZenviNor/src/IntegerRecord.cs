using ZenviNor;

/// <summary>
/// Segment holding a single integer value.
/// </summary>
[StringValue]
internal sealed class IntegerRecord : ContainerSegment
{
	/// <summary>
	/// Type key, ASCII "long".
	/// </summary>
	private const int TypeKey = 1819242087;

	private int notPlotFlag;

	internal IntegerRecord(CadName name, int value) : base(name)
	{
		this.SetValue(value);
	}

	public override int GetPayloadSize()
	{
		return TypeKey;
	}

	public int GetValue()
	{
		return this.notPlotFlag;
	}

	public void SetValue(int value)
	{
		this.notPlotFlag = value;
	}

	public override int GetRecordCount()
	{
		return this.GetSize() + 4;
	}

	protected override void DoWriteData(StreamContainer streamContainer)
	{
		streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(TypeKey));
		streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetValue()));
	}
}
