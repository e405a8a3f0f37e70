/// <summary>
/// Static tree of item keys built when the type initialises. It holds a root key, seven direct
/// branches, and deeper branches under the fifth child. Each key comes from calling Branch on its
/// parent with a string-table value.
/// </summary>
internal abstract class ObjectIdentifiers2
{
    protected ObjectIdentifiers2()
    {
    }

    /// <summary>
    /// Static initialisers run in declaration order, so each key must be declared after the key it
    /// branches from. Moving a child above its parent would call Branch on null.
    /// </summary>
    public static readonly ItemKey2 RootIdentifier = new ItemKey2(StringTable.Get(1245985853));
    public static readonly ItemKey2 FirstChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247029289));
    public static readonly ItemKey2 SecondChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247106046));
    public static readonly ItemKey2 ThirdChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247088233));
    public static readonly ItemKey2 FourthChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247088225));
    public static readonly ItemKey2 FifthChildIdentifier = RootIdentifier.Branch(StringTable.Get(1246925883));
    public static readonly ItemKey2 SixthChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247280558));
    public static readonly ItemKey2 SeventhChildIdentifier = RootIdentifier.Branch(StringTable.Get(1247278067));
    /// <summary>
    /// A reuses the fifth child's own table string, so its path is root, fifth, then that same
    /// string again.
    /// </summary>
    public static readonly ItemKey2 FifthChildSubIdentifierA = FifthChildIdentifier.Branch(StringTable.Get(1246925883));
    public static readonly ItemKey2 FifthChildSubIdentifierB = FifthChildIdentifier.Branch(StringTable.Get(1247280558));
    public static readonly ItemKey2 FifthChildSubIdentifierC = FifthChildSubIdentifierA.Branch(StringTable.Get(1247278067));
    public static readonly ItemKey2 FifthChildSubIdentifierD = FifthChildSubIdentifierA.Branch(StringTable.Get(1246925875));
    public static readonly ItemKey2 FifthChildSubIdentifierE = FifthChildSubIdentifierD.Branch(StringTable.Get(1247029289));
    public static readonly ItemKey2 FifthChildSubIdentifierF = FifthChildSubIdentifierE.Branch(StringTable.Get(1247029289));
    public static readonly ItemKey2 FifthChildSubIdentifierG = FifthChildSubIdentifierE.Branch(StringTable.Get(1247106046));
    public static readonly ItemKey2 FifthChildSubIdentifierH = FifthChildSubIdentifierE.Branch(StringTable.Get(1247088233));
    public static readonly ItemKey2 FifthChildSubIdentifierI = FifthChildSubIdentifierE.Branch(StringTable.Get(1247088225));
}
