/// <summary>
/// Holds one shared ResourceKey2, built once from a string-table entry.
/// </summary>
internal sealed class ResourceHolder
{
    public static readonly ResourceKey2 Default = new ResourceKey2(StringTable2.Lookup(-2077955327));
}
