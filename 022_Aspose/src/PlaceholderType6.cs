/// <summary>
/// Empty sealed class carrying only LabelAttribute3 and a parameterless constructor.
/// </summary>
[LabelAttribute3]
internal sealed class PlaceholderType6
{
    public PlaceholderType6()
    {
    }
}
