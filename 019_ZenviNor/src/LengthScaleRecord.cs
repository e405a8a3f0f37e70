/// <summary>
/// Holds one length scale, read as a double from its byte data each time Reset runs; the record
/// kind is set to LengthScale on construction.
/// </summary>
internal sealed class LengthScaleRecord : ByteStreamReader3
{
	private double lengthScale;

	public LengthScaleRecord(byte[] data)
		: base(data)
	{
		SetOwner(RecordKind2.LengthScale);
	}

	public double GetLengthScale()
	{
		return lengthScale;
	}

	public void SetLengthScale(double value)
	{
		lengthScale = value;
	}

	public override void Reset()
	{
		SetLengthScale(ReadDouble());
	}
}
