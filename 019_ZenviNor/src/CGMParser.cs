/// <summary>
/// Holds two helpers: a key of three Node5 slots that compares and hashes by slot values, and a
/// reader that turns a position record into a viewport scaling call on the device context. Equals
/// and GetHashCode work as a pair, so keys with equal slots match in hash-based lookups. Changing a
/// slot after such a key is stored changes its hash.
/// </summary>
internal sealed class ThreeSlotKey : ShallowCloneable
{
    private Node5 firstSlot;
    private Node5 secondSlot;
    private Node5 thirdSlot;

    internal Node5 GetFirstSlot()
    {
        return firstSlot;
    }

    internal void SetFirstSlot(Node5 value)
    {
        firstSlot = value;
    }

    internal Node5 GetSecondSlot()
    {
        return secondSlot;
    }

    internal void SetSecondSlot(Node5 value)
    {
        secondSlot = value;
    }

    internal Node5 GetThirdSlot()
    {
        return thirdSlot;
    }

    internal void SetThirdSlot(Node5 value)
    {
        thirdSlot = value;
    }

    protected bool SlotsEqual(ThreeSlotKey other)
    {
        // object.Equals makes two null slots equal, and non-null slots use their own Equals.
        return object.Equals(firstSlot, other.firstSlot)
            && object.Equals(secondSlot, other.secondSlot)
            && object.Equals(thirdSlot, other.thirdSlot);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // Different runtime types are unequal, which makes the cast below valid.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return SlotsEqual((ThreeSlotKey)obj);
    }

    public override int GetHashCode()
    {
        // Null slots hash as 0, and in the default unchecked context the multiply-and-XOR mix
        // wraps on overflow. With slot hashes 1, 2 and 3: (1*397)^2 = 399, then 399*397 = 158403,
        // and 158403^3 = 158400.
        int hash = firstSlot != null ? firstSlot.GetHashCode() : 0;
        hash = (hash * 397) ^ (secondSlot != null ? secondSlot.GetHashCode() : 0);
        return (hash * 397) ^ (thirdSlot != null ? thirdSlot.GetHashCode() : 0);
    }
}

internal sealed class PointConverter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        // The cast throws InvalidCastException for any other record type, and the int casts
        // truncate each coordinate toward zero.
        PositionRecord position = (PositionRecord)record;

        context.ScaleViewport(new PixelPoint((int)position.GetY(), (int)position.GetX()));
    }
}
