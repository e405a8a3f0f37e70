internal abstract class NameKeys
{
    protected NameKeys()
    {
    }

    /// <summary>
    /// Every key below is derived from this root through Branch, so the root must be initialized
    /// first; static field initializers run in textual order, so keep it above the others.
    /// </summary>
    public static readonly ResourceKey2 Root = new ResourceKey2(StringTable2.Lookup(-2077942862));
    public static readonly ResourceKey2 FirstKey = Root.Branch(StringTable2.Lookup(-2077942876));
    public static readonly ResourceKey2 SecondKey = Root.Branch(StringTable2.Lookup(-2077942831));
    public static readonly ResourceKey2 ThirdKey = Root.Branch(StringTable2.Lookup(-2077942834));
    public static readonly ResourceKey2 FourthKey = Root.Branch(StringTable2.Lookup(-2077942789));
    public static readonly ResourceKey2 FifthKey = Root.Branch(StringTable2.Lookup(-2077942800));
    public static readonly ResourceKey2 SixthKey = Root.Branch(StringTable2.Lookup(-2077942803));
}
