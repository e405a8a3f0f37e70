/// <summary>
/// Holds a fixed set of identifiers as static fields, arranged as twelve roots built from string
/// table entries and children derived from them with Branch. Static initializers run in declaration
/// order, so every parent field must stay above the fields that branch from it, or Branch would be
/// called on null. The same entry is used under more than one parent, for example under roots One
/// and Seven, and each use gets its own field.
/// </summary>
internal abstract class ObjectIdentifiers
{
    protected ObjectIdentifiers()
    {
    }

    /// <summary>
    /// Root One has eight direct children, each one level deep.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootOneIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245982818));

    /// <summary>
    /// Each child is derived when the type initializes, so all of them exist by the time any field
    /// of the class is first read.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootOneChild1 = RootOneIdentifier.Branch(StringTable.Get(1247029289));

    public static readonly AlgorithmIdentifier2 RootOneChild2 = RootOneIdentifier.Branch(StringTable.Get(1247106046));

    public static readonly AlgorithmIdentifier2 RootOneChild3 = RootOneIdentifier.Branch(StringTable.Get(1247088233));

    public static readonly AlgorithmIdentifier2 RootOneChild4 = RootOneIdentifier.Branch(StringTable.Get(1247088225));

    public static readonly AlgorithmIdentifier2 RootOneChild5 = RootOneIdentifier.Branch(StringTable.Get(1247278067));

    public static readonly AlgorithmIdentifier2 RootOneChild6 = RootOneIdentifier.Branch(StringTable.Get(1246925875));

    public static readonly AlgorithmIdentifier2 RootOneChild7 = RootOneIdentifier.Branch(StringTable.Get(1246925946));

    public static readonly AlgorithmIdentifier2 RootOneChild8 = RootOneIdentifier.Branch(StringTable.Get(1246925937));

    /// <summary>
    /// Root Two has six direct children.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootTwoIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245982792));

    public static readonly AlgorithmIdentifier2 RootTwoChild1 = RootTwoIdentifier.Branch(StringTable.Get(1245982774));

    public static readonly AlgorithmIdentifier2 RootTwoChild2 = RootTwoIdentifier.Branch(StringTable.Get(1245982764));

    public static readonly AlgorithmIdentifier2 RootTwoChild3 = RootTwoIdentifier.Branch(StringTable.Get(1245982746));

    public static readonly AlgorithmIdentifier2 RootTwoChild4 = RootTwoIdentifier.Branch(StringTable.Get(1245982743));

    public static readonly AlgorithmIdentifier2 RootTwoChild5 = RootTwoIdentifier.Branch(StringTable.Get(1245982732));

    public static readonly AlgorithmIdentifier2 RootTwoChild6 = RootTwoIdentifier.Branch(StringTable.Get(1245984761));

    /// <summary>
    /// Roots Three and Four have one and two children.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootThreeIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984759));

    public static readonly AlgorithmIdentifier2 RootThreeChild1 = RootThreeIdentifier.Branch(StringTable.Get(1245984735));

    public static readonly AlgorithmIdentifier2 RootFourIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984713));

    public static readonly AlgorithmIdentifier2 RootFourChild1 = RootFourIdentifier.Branch(StringTable.Get(1245984690));

    public static readonly AlgorithmIdentifier2 RootFourChild2 = RootFourIdentifier.Branch(StringTable.Get(1245984687));

    /// <summary>
    /// Roots Five and Six are declared without children in this class.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootFiveIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984667));

    public static readonly AlgorithmIdentifier2 RootSixIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984643));

    public static readonly AlgorithmIdentifier2 RootSevenIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245998297));

    /// <summary>
    /// Uses the same entry as RootOneChild1, but under root Seven.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootSevenChild1 = RootSevenIdentifier.Branch(StringTable.Get(1247029289));

    /// <summary>
    /// These four hang from RootSevenChild1, two levels below the root.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootSevenChild1Sub1 = RootSevenChild1.Branch(StringTable.Get(1247208407));

    public static readonly AlgorithmIdentifier2 RootSevenChild1Sub2 = RootSevenChild1.Branch(StringTable.Get(1247318840));

    public static readonly AlgorithmIdentifier2 RootSevenChild1Sub3 = RootSevenChild1.Branch(StringTable.Get(1245984621));

    public static readonly AlgorithmIdentifier2 RootSevenChild1Sub4 = RootSevenChild1.Branch(StringTable.Get(1245984603));

    /// <summary>
    /// Root Eight has nine direct children.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootEightIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984593));

    public static readonly AlgorithmIdentifier2 RootEightChild1 = RootEightIdentifier.Branch(StringTable.Get(1245998274));

    public static readonly AlgorithmIdentifier2 RootEightChild2 = RootEightIdentifier.Branch(StringTable.Get(1245984573));

    public static readonly AlgorithmIdentifier2 RootEightChild3 = RootEightIdentifier.Branch(StringTable.Get(1245984555));

    public static readonly AlgorithmIdentifier2 RootEightChild4 = RootEightIdentifier.Branch(StringTable.Get(1245984544));

    public static readonly AlgorithmIdentifier2 RootEightChild5 = RootEightIdentifier.Branch(StringTable.Get(1246001335));

    public static readonly AlgorithmIdentifier2 RootEightChild6 = RootEightIdentifier.Branch(StringTable.Get(1245986784));

    public static readonly AlgorithmIdentifier2 RootEightChild7 = RootEightIdentifier.Branch(StringTable.Get(1245986772));

    public static readonly AlgorithmIdentifier2 RootEightChild8 = RootEightIdentifier.Branch(StringTable.Get(1245986754));

    /// <summary>
    /// Uses the same entry as RootOneChild3, and its own child below reuses the entry of
    /// RootOneChild6.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootEightChild9 = RootEightIdentifier.Branch(StringTable.Get(1247088233));

    public static readonly AlgorithmIdentifier2 RootEightChild9Sub1 = RootEightChild9.Branch(StringTable.Get(1246925875));

    /// <summary>
    /// Roots Nine to Twelve are declared without children.
    /// </summary>
    public static readonly AlgorithmIdentifier2 RootNineIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984541));

    public static readonly AlgorithmIdentifier2 RootTenIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984504));

    public static readonly AlgorithmIdentifier2 RootElevenIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984484));

    public static readonly AlgorithmIdentifier2 RootTwelveIdentifier = new AlgorithmIdentifier2(StringTable.Get(1245984453));
}
