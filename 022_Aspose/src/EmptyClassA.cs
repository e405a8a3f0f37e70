/// <summary>
/// Sealed class whose only member is an empty public constructor.
/// </summary>
internal sealed class EmptyClassA
{
    public EmptyClassA()
    {
    }
}
