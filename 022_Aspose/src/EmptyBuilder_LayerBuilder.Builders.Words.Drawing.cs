/// <summary>
/// Sealed class with only a public parameterless constructor and no state.
/// </summary>
internal sealed class EmptyBuilder
{
    public EmptyBuilder()
    {
    }
}
