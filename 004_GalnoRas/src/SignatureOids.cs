/// <summary>
/// Holds six object identifiers as shared static fields. All six share the same leading arcs. The
/// second-to-last component is 1 for the fields named Signature and 3 for those named Exchange, and
/// the last component is 2, 3 or 4.
/// </summary>
internal abstract class SignatureOids
{
    public static readonly ObjectIdentifier SignatureOidV2 = new ObjectIdentifier("1.2.392.200011.61.1.1.1.2");
    public static readonly ObjectIdentifier SignatureOidV3 = new ObjectIdentifier("1.2.392.200011.61.1.1.1.3");
    public static readonly ObjectIdentifier SignatureOidV4 = new ObjectIdentifier("1.2.392.200011.61.1.1.1.4");
    public static readonly ObjectIdentifier ExchangeOidV2 = new ObjectIdentifier("1.2.392.200011.61.1.1.3.2");
    public static readonly ObjectIdentifier ExchangeOidV3 = new ObjectIdentifier("1.2.392.200011.61.1.1.3.3");
    public static readonly ObjectIdentifier ExchangeOidV4 = new ObjectIdentifier("1.2.392.200011.61.1.1.3.4");
}
