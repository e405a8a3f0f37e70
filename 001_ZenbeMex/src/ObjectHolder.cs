using System.Runtime.CompilerServices;

/// <summary>
/// A layout element that carries a ColorSource payload. Equality requires base equality and equal
/// payloads, and the hash code folds in the payload's hash. A deep clone copies the payload through
/// aemr.
/// </summary>
internal sealed class ObjectHolder : LayoutElement
{
    [SpecialName]
    internal override NodeKind6 GetKindCode()
    {
        return NodeKind6.lba;
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        return object.Equals(((ObjectHolder)obj).Payload(), Payload());
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        if (Payload() != null)
        {
            // A null payload leaves the base hash unchanged, which matches Equals treating two
            // null payloads as equal.
            hash ^= Payload().GetHashCode();
        }
        return hash;
    }

    internal override LayoutElement CloneDeep()
    {
        ObjectHolder copy = (ObjectHolder)MemberwiseClone();
        if (payload != null)
        {
            copy.payload = payload.aemr();
        }
        return copy;
    }

    private ColorSource payload;

    internal ColorSource Payload()
    {
        return payload;
    }

    internal void Payload(ColorSource value)
    {
        payload = value;
    }
}
