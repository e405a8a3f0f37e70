/// <summary>
/// Sealed, Label-marked class with no state and an empty constructor.
/// </summary>
[Label]
internal sealed class UnusedTypeTwo
{
    public UnusedTypeTwo()
    {
    }
}
