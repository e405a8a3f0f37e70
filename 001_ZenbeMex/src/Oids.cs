/// <summary>
/// Holds static algorithm identifiers: one base identifier taken from the string table and six more
/// derived from it with Branch. Static fields initialize in textual order, so OidBase exists before
/// the branches use it. Moving OidBase below them would leave it null while they initialize.
/// </summary>
internal abstract class Oids
{
    protected Oids()
    {
    }

    public static readonly AlgorithmIdentifier2 OidBase = new AlgorithmIdentifier2(StringTable.GetString(1245982959));
    public static readonly AlgorithmIdentifier2 OidSignature = OidBase.Branch(StringTable.GetString(1245982929));
    public static readonly AlgorithmIdentifier2 OidDigest = OidBase.Branch(StringTable.GetString(1245982926));
    public static readonly AlgorithmIdentifier2 OidHash = OidBase.Branch(StringTable.GetString(1245982907));
    public static readonly AlgorithmIdentifier2 OidKey = OidBase.Branch(StringTable.GetString(1245982896));
    public static readonly AlgorithmIdentifier2 OidCipher = OidBase.Branch(StringTable.GetString(1245982893));
    public static readonly AlgorithmIdentifier2 OidMac = OidBase.Branch(StringTable.GetString(1245982874));
}
