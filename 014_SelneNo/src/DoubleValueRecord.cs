using System;

/// <summary>
/// Reads a record holding a double value.
/// </summary>
[Label]
internal sealed class DoubleValueRecord : BinaryBufferReader
{
    private double value;

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleValueRecord"/> class.
    /// </summary>
    /// <param name="data">The source byte array.</param>
    public DoubleValueRecord(byte[] data)
        : base(data)
    {
        SetOwner(BinaryRecordType.Double);
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public double GetValue()
    {
        return value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public void SetValue(double value)
    {
        this.value = value;
    }

    /// <summary>
    /// Reads the value from the data.
    /// </summary>
    public override void Initialize()
    {
        SetValue(ReadDouble());
    }
}
