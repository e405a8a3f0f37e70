/// <summary>
/// Holds no state and has only an empty constructor.
/// </summary>
[Label]
internal sealed class UnusedHelper
{
    public UnusedHelper()
    {
    }
}
