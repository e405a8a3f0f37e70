/// <summary>
/// Holds five shared ResourceKey2 values, created once during type initialization from looked-up
/// strings.
/// </summary>
internal abstract class NamedStyles
{
    protected NamedStyles()
    {
    }

    /// <summary>
    /// Keep this key first: static initializers run in declaration order, and each later key calls
    /// Branch on it.
    /// </summary>
    public static readonly ResourceKey2 PrimaryStyle = new ResourceKey2(StringTable2.Lookup(-2077922404));

    /// <summary>
    /// The other styles are derived from the primary key through Branch.
    /// </summary>
    public static readonly ResourceKey2 SecondaryStyle = PrimaryStyle.Branch(StringTable2.Lookup(-2077922418));

    public static readonly ResourceKey2 TertiaryStyle = PrimaryStyle.Branch(StringTable2.Lookup(-2077922428));

    public static readonly ResourceKey2 QuaternaryStyle = PrimaryStyle.Branch(StringTable2.Lookup(-2077922382));

    public static readonly ResourceKey2 QuinaryStyle = PrimaryStyle.Branch(StringTable2.Lookup(-2077922392));
}
