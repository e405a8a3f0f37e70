/*
 * Keys a style by owner node and style type. Keys are equal when they are of the exact same class,
 * their owners are Equal and their types match. The hash is the owner hash times 397, XOR the
 * type, so 1 and 2 give 399.
 */
using ZenbeMex;

internal sealed class StyleKey2
{
    internal StyleKey2(ChildNode owner, StyleType styleType)
    {
        mOwner = owner;
        mStyleType = styleType;
    }
    internal ChildNode GetOwner()
    {
        return mOwner;
    }
    internal StyleType GetStyleType()
    {
        return mStyleType;
    }
    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return IsEqualTo((StyleKey2)obj);
    }
    public override int GetHashCode()
    {
        return mOwner.GetHashCode() * 397 ^ (int)mStyleType;
    }

    protected bool IsEqualTo(StyleKey2 other)
    {
        return mOwner.Equals(other.mOwner) && mStyleType == other.mStyleType;
    }
    private readonly ChildNode mOwner;
    private readonly StyleType mStyleType;
}
