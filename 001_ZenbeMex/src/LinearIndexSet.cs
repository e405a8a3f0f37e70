/// <summary>
/// A set of indexes stored in a ByteList, with a HeightRule2 kind. ResolveIndexes converts each
/// entry through PointConverter.dort into an int array of the same length and order. HasKind is
/// true only for a non-null set whose kind is Auto. Next builds a new set over a fresh ByteList
/// sized to the entry count and filled by djhr, and carries over the kind, while HasNext is always
/// false. Equals requires the exact type LinearIndexSet, then compares the lists with
/// ByteList.Equals and the kinds. The hash XORs the kind's hash with every entry's hash, so entry
/// order does not change it.
/// </summary>
internal sealed class LinearIndexSet : IChainLink
{
    private ByteList indexes;

    private HeightRule2 kind;

    /// <summary>
    /// Default ctor
    /// </summary>
    internal LinearIndexSet()
    {
        SetIndexes(new ByteList());
    }

    /// <summary>
    /// Creates the set over the given indexes.
    /// </summary>
    internal LinearIndexSet(ByteList data)
    {
        SetIndexes(data);
    }

    [ZenbeMex.XAttr.xyy]
    internal HeightRule2 GetKind()
    {
        return kind;
    }

    internal void SetKind(HeightRule2 value)
    {
        kind = value;
    }

    /// <summary>
    /// Returns true if the set is not null and has the auto kind.
    /// </summary>
    internal static bool HasKind(LinearIndexSet relatedEntityData)
    {
        return relatedEntityData != null
            && relatedEntityData.GetKind() == HeightRule2.Auto;
    }

    internal int[] ResolveIndexes()
    {
        int[] result = new int[GetIndexes().djhx()];
        for (int i = 0; i < GetIndexes().djhx(); i++)
        {
            int value = GetIndexes()[i];
            result[i] = PointConverter.dort(value);
        }
        return result;
    }

    #region IChainLink Members
    bool IChainLink.HasNext()
    {
        return false;
    }

    IChainLink IChainLink.Next()
    {
        ByteList newData = new ByteList(GetIndexes().djhx());
        newData.djhr(GetIndexes());

        LinearIndexSet result = new LinearIndexSet(newData);
        result.SetKind(this.GetKind());
        return result;
    }

    public override bool Equals(object value)
    {
        if (value == null)
            return false;

        if (this == value)
            return true;

        if (value.GetType() != typeof(LinearIndexSet))
            return false;

        LinearIndexSet other = (LinearIndexSet)value;

        return GetIndexes().Equals(other.GetIndexes()) && this.GetKind()
                                                  == other.GetKind();
    }

    public override int GetHashCode()
    {
        int tmpKind = (int)this.GetKind();
        int hashCode = tmpKind.GetHashCode();

        for (int i = 0; i < indexes.djhx(); i++)
        {
            hashCode = hashCode ^ indexes[i].GetHashCode();
        }
        return hashCode;
    }

    #endregion

    internal ByteList GetIndexes() { return indexes; }

    internal void SetIndexes(ByteList value) { indexes = value; }
}
