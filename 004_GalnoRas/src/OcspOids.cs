/// <summary>
/// Object identifiers for OCSP: the OCSP access method and the basic response type are given as
/// literal dotted strings. The nonce, CRL, response-type, archive-cutoff, service-locator and
/// signature-algorithm identifiers are built by appending a numeric suffix to the string form of
/// Ocsp.
/// </summary>
internal abstract class OcspOids
{
    public static readonly ObjectIdentifier Ocsp = new ObjectIdentifier("1.3.6.1.5.5.7.48.1");
    public static readonly ObjectIdentifier OcspBasic = new ObjectIdentifier("1.3.6.1.5.5.7.48.1.1");
    public static readonly ObjectIdentifier Nonce = new ObjectIdentifier(Ocsp + ".2");
    public static readonly ObjectIdentifier CrlUrl = new ObjectIdentifier(Ocsp + ".3");
    public static readonly ObjectIdentifier ResponseType = new ObjectIdentifier(Ocsp + ".4");
    public static readonly ObjectIdentifier ArchiveCutoff = new ObjectIdentifier(Ocsp + ".5");
    public static readonly ObjectIdentifier ServiceLocator = new ObjectIdentifier(Ocsp + ".6");
    public static readonly ObjectIdentifier SignatureAlgorithm = new ObjectIdentifier(Ocsp + ".7");
}
