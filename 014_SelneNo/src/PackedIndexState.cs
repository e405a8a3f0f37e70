/// <summary>
/// Holds three integers. The first two are stored as sign-extended 16-bit values and read back
/// masked to unsigned 16-bit, and the third is kept as a full int. CloneState makes a shallow
/// member-wise copy.
/// </summary>
[Configuration(FormatKind.Fields)]
internal sealed class PackedIndexState
{
    [Serialized]
    private int firstValue;
    [Serialized]
    private int secondValue;
    [Serialized]
    private int thirdValue;

    [DefaultConstructor]
    public PackedIndexState()
        {}

    public int GetFirstValue()
    {
            return (int)ushort.MaxValue & this.firstValue;
    }

    public void SetFirstValue( int value)
    {
            // The comparison uses the masked value, so setting 65535 after -1 changes nothing.
            if (this.GetFirstValue() == value)
                return;
            // Only the low 16 bits survive. Setting 70000 reads back as 4464, and setting -1 reads
            // back as 65535.
            this.firstValue = (int)(short)value;
    }

    public int GetSecondValue()
    {
            return (int)ushort.MaxValue & this.secondValue;
    }

    public void SetSecondValue( int value)
    {
            if (this.GetSecondValue() == value)
                return;
            this.secondValue = (int)(short)value;
    }

    public int GetThirdValue()
    {
            return this.thirdValue;
    }

    public void SetThirdValue( int value)
    {
            if (this.GetThirdValue() == value)
                return;
            this.thirdValue = value;
    }

    public PackedIndexState CloneState()
    {
            return (PackedIndexState)this.MemberwiseClone();
    }
}
