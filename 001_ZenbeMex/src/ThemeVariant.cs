/// <summary>
/// Two fixed resource keys, Primary and Alternate, built from a shared prefix plus their own
/// suffixes.
/// </summary>
internal sealed class ThemeVariant : ResourceKey2
{
    private ThemeVariant(string key) : base(key)
    {
    }

    /// <summary>
    /// Declared before both keys, so static initialization sets it first.
    /// </summary>
    private static readonly string prefix = DateTypes.Root.Append(StringTable2.Lookup(-2076934533)).Build();

    public static readonly ThemeVariant Primary = new ThemeVariant(prefix + StringTable2.Lookup(-2077922469));

    public static readonly ThemeVariant Alternate = new ThemeVariant(prefix + StringTable2.Lookup(-2077922478));
}
