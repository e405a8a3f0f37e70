/// <summary>
/// Sealed, stateless class with only a public parameterless constructor.
/// </summary>
internal sealed class EmptyConfig
{
    public EmptyConfig()
    {
    }
}
