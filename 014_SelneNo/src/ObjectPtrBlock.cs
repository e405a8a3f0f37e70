/// <summary>
/// A child-holding entity whose style reference is set to the OBJECT_PTR object type on
/// construction.
/// </summary>
[Tag]
internal sealed class ObjectPtrBlock : EntityWithChildren
{
    public ObjectPtrBlock()
    {
        SetStyleRef(ObjectType.OBJECT_PTR);
    }
}
