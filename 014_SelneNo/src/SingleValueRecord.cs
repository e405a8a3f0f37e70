/// <summary>
/// Immutable float item tagged as PrimitiveKind.Float, whose ToString formats the amount with a
/// decoded format string under SizedStyleKey.Culture.
/// </summary>
internal sealed class SingleValueRecord : ItemBase
{
    private readonly float amount;

    public SingleValueRecord(float amount)
        : base(PrimitiveKind.Float)
    {
        this.amount = amount;
    }

    public float GetAmount()
    {
        return amount;
    }

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638103), amount);
    }
}
