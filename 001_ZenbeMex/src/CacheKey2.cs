internal sealed class CacheKey2
{
    private readonly CursorPosition2 position;
    private readonly bool isFresh;
    private readonly bool isMatch;

    public CacheKey2(LayoutNode11 fs, int startIndex, bool c, CursorPosition2 ho)
    {
        position = new CursorPosition2(fs, startIndex);
        isFresh = c;
        isMatch = ComputeMatch(fs, startIndex, ho);
    }

    internal CursorPosition2 GetKey()
    {
        return position;
    }

    internal bool IsFresh()
    {
        return isFresh;
    }

    internal bool IsMatch()
    {
        return isMatch;
    }

    /// <summary>
    /// A null reference position never matches; otherwise ho must lie before fs in node order, or
    /// on the same node at or before startIndex.
    /// </summary>
    private static bool ComputeMatch(LayoutNode11 fs, int startIndex, CursorPosition2 ho)
    {
        return ho != null && (NodeTreeEditor.IsInOrder(ho.GetNode(), fs) || ((object)ho.GetNode() == (object)fs && !(ho.GetIndex() > startIndex)));
    }


    /// <summary> 
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj)
    {
        // A non-CacheKey2 argument becomes null here and compares unequal.
        var other = obj as CacheKey2;
        return IsEquivalentTo(other);
    }

    public bool IsEquivalentTo(CacheKey2 fw)
    {
        if (fw == null)
        {
            return false;
        }

        if ((object)this == (object)fw) return true;

        // Both flags must agree as well as the positions; two keys at the same position still
        // differ if either flag differs.
        return IsFresh() == fw.IsFresh() && IsMatch() == fw.IsMatch() && GetKey().IsSameAs(fw.GetKey());
    }

    /// <summary> 
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
        // Built only from the flags, which equal keys always share; IsSameAs is not visible here.
        return (IsFresh() ? 1 : 0) | (IsMatch() ? 2 : 0);
    }
}
