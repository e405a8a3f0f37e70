/// <summary>
/// Sealed internal class whose only member is a public parameterless constructor.
/// </summary>
internal sealed class EmptyTypeOne
{
    public EmptyTypeOne()
    {
    }
}
