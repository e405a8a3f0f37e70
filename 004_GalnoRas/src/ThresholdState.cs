/// <summary>
/// Holds a fixed threshold with a mutable enabled flag and target, starting disabled and empty.
/// </summary>
internal sealed class ThresholdState
{
    private readonly double threshold;

    internal bool IsEnabled;

    internal ShapeStyleBase Target;

    public ThresholdState(double threshold)
    {
        this.threshold = threshold;
        IsEnabled = false;
        Target = null;
    }
}
