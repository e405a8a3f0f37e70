/// <summary>
/// Stores an IntRectangle array alongside the inherited flags, splitting those flags into a top bit
/// and a 15-bit value. Equality needs the same runtime type, equal base state and element-wise
/// equal arrays.
/// </summary>
internal sealed class FlaggedItemList : AttributeBase2
{
    private IntRectangle[] items;
    internal bool IsFlagSet()
    {
        // Tests bit 15 (value 32768) of the flags, the bit above the 15-bit value.
        return (this.Flags() & 32768) > 0;
    }

    internal short GetMaskedValue()
    {
        // Keeps the low 15 bits. For example, flags 0x8005 give 5 here while IsFlagSet returns
        // true.
        return (short)(this.Flags() & 0x7FFF);
    }

    internal IntRectangle[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(IntRectangle[] a)
    {
        this.items = a;
    }

    protected bool EqualsFlagged(FlaggedItemList a)
    {
        return this.AreEqual(a) && TextLayout2.ArraysEqual<IntRectangle>(this.GetItems(), a.GetItems());
    }

    public override bool Equals(object a)
    {
        if ((object)a == null)
        {
            return false;
        }
        if ((object)this == a)
        {
            return true;
        }
        // Requiring the exact runtime type keeps equality symmetric between this class and any
        // subclass.
        if (a.GetType() != base.GetType())
        {
            return false;
        }
        return this.EqualsFlagged((FlaggedItemList)a);
    }

    public override int GetHashCode()
    {
        // Hashes the array contents, matching the element-wise equality comparison.
        return base.GetHashCode() * 397 ^ ArrayHelper.GetArrayHashCode(this.GetItems());
    }
}
