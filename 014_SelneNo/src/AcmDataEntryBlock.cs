/// <summary>
/// A child-holding entity whose style reference is set to the ACMDATAENTRYBLOCK object type when it
/// is constructed.
/// </summary>
[Tag]
internal sealed class AcmDataEntryBlock : EntityWithChildren
{
    public AcmDataEntryBlock()
    {
        SetStyleRef(ObjectType.ACMDATAENTRYBLOCK);
    }
}
