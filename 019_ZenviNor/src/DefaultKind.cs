/// <summary>
/// Supplies NodeKind6.POINTER_ERASER as the element kind for this source.
/// </summary>
internal sealed class DefaultKind : ElementSource2
{
    internal override NodeKind6 GetElement()
    {
        return NodeKind6.POINTER_ERASER;
    }
}
