/// <summary>
/// Holds one image header on top of base-class state, with value equality. Two holders are equal
/// only when they have the same runtime type, equal base state and equal items.
/// </summary>
internal sealed class ItemHolder5 : ValueBase3
{
    private ImageHeader6 item;

    internal ImageHeader6 GetItem()
    {
        return item;
    }

    internal void SetItem(ImageHeader6 value)
    {
        item = value;
    }

    protected bool IsSameAs(ItemHolder5 other)
    {
        return base.IsSameAs(other) && Equals(item, other.item);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsSameAs((ItemHolder5)obj);
    }

    /// <summary> 
    /// Serves as the default hash function. 
    /// </summary>
    /// <returns>A hash code for the current object.</returns>        
    public override int GetHashCode()
    {
        // Multiplication binds before XOR. A null item adds 0, so the hash is then base hash *
        // 397.
        return base.GetHashCode() * 397 ^ (item != null ? item.GetHashCode() : 0);
    }
}
