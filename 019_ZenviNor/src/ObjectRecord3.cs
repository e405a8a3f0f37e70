/// <summary>
/// A record holding a GridBox header, a uint id and a ShortPoint array. Equals requires the same
/// runtime type, base IsSameAs, equal headers, an equal id and items equal by ArraysEqual.
/// GetHashCode folds the base hash and these three fields together with the multiplier 397.
/// </summary>
internal sealed class ObjectRecord3 : StyleBase2
{
    private GridBox header;
    private uint id;
    private ShortPoint[] items;

    internal GridBox GetHeader()
    {
        return this.header;
    }

    internal void SetHeader(GridBox value)
    {
        this.header = value;
    }

    internal uint GetId()
    {
        return this.id;
    }

    internal void SetId(uint value)
    {
        this.id = value;
    }

    internal ShortPoint[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(ShortPoint[] value)
    {
        this.items = value;
    }

    protected bool IsEqualTo(ObjectRecord3 other)
    {
        // object.Equals treats two null headers as equal, and a null header as unequal to a
        // non-null one.
        return base.IsSameAs(other) && object.Equals(this.header, other.header) && this.id == other.id && TextLayout2.ArraysEqual<ShortPoint>(this.items, other.items);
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
        return this.IsEqualTo((ObjectRecord3)obj);
    }

    public override int GetHashCode()
    {
        // The items array adds a hash of its contents, matching how Equals compares it.
        return ((base.GetHashCode() * 397 ^ ((this.header != null) ? this.header.GetHashCode() : 0)) * 397 ^ (int)this.id) * 397 ^ ArrayHelper.GetArrayHashCode(this.items);
    }
}
