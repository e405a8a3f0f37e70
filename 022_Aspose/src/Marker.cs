/// <summary>
/// An empty sealed class carrying only the LabelAttribute3 attribute.
/// </summary>
[LabelAttribute3]
internal sealed class Marker
{
    public Marker()
    {
    }
}
