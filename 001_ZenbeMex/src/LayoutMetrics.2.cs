/// <summary>
/// Holds a count, a limit, a set flag and a float.
/// </summary>
internal sealed class LayoutMetrics
{
    internal int count;

    internal int limit;

    internal bool isSet;

    internal float value;
}
