/// <summary>
/// Sealed class holding no state, with only a parameterless constructor.
/// </summary>
internal sealed class UnusedTypeThree
{
    public UnusedTypeThree()
    {
    }
}
