/// <summary>
/// Shared read-only int array; readonly fixes the reference, not the elements.
/// </summary>
internal sealed class SystemMetrics
{
    public static readonly int[] Values;
}
