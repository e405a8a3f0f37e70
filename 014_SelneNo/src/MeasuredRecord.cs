/// <summary>
/// Reads one double from its buffer in Initialize and stores it. Until Initialize or
/// SetMeasuredValue runs, GetMeasuredValue returns 0.
/// </summary>
[Label]
internal sealed class MeasuredRecord : BinaryBufferReader
{
    private double measuredValue;

    public MeasuredRecord(byte[] data) : base(data)
    {
        this.SetOwner((BinaryRecordType)24);
    }

    public double GetMeasuredValue()
    {
        return this.measuredValue;
    }

    public void SetMeasuredValue(double value)
    {
        this.measuredValue = value;
    }

    public override void Initialize()
    {
        this.SetMeasuredValue(this.ReadDouble());
    }
}
