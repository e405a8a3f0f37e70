/// <summary>
/// Empty class carrying the Label attribute, with no state or behaviour.
/// </summary>
[Label]
internal sealed class UnusedPlaceholder
{
    public UnusedPlaceholder()
    {
    }
}
