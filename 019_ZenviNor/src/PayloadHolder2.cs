/// <summary>
/// Holds a UintPair payload on a ValueBase3 and gives it value equality: Equals demands the exact
/// same runtime type, then IsSameAs on the base part and object.Equals on the payloads, so two null
/// payloads match; the hash mixes base and payload hashes, with 0 for null.
/// </summary>
internal sealed class PayloadHolder2 : ValueBase3
{
    private UintPair payload;

    internal UintPair GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(UintPair value)
    {
        this.payload = value;
    }

    protected bool PayloadEquals(PayloadHolder2 other)
    {
        if (!IsSameAs(other)) return false;
        return object.Equals(this.payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if ((object)this == obj) return true;
        if (obj.GetType() != this.GetType()) return false;
        return PayloadEquals((PayloadHolder2)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (this.payload != null ? this.payload.GetHashCode() : 0);
    }
}
