/// <summary>
/// Holds no state and has only a parameterless constructor.
/// </summary>
internal sealed class EmptyContext5 {
    public EmptyContext5()
    {
    }
}
