/// <summary>
/// Holds object identifier constants for certificate-related arcs, built once during static
/// initialization; the class has only static members.
/// </summary>
internal abstract class KnownOids
{
    public static readonly ObjectIdentifier NetscapeRoot = new ObjectIdentifier("2.16.840.1.113730.1");

    /// <summary>
    /// Child identifiers append a dotted suffix to the root's string form. Static initializers run
    /// in textual order, so a root must stay declared above the fields built from it, or the
    /// concatenation would see null.
    /// </summary>
    public static readonly ObjectIdentifier NetscapeCertType = new ObjectIdentifier(NetscapeRoot + ".1");
    public static readonly ObjectIdentifier NetscapeBaseUrl = new ObjectIdentifier(NetscapeRoot + ".2");
    public static readonly ObjectIdentifier NetscapeRevocationUrl = new ObjectIdentifier(NetscapeRoot + ".3");
    public static readonly ObjectIdentifier NetscapeCaPolicyUrl = new ObjectIdentifier(NetscapeRoot + ".4");
    public static readonly ObjectIdentifier NetscapeRenewalUrl = new ObjectIdentifier(NetscapeRoot + ".7");
    public static readonly ObjectIdentifier NetscapeSslServerUrl = new ObjectIdentifier(NetscapeRoot + ".8");
    public static readonly ObjectIdentifier NetscapeComment = new ObjectIdentifier(NetscapeRoot + ".12");
    public static readonly ObjectIdentifier NetscapeLetterPolicy = new ObjectIdentifier(NetscapeRoot + ".13");

    public static readonly ObjectIdentifier VerisignExtensions = new ObjectIdentifier("2.16.840.1.113733.1.6.3");
    public static readonly ObjectIdentifier VerisignCertPolicy = new ObjectIdentifier("2.16.840.1.113733.1.6.15");

    /// <summary>
    /// Kept as plain strings, so the identifiers built from them concatenate dotted text directly.
    /// </summary>
    public static readonly string NovellRoot = "2.16.840.1.113719";
    public static readonly ObjectIdentifier NovellOid = new ObjectIdentifier(NovellRoot + ".1.9.4.1");

    public static readonly string NortelRoot = "1.2.840.113533.7";
    public static readonly ObjectIdentifier NortelOid = new ObjectIdentifier(NortelRoot + ".65.0");
}
