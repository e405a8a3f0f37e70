/// <summary>
/// Empty sealed class marked with LabelAttribute3 and holding no state.
/// </summary>
[LabelAttribute3]
internal sealed class Placeholder
{
    public Placeholder()
    {
    }
}
