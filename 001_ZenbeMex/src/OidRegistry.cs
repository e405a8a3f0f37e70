/// <summary>
/// A static tree of resource keys: a root, with children made by Branch from string-table segments,
/// each key derived from its parent. Static initializers run in textual order, so every parent must
/// be declared above its children, or Branch would run on a null field. Some segments are reused
/// under different parents and still yield distinct keys.
/// </summary>
internal abstract class OidRegistry
{
    protected OidRegistry()
    {
    }

    public static readonly ResourceKey2 Root = new ResourceKey2(StringTable2.Lookup(-2077923776));
    public static readonly ResourceKey2 RootChildA = Root.Branch(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 RootChildB = Root.Branch(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 RootChildC = Root.Branch(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 RootChildD = Root.Branch(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 RootChildE = Root.Branch(StringTable2.Lookup(-2076985968));
    public static readonly ResourceKey2 RootChildF = Root.Branch(StringTable2.Lookup(-2076779524));
    public static readonly ResourceKey2 RootChildG = Root.Branch(StringTable2.Lookup(-2076779135));
    /// <summary>
    /// This child uses the same table segment as RootChildE's own segment.
    /// </summary>
    public static readonly ResourceKey2 RootChildEChildA = RootChildE.Branch(StringTable2.Lookup(-2076985968));
    public static readonly ResourceKey2 RootChildEChildB = RootChildE.Branch(StringTable2.Lookup(-2076779524));
    public static readonly ResourceKey2 RootChildEChildAChildB = RootChildEChildA.Branch(StringTable2.Lookup(-2076779135));
    public static readonly ResourceKey2 RootChildEChildAChildA = RootChildEChildA.Branch(StringTable2.Lookup(-2076985976));
    public static readonly ResourceKey2 RootChildEChildAChildAChildA = RootChildEChildAChildA.Branch(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 RootChildEChildAChildAChildAChildA = RootChildEChildAChildAChildA.Branch(StringTable2.Lookup(-2076898735));
    /// <summary>
    /// This field and the two after it branch from RootChildEChildAChildAChildA, not from
    /// RootChildEChildAChildA.
    /// </summary>
    public static readonly ResourceKey2 RootChildEChildAChildAChildB = RootChildEChildAChildAChildA.Branch(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 RootChildEChildAChildAChildC = RootChildEChildAChildAChildA.Branch(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 RootChildEChildAChildAChildD = RootChildEChildAChildAChildA.Branch(StringTable2.Lookup(-2076955955));
}
