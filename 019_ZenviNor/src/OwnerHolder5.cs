/// <summary>
/// Array holder that also keeps a ShapeGeometry3 owner through a plain getter and setter.
/// </summary>
internal sealed class OwnerHolder5 : ArrayHolderBase
{
    private ShapeGeometry3 owner;

    public ShapeGeometry3 GetOwner()
    {
        return owner;
    }

    public void SetOwner(ShapeGeometry3 value)
    {
        owner = value;
    }
}
