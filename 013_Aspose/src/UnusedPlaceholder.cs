/// <summary>
/// Empty class with no fields or behavior beyond a public constructor.
/// </summary>
internal sealed class UnusedPlaceholder
{
    public UnusedPlaceholder()
    {
    }
}
