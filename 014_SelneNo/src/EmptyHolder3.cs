/// <summary>
/// Class marked with the Label attribute that holds no state and has only a parameterless
/// constructor.
/// </summary>
[Label]
internal sealed class EmptyHolder3
{
    public EmptyHolder3()
    {
    }
}
