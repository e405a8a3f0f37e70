/// <summary>
/// Shared read-only values: four, the unset marker -1, and regions built from -1 and 0.
/// </summary>
internal static class LayoutConstants
{
    public static readonly int Four = 4;

    public static readonly int Unset = -1;

    public static readonly IRegion UnsetValue = new IndexedRecord2(Unset);

    public static readonly IRegion ZeroValue = new IndexedRecord2(0);

    public static readonly IRegion DefaultValue = new IndexedRecord2(0);
}
