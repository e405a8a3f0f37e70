/// <summary>
/// Composite cache key made of five uint coordinates plus owner and extra references. Two keys are
/// equal only when the base IsSameAs check passes, their runtime types match exactly, and all seven
/// fields match, with the references compared through object.Equals. GetHashCode folds exactly
/// those seven fields into the base hash with the multiplier 397, so changing which fields Equals
/// compares means changing the hash in step, or dictionary lookups will miss. ToString shows only
/// row, owner and extra of the key's own fields.
/// </summary>
internal sealed class CellKey : CacheKeyBase
{
	#region Properties
    private uint row;
    private uint column;
    private uint level;
    private uint index;
    private uint mask;
    private PenObject2 owner;
    private ImageBlock extra;

    internal uint GetRow()
    {
        return row;
    }

    internal void SetRow(uint value)
    {
        row = value;
    }

    internal uint GetColumn()
    {
        return column;
    }

    internal void SetColumn(uint value)
    {
        column = value;
    }

    internal uint GetLevel()
    {
        return level;
    }

    internal void SetLevel(uint value)
    {
        level = value;
    }

    internal uint GetIndex()
    {
        return index;
    }

    internal void SetIndex(uint value)
    {
        index = value;
    }

    internal uint GetMask()
    {
        return mask;
    }

    internal void SetMask(uint value)
    {
        mask = value;
    }

    internal PenObject2 GetOwner()
    {
        return owner;
    }

    internal void SetOwner(PenObject2 value)
    {
        owner = value;
    }

    internal ImageBlock GetExtra()
    {
        return extra;
    }

    internal void SetExtra(ImageBlock value)
    {
        extra = value;
    }

    #endregion
    #region Public Methods

    public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923737813), base.ToString(), this.GetRow(), this.GetOwner(), this.GetExtra());
	}

    protected bool MatchesCell(CellKey other)
    {
        // The base comparison runs first, so keys that differ in inherited state fail before any
        // field is checked.
        if (!IsSameAs(other))
            return false;
        if (row != other.row)
            return false;
        if (column != other.column)
            return false;
        if (level != other.level)
            return false;
        if (index != other.index)
            return false;
        if (mask != other.mask)
            return false;
        // object.Equals treats two nulls as equal and a single null as unequal, without calling a
        // method on a null owner.
        if (!object.Equals(owner, other.owner))
            return false;
        return object.Equals(extra, other.extra);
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
					// GetType is non-virtual, so this is the runtime type of the key and a subtype
					// never matches.
					if (obj.GetType() != base.GetType())
					{
						return false;
					}
					return this.MatchesCell((CellKey)obj);
    }

    public override int GetHashCode()
    {
        // Casting uint to int reinterprets large values as negative, and the multiply wraps in the
        // default unchecked context; neither changes equality, only the spread of hash values.
        int hash = (base.GetHashCode() * 397) ^ (int)row;
        hash = (hash * 397) ^ (int)column;
        hash = (hash * 397) ^ (int)level;
        hash = (hash * 397) ^ (int)index;
        hash = (hash * 397) ^ (int)mask;
        // A null reference contributes 0, matching object.Equals treating two nulls as equal.
        hash = (hash * 397) ^ ((owner == null) ? 0 : owner.GetHashCode());
        return (hash * 397) ^ ((extra != null) ? extra.GetHashCode() : 0);
    }

    #endregion
}
