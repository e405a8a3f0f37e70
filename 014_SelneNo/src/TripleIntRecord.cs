/// <summary>
/// Reads three values from a byte buffer
/// </summary>
[Tag]
internal sealed class TripleIntRecord : BinaryBufferReader
{
    /// <summary>
    /// The three values stay zero until ResetState or a setter fills them.
    /// </summary>
    private int firstValue;

    private int secondValue;

    private int thirdValue;

    public TripleIntRecord(byte[] bytes) : base(bytes)
    {
        // Each record is marked with the EmfPlusHeader parameter kind when it is constructed.
        this.SetOwner(ParameterKind.EmfPlusHeader);
    }

    public int GetFirstValue()
    {
        return this.firstValue;
    }

    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    public int GetSecondValue()
    {
        return this.secondValue;
    }

    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    public int GetThirdValue()
    {
        return this.thirdValue;
    }

    public void SetThirdValue(int value)
    {
        this.thirdValue = value;
    }

    public override void ResetState()
    {
        // Three successive ReadByte results fill the first, second and third values, so the order
        // of these calls sets the order of the fields.
        this.SetFirstValue(this.ReadByte());
        this.SetSecondValue(this.ReadByte());
        this.SetThirdValue(this.ReadByte());
    }
}
