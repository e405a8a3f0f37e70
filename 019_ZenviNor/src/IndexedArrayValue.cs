/// <summary>
/// Addresses one element of an array of any rank through an index vector, reading and writing that
/// element in place.
/// </summary>
internal sealed class IndexedArrayValue : ValueBase
{
    private System.Array array;
    private int[] indices;

    public System.Array GetArray()
    {
        return this.array;
    }

    public void SetArray(System.Array value)
    {
        this.array = value;
    }

    public int[] GetIndices()
    {
        return this.indices;
    }

    public void SetIndices(int[] value)
    {
        this.indices = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object __nabc08ddad73832c4e6fe2939()
    {
        // The indices array must hold one entry per dimension of the array, or Array.GetValue
        // throws.
        return GetArray().GetValue(GetIndices());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object value)
    {
        GetArray().SetValue(value, GetIndices());
    }

    public override Snapshot Copy()
    {
        // The copy shares the same array and indices objects, so writes through either one reach
        // the same element.
        var copy = new IndexedArrayValue();
        copy.SetArray(GetArray());
        copy.SetIndices(GetIndices());
        copy.aflv(aflu());
        copy.agfm(agfl());
        return copy;
    }

    public override Snapshot Assign(Snapshot source)
    {
        // agfm is applied before the type check, so a rejected source still leaves that change
        // behind.
        agfm(source.agfl());
        if (source.agfk() == 11)
        {
            var other = (IndexedArrayValue)source;
            SetArray(other.GetArray());
            SetIndices(other.GetIndices());
            aflv(other.aflu());
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }

    public override bool IsEqualTo(ValueBase value)
    {
        // Throws InvalidCastException for any other ValueBase type.
        var other = (IndexedArrayValue)value;
        return GetArray() == other.GetArray() && ValueComparer.afka(GetIndices(), other.GetIndices());
    }
}
