/// <summary>
/// Value carrying a float amount shown as thickness; equality combines the base comparison with an
/// exact float comparison of the amount.
/// </summary>
internal sealed class ScaledValue : ValueBase3
{
    private float amount;

    internal float GetAmount()
    {
        return amount;
    }

    internal void SetAmount(float value)
    {
        amount = value;
    }

    public override string ToString()
    {
        return string.Format("{0}, thickness={1}", base.ToString(), GetAmount());
    }

    protected bool IsEqualTo(ScaledValue other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return amount == other.amount;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ScaledValue)obj);
    }

    public override int GetHashCode()
    {
        // Truncating to int keeps equal amounts hashing alike, while 1.2 and 1.7 share the same
        // contribution of 1.
        return (base.GetHashCode() * 397) ^ (int)amount;
    }
}
