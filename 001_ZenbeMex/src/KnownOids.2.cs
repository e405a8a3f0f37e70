/// <summary>
/// Builds a tree of ResourceKey2 keys by string concatenation. Base and Standalone come straight
/// from the string table. Every other key is its parent's text plus one looked-up suffix, so
/// BaseLevel2 is Base plus the same suffix twice, and each Branch key extends Branch.
/// </summary>
internal abstract class KnownOids
{
    protected KnownOids()
    {
    }

    /// <summary>
    /// Static initializers run top to bottom, so each key must stay below the key it extends. If it
    /// were moved above, the parent would still be null, the ?. would yield null, string.Concat
    /// would treat that as empty, and the key would lose its prefix.
    /// </summary>
    public static readonly ResourceKey2 Base = new ResourceKey2(StringTable2.Lookup(-2077943332));
    public static readonly ResourceKey2 BaseLevel1 = new ResourceKey2(string.Concat(Base?.ToString(), StringTable2.Lookup(-2077922469)));
    public static readonly ResourceKey2 BaseLevel2 = new ResourceKey2(string.Concat(BaseLevel1?.ToString(), StringTable2.Lookup(-2077922469)));
    public static readonly ResourceKey2 Branch = new ResourceKey2(string.Concat(Base?.ToString(), StringTable2.Lookup(-2077922441)));
    /// <summary>
    /// BranchLevel1 reuses BaseLevel1's suffix, so the two keys differ only in the Base or Branch
    /// prefix.
    /// </summary>
    public static readonly ResourceKey2 BranchLevel1 = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077922469)));
    public static readonly ResourceKey2 BranchSub = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077922478)));
    /// <summary>
    /// BranchAlt appends the same suffix that Branch itself added to Base, so that suffix appears
    /// twice.
    /// </summary>
    public static readonly ResourceKey2 BranchAlt = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077922441)));
    public static readonly ResourceKey2 BranchAlt2 = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077922450)));
    public static readonly ResourceKey2 BranchAlt3 = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077922459)));
    public static readonly ResourceKey2 BranchB = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943347)));
    public static readonly ResourceKey2 BranchC = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943356)));
    public static readonly ResourceKey2 BranchD = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943309)));
    public static readonly ResourceKey2 BranchE = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943318)));
    public static readonly ResourceKey2 BranchF = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943327)));
    public static readonly ResourceKey2 BranchG = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943777)));
    public static readonly ResourceKey2 BranchH = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2076306644)));
    public static readonly ResourceKey2 BranchI = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943787)));
    public static readonly ResourceKey2 BranchJ = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943805)));
    public static readonly ResourceKey2 BranchK = new ResourceKey2(string.Concat(Branch?.ToString(), StringTable2.Lookup(-2077943751)));
    public static readonly ResourceKey2 Standalone = new ResourceKey2(StringTable2.Lookup(-2077943753));
}
