/// <summary>
/// Empty class with a parameterless constructor and nothing else.
/// </summary>
internal sealed class UnusedHelper
{
    public UnusedHelper()
    {
    }
}
