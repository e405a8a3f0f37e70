/// <summary>
/// Stateless sealed class whose only member is a public parameterless constructor.
/// </summary>
internal sealed class EmptyOptions
{
    public EmptyOptions()
    {
    }
}
