/// <summary>
/// Holds a fixed set of identifiers as static fields; the constructor is private, so no other
/// instances can be made. Prefix is looked up through OidRegistry once and joined to table strings
/// for Identifier01 through Identifier22, Identifier00 uses a base from AnchorInfo.dtwk instead,
/// and Identifier23 through Identifier32 take whole strings from the table. Static fields
/// initialize in textual order, so Prefix must stay above its users and each Alias below its
/// target, or they would see null. Each alias is the same instance as its identifier, with Alias10
/// and Alias11 pointing at Identifier23 and Identifier24.
/// </summary>
internal sealed class ObjectIdentifier : AlgorithmIdentifier2
{
    private static readonly string Prefix = OidRegistry.ceqb.czgf(StringTable.cgza(1247088233)).czgd();
    public static readonly ObjectIdentifier Identifier00 = new ObjectIdentifier((AnchorInfo.dtwk.czge() + StringTable.cgza(1246087604)));
    public static readonly ObjectIdentifier Identifier01 = new ObjectIdentifier((Prefix + StringTable.cgza(1245987152)));
    public static readonly ObjectIdentifier Identifier02 = new ObjectIdentifier((Prefix + StringTable.cgza(1245987151)));
    public static readonly ObjectIdentifier Identifier03 = new ObjectIdentifier((Prefix + StringTable.cgza(1245987116)));
    public static readonly ObjectIdentifier Identifier04 = new ObjectIdentifier((Prefix + StringTable.cgza(1245987099)));
    public static readonly ObjectIdentifier Identifier05 = new ObjectIdentifier((Prefix + StringTable.cgza(1245987090)));
    public static readonly ObjectIdentifier Identifier06 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983418)));
    public static readonly ObjectIdentifier Identifier07 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983409)));
    public static readonly ObjectIdentifier Identifier08 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983400)));
    public static readonly ObjectIdentifier Identifier09 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983399)));
    public static readonly ObjectIdentifier Identifier10 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983390)));
    public static readonly ObjectIdentifier Identifier11 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983380)));
    public static readonly ObjectIdentifier Identifier12 = new ObjectIdentifier((Prefix + StringTable.cgza(1247750994)));
    public static readonly ObjectIdentifier Identifier13 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983362)));
    public static readonly ObjectIdentifier Identifier14 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983352)));
    public static readonly ObjectIdentifier Identifier15 = new ObjectIdentifier((Prefix + StringTable.cgza(1245983350)));
    public static readonly ObjectIdentifier Identifier16 = new ObjectIdentifier((Prefix + StringTable.cgza(1246098003)));
    public static readonly ObjectIdentifier Identifier17 = new ObjectIdentifier((Prefix + StringTable.cgza(1246097993)));
    public static readonly ObjectIdentifier Identifier18 = new ObjectIdentifier((Prefix + StringTable.cgza(1246087587)));
    public static readonly ObjectIdentifier Identifier19 = new ObjectIdentifier((Prefix + StringTable.cgza(1246087577)));
    public static readonly ObjectIdentifier Identifier20 = new ObjectIdentifier((Prefix + StringTable.cgza(1246097941)));
    public static readonly ObjectIdentifier Identifier21 = new ObjectIdentifier((Prefix + StringTable.cgza(1246097923)));
    public static readonly ObjectIdentifier Identifier22 = new ObjectIdentifier((Prefix + StringTable.cgza(1246097883)));
    public static readonly ObjectIdentifier Identifier23 = new ObjectIdentifier(StringTable.cgza(1246087575));
    public static readonly ObjectIdentifier Identifier24 = new ObjectIdentifier(StringTable.cgza(1246087538));
    public static readonly ObjectIdentifier Identifier25 = new ObjectIdentifier(StringTable.cgza(1246087515));
    public static readonly ObjectIdentifier Identifier26 = new ObjectIdentifier(StringTable.cgza(1246087494));
    public static readonly ObjectIdentifier Identifier27 = new ObjectIdentifier(StringTable.cgza(1246087464));
    public static readonly ObjectIdentifier Identifier28 = new ObjectIdentifier(StringTable.cgza(1246087442));
    public static readonly ObjectIdentifier Identifier29 = new ObjectIdentifier(StringTable.cgza(1246087428));
    public static readonly ObjectIdentifier Identifier30 = new ObjectIdentifier(StringTable.cgza(1246087406));
    public static readonly ObjectIdentifier Identifier31 = new ObjectIdentifier(StringTable.cgza(1246087376));
    public static readonly ObjectIdentifier Identifier32 = new ObjectIdentifier(StringTable.cgza(1246087354));
    public static readonly ObjectIdentifier Alias01 = Identifier01;
    public static readonly ObjectIdentifier Alias02 = Identifier02;
    public static readonly ObjectIdentifier Alias03 = Identifier03;
    public static readonly ObjectIdentifier Alias04 = Identifier04;
    public static readonly ObjectIdentifier Alias05 = Identifier05;
    public static readonly ObjectIdentifier Alias06 = Identifier06;
    public static readonly ObjectIdentifier Alias07 = Identifier07;
    public static readonly ObjectIdentifier Alias08 = Identifier08;
    public static readonly ObjectIdentifier Alias09 = Identifier09;
    public static readonly ObjectIdentifier Alias10 = Identifier23;
    public static readonly ObjectIdentifier Alias11 = Identifier24;

    private ObjectIdentifier(string value) : base(value)
    {
    }
}
