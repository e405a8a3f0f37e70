/// <summary>
/// Copies another Record2 through the base constructor and adds a DisplayMode payload that starts
/// out null. Two instances are equal only when their runtime types match, the inherited d check
/// passes and the payloads match under object.Equals. The hash is the base hash times 397, XORed
/// with the payload hash, or with 0 when the payload is null.
/// </summary>
internal sealed class RecordWithPayload : Record2
{
    private DisplayMode payload;

    internal RecordWithPayload(Record2 source) : base(source)
    {
    }

    internal DisplayMode Payload()
    {
        return payload;
    }
    internal void Payload(DisplayMode value)
    {
        payload = value;
    }

    protected bool IsEqualTo(RecordWithPayload other)
    {
        return base.d(other) && object.Equals(payload, other.payload);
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

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return IsEqualTo((RecordWithPayload)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() * 397 ^ (payload != null ? payload.GetHashCode() : 0);
    }
}
