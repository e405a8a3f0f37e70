/// <summary>
/// Wraps run formatting into a key usable in hashed collections.
/// </summary>
internal sealed class KeyWrapper2
{
    /// <summary>
    /// The formatting is held by reference. If it changes while this key is in a hashed collection,
    /// its hash changes and lookups can miss it.
    /// </summary>
    private readonly RunFormatting formatting;

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyWrapper2"/> class.
    /// </summary>
    public KeyWrapper2(RunFormatting cellPosition)
    {
        this.formatting = cellPosition;
    }

    /// <summary>
    /// Determines whether the specified object wraps equal formatting.
    /// </summary>
    public override bool Equals(object compObj)
    {
        if (compObj == (object)this) return true;

        if (!ObjectComparer.byjo(this, compObj))
            return false;

        // The cast relies on byjo returning false for objects that are not KeyWrapper2. Otherwise
        // it throws InvalidCastException.
        KeyWrapper2 obj2 = (KeyWrapper2)compObj;

        return formatting.dryz(obj2.formatting);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    public override int GetHashCode()
    {
        // Hashes only three values of the formatting. Formattings that dryz treats as equal must
        // agree on all three, or equal keys land in different buckets.
        return formatting.dsav().GetHashCode() ^ formatting.dsas().ejmd().GetHashCode() ^ formatting.dsas().ejkt().GetHashCode();
    }
}
