/// <summary>
/// Empty class marked with LabelAttribute3, with no fields or behavior.
/// </summary>
[LabelAttribute3]
internal sealed class PlaceholderTypeOne
{
    public PlaceholderTypeOne()
    {
    }
}
