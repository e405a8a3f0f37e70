/// <summary>
/// Adds width and height fields to AdjustmentParameters; both stay zero until something assigns
/// them.
/// </summary>
internal sealed class DimensionState : AdjustmentParameters
{
    int width;
    int height;
    public DimensionState()
    {
    }
}
