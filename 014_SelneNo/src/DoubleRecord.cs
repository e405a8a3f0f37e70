/// <summary>
/// Holds a double that ResetState reads from the underlying byte buffer; GetValue and SetValue read
/// and replace it directly.
/// </summary>
[Tag]
sealed class DoubleRecord : BinaryBufferReader
{
    private double value;

    public DoubleRecord(byte[] data) : base(data)
    {
        SetOwner(ParameterKind.Double);
    }

    public double GetValue()
    {
        return value;
    }

    public void SetValue(double newValue)
    {
        value = newValue;
    }

    public override void ResetState()
    {
        SetValue(ReadDouble());
    }
}
