/// <summary>
/// Payload writer for external objects.
/// </summary>
internal class XObjectKindProvider : PayloadWriter6
{
    internal override ComponentKind2 GetKind()
    {
        return ComponentKind2.XObject;
    }
}
