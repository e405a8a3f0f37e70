/// <summary>
/// Holds object identifier constants. Each is formed by appending one arc from the string table to
/// a parent identifier with Branch, so the fields form trees under RootFourIdentifier, the
/// OidRegistry arcs and CertificateAlgorithmIds.Root.
/// </summary>
internal abstract class KnownOids {
    protected KnownOids() {
    }

    public static readonly AlgorithmIdentifier2 RootOid = ObjectIdentifiers.RootFourIdentifier.Branch(StringTable.GetString(1245998738));

    public static readonly AlgorithmIdentifier2 BaseOid = OidRegistry.BaseArc;

    /// <summary>
    /// Static initializers run in textual order, so each parent must stay declared above its
    /// children; otherwise Branch would be called while the parent is still unassigned.
    /// </summary>
    public static readonly AlgorithmIdentifier2 SecondaryOid = BaseOid.Branch(StringTable.GetString(1246925883));
    public static readonly AlgorithmIdentifier2 RegisteredOid = SecondaryOid.Branch(StringTable.GetString(1247029289));
    /// <summary>
    /// Uses the same string-table arc as RegisteredOid itself, so this identifier repeats that arc
    /// one level deeper.
    /// </summary>
    public static readonly AlgorithmIdentifier2 SignatureOid = RegisteredOid.Branch(StringTable.GetString(1247029289));
    public static readonly AlgorithmIdentifier2 HashOid = RegisteredOid.Branch(StringTable.GetString(1247106046));
    public static readonly AlgorithmIdentifier2 CipherOid = RegisteredOid.Branch(StringTable.GetString(1247088233));
    public static readonly AlgorithmIdentifier2 KeyOid = RegisteredOid.Branch(StringTable.GetString(1247088225));
    public static readonly AlgorithmIdentifier2 DigestOid = RegisteredOid.Branch(StringTable.GetString(1246925883));
    public static readonly AlgorithmIdentifier2 ExtensionOid = RegisteredOid.Branch(StringTable.GetString(1247280558));
    /// <summary>
    /// A sibling of RegisteredOid under SecondaryOid that reuses HashOid's arc entry; its two
    /// children mirror SignatureOid and HashOid.
    /// </summary>
    public static readonly AlgorithmIdentifier2 SubOid = SecondaryOid.Branch(StringTable.GetString(1247106046));
    public static readonly AlgorithmIdentifier2 SubSignatureOid = SubOid.Branch(StringTable.GetString(1247029289));
    public static readonly AlgorithmIdentifier2 SubHashOid = SubOid.Branch(StringTable.GetString(1247106046));

    public static readonly AlgorithmIdentifier2 AltRootOid = CertificateAlgorithmIds.Root.Branch(StringTable.GetString(1246001303));
    public static readonly AlgorithmIdentifier2 SecondaryCipherOid = OidRegistry.SignatureArc.Branch(StringTable.GetString(1247088233));
    public static readonly AlgorithmIdentifier2 SecondaryKeyOid = OidRegistry.SignatureArc.Branch(StringTable.GetString(1247088225));
}
