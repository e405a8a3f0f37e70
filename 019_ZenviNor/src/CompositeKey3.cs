/// <summary>
/// Holds a uint code, a RegionCombineMode and a RegionData on top of Identifiable's own state.
/// Equals needs the same runtime type, a true IsSameAs from the base, and equal fields, and it
/// compares tags with object.Equals, so two null tags match. GetHashCode mixes the base hash and
/// each field using the multiplier 397, and a null tag adds 0. The setters change hashed fields, so
/// a key must not be changed while it is stored in a hashed collection.
/// </summary>
internal sealed class CompositeKey3 : Identifiable
{
    private uint code;
    private RegionCombineMode source;
    private RegionData tag;

    internal uint GetCode()
    {
        return this.code;
    }

    internal void SetCode(uint value)
    {
        this.code = value;
    }

    internal RegionCombineMode GetSource()
    {
        return this.source;
    }

    internal void SetSource(RegionCombineMode value)
    {
        this.source = value;
    }

    internal RegionData GetTag()
    {
        return this.tag;
    }

    internal void SetTag(RegionData value)
    {
        this.tag = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737832), base.ToString(), this.GetCode(), this.GetSource(), this.GetTag());
    }

    protected bool EqualsCore(CompositeKey3 other)
    {
        return this.IsSameAs(other) 
            && this.code == other.code 
            && this.source == other.source 
            && object.Equals(this.tag, other.tag);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return object.ReferenceEquals(this, obj) || obj.GetType() == this.GetType() && this.EqualsCore((CompositeKey3)obj);
    }

    public override int GetHashCode()
    {
        return ((((base.GetHashCode() * 397) ^ (int)this.code) * 397 ^ (int)this.source) * 397) 
            ^ (this.tag != null ? this.tag.GetHashCode() : 0);
    }
}
