/// <summary>
/// A sealed class with no members; its only feature is its attribute.
/// </summary>
[LabelAttribute3]
internal sealed class EmptyMarker3
{
    public EmptyMarker3()
    {
    }
}
