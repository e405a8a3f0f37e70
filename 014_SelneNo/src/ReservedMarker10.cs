/// <summary>
/// Empty class marked with Label that holds no state or behavior.
/// </summary>
[Label]
internal sealed class ReservedMarker10
{
    public ReservedMarker10()
        : base()
    {
    }
}
