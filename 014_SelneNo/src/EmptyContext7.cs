/// <summary>
/// Holds no state and has only an empty constructor.
/// </summary>
internal sealed class EmptyContext7
{
    public EmptyContext7()
    {
    }
}
