/// <summary>
/// Empty sealed class with no fields and only a parameterless constructor.
/// </summary>
[Label]
internal sealed class UnusedPlaceholder4
{
    public UnusedPlaceholder4()
    {
    }
}
