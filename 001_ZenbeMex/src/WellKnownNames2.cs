/*
 * Defines one root ResourceKey2 and thirty-eight child keys branched directly from it, each named
 * by a string-table lookup. All are static read-only fields, created once when the type is
 * initialised, so every caller shares the same key instances. The class is abstract with a
 * protected constructor, so only a derived class can be instantiated.
 */
using ZenbeMex;

internal abstract class WellKnownNames2
{
    /// <summary>
    /// The keys are static, so reading them needs no instance of this or any derived class.
    /// </summary>
    protected WellKnownNames2()
    {
    }

    /// <summary>
    /// Static fields initialise in declaration order, so Root has to stay above the branches; moved
    /// below them, each Branch call would run on a null Root and throw.
    /// </summary>
    public static readonly ResourceKey2 Root = new ResourceKey2(StringTable2.Lookup(-2077965005));
    /// <summary>
    /// Every child branches from Root, not from the previous child, so the keys form one flat level
    /// under the root.
    /// </summary>
    public static readonly ResourceKey2 NodeName01 = Root.Branch(StringTable2.Lookup(-2077965019));
    public static readonly ResourceKey2 NodeName02 = Root.Branch(StringTable2.Lookup(-2077964969));
    public static readonly ResourceKey2 NodeName03 = Root.Branch(StringTable2.Lookup(-2077964987));
    public static readonly ResourceKey2 NodeName04 = Root.Branch(StringTable2.Lookup(-2077964937));
    public static readonly ResourceKey2 NodeName05 = Root.Branch(StringTable2.Lookup(-2077964959));
    public static readonly ResourceKey2 NodeName06 = Root.Branch(StringTable2.Lookup(-2077964909));
    public static readonly ResourceKey2 NodeName07 = Root.Branch(StringTable2.Lookup(-2077964915));
    public static readonly ResourceKey2 NodeName08 = Root.Branch(StringTable2.Lookup(-2077964865));
    public static readonly ResourceKey2 NodeName09 = Root.Branch(StringTable2.Lookup(-2077964887));
    public static readonly ResourceKey2 NodeName10 = Root.Branch(StringTable2.Lookup(-2077964839));
    public static readonly ResourceKey2 NodeName11 = Root.Branch(StringTable2.Lookup(-2077964855));
    public static readonly ResourceKey2 NodeName12 = Root.Branch(StringTable2.Lookup(-2077964807));
    public static readonly ResourceKey2 NodeName13 = Root.Branch(StringTable2.Lookup(-2077964823));
    public static readonly ResourceKey2 NodeName14 = Root.Branch(StringTable2.Lookup(-2077965287));
    public static readonly ResourceKey2 NodeName15 = Root.Branch(StringTable2.Lookup(-2077965303));
    public static readonly ResourceKey2 NodeName16 = Root.Branch(StringTable2.Lookup(-2077965255));
    public static readonly ResourceKey2 NodeName17 = Root.Branch(StringTable2.Lookup(-2077965271));
    public static readonly ResourceKey2 NodeName18 = Root.Branch(StringTable2.Lookup(-2077965223));
    public static readonly ResourceKey2 NodeName19 = Root.Branch(StringTable2.Lookup(-2077965239));
    public static readonly ResourceKey2 NodeName20 = Root.Branch(StringTable2.Lookup(-2077965191));
    public static readonly ResourceKey2 NodeName21 = Root.Branch(StringTable2.Lookup(-2077965207));
    public static readonly ResourceKey2 NodeName22 = Root.Branch(StringTable2.Lookup(-2077965159));
    public static readonly ResourceKey2 NodeName23 = Root.Branch(StringTable2.Lookup(-2077965175));
    public static readonly ResourceKey2 NodeName24 = Root.Branch(StringTable2.Lookup(-2077965127));
    public static readonly ResourceKey2 NodeName25 = Root.Branch(StringTable2.Lookup(-2077965143));
    public static readonly ResourceKey2 NodeName26 = Root.Branch(StringTable2.Lookup(-2077965095));
    public static readonly ResourceKey2 NodeName27 = Root.Branch(StringTable2.Lookup(-2077965111));
    public static readonly ResourceKey2 NodeName28 = Root.Branch(StringTable2.Lookup(-2077965063));
    public static readonly ResourceKey2 NodeName29 = Root.Branch(StringTable2.Lookup(-2077965079));
    public static readonly ResourceKey2 NodeName30 = Root.Branch(StringTable2.Lookup(-2077964519));
    public static readonly ResourceKey2 NodeName31 = Root.Branch(StringTable2.Lookup(-2077964535));
    public static readonly ResourceKey2 NodeName32 = Root.Branch(StringTable2.Lookup(-2077964487));
    public static readonly ResourceKey2 NodeName33 = Root.Branch(StringTable2.Lookup(-2077964503));
    public static readonly ResourceKey2 NodeName34 = Root.Branch(StringTable2.Lookup(-2077964455));
    public static readonly ResourceKey2 NodeName35 = Root.Branch(StringTable2.Lookup(-2077964471));
    public static readonly ResourceKey2 NodeName36 = Root.Branch(StringTable2.Lookup(-2077964423));
    public static readonly ResourceKey2 NodeName37 = Root.Branch(StringTable2.Lookup(-2077964440));
    /// <summary>
    /// NodeName38 is the last child; a new key is one more Branch call on Root, placed after Root's
    /// declaration.
    /// </summary>
    public static readonly ResourceKey2 NodeName38 = Root.Branch(StringTable2.Lookup(-2077964385));
}
