/// <summary>
/// Three key strings read once from StringTable2 when the class is first used.
/// </summary>
internal static class LookupKeys
{
    internal static readonly string PrimaryKey = StringTable2.Lookup(-2077828123);

    internal static readonly string SecondaryKey = StringTable2.Lookup(-2077828606);

    internal static readonly string TertiaryKey = StringTable2.Lookup(-2077828562);
}
