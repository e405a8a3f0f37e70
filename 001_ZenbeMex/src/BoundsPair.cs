/*
 * Holds two replaceable ReferenceValue slots, primary and secondary, set by the constructor or the
 * setters and formatted together by ToString.
 */
using ZenbeMex.XAttr;

internal sealed class BoundsPair
{
    private ReferenceValue mSecondary;
    private ReferenceValue mPrimary;

    internal BoundsPair(ReferenceValue primary, ReferenceValue secondary)
    {
        mPrimary = primary;
        mSecondary = secondary;
    }

    internal void SetPrimary(ReferenceValue value)
    {
        mPrimary = value;
    }

    [ReadOnlyAccessor]
    internal ReferenceValue GetPrimary()
    {
        return mPrimary;
    }

    internal void SetSecondary(ReferenceValue value)
    {
        mSecondary = value;
    }

    [ReadOnlyAccessor]
    internal ReferenceValue GetSecondary()
    {
        return mSecondary;
    }

    public override string ToString()
    {
        // Primary is the first format argument and secondary the second; a null slot throws here
        // because ToString is called on it.
        return string.Format(StringTable.Get(1247247474), GetPrimary().ToString(), GetSecondary().ToString());
    }
}
