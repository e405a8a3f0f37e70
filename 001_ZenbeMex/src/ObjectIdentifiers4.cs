/// <summary>
/// Object identifiers.
/// </summary>
internal abstract class ObjectIdentifiers4
{
    protected ObjectIdentifiers4()
    {
    }

    /// <summary>
    /// Static fields initialize in textual order, so each key must be declared after the key it
    /// branches from.
    /// </summary>
    public static readonly ItemKey2 RootOid = new ItemKey2(StringTable.Get(1245985806));
    public static readonly ItemKey2 SubOid = RootOid.Branch(StringTable.Get(1247029289));
    /// <summary>
    /// SubOid, GroupOid and MemberOid each add the same branch string, forming a three-level chain
    /// under RootOid.
    /// </summary>
    public static readonly ItemKey2 GroupOid = SubOid.Branch(StringTable.Get(1247029289));
    public static readonly ItemKey2 MemberOid = GroupOid.Branch(StringTable.Get(1247029289));
    /// <summary>
    /// These five keys are siblings directly under GroupOid; NameMemberOid sits one level below
    /// NameOid.
    /// </summary>
    public static readonly ItemKey2 AlgorithmOid = GroupOid.Branch(StringTable.Get(1247106046));
    public static readonly ItemKey2 HashOid = GroupOid.Branch(StringTable.Get(1247088233));
    public static readonly ItemKey2 DigestOid = GroupOid.Branch(StringTable.Get(1247088225));
    public static readonly ItemKey2 ExtensionOid = GroupOid.Branch(StringTable.Get(1246925883));
    public static readonly ItemKey2 NameOid = GroupOid.Branch(StringTable.Get(1247280558));
    public static readonly ItemKey2 NameMemberOid = NameOid.Branch(StringTable.Get(1247029289));
}
