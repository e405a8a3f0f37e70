/// <summary>
/// Provides well-known object identifiers for ASN.1 encoding
/// </summary>
#pragma warning disable CS1591
internal abstract class KnownOids2
{
    /// <summary>
    /// Pkix is the root for the next six fields, each built from Pkix or from a field built from
    /// it. Static initializers run in textual order, so moving one of these above the field it uses
    /// would call a method on null.
    /// </summary>
    public static readonly ObjectIdentifier Pkix = new ObjectIdentifier("1.3.6.1.5.5.7");
    public static readonly ObjectIdentifier PkixGroup = Pkix.__n37963eef5cdd919510316d26("5");
    public static readonly ObjectIdentifier PkixAccessGroup = PkixGroup.__n37963eef5cdd919510316d26("1");
    public static readonly ObjectIdentifier Session = PkixAccessGroup.__n37963eef5cdd919510316d26("1");
    public static readonly ObjectIdentifier AuthorityInfoAccess = PkixAccessGroup.__n37963eef5cdd919510316d26("2");
    public static readonly ObjectIdentifier TimestampInfoAccess = PkixAccessGroup.__n37963eef5cdd919510316d26("3");
    public static readonly ObjectIdentifier Signing = PkixAccessGroup.__n37963eef5cdd919510316d26("4");
    /// <summary>
    /// Stands alone, built from its full dotted string instead of from Pkix.
    /// </summary>
    public static readonly ObjectIdentifier CompressedDataContentType = new ObjectIdentifier("1.2.840.113549.1.9.16.1.21");
}
