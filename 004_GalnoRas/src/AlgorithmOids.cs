/// <summary>
/// Twelve shared, read-only ObjectIdentifier values, each built once from its dotted string when
/// the class is first used and then compared by callers against identifiers they parse; the class
/// is abstract and holds nothing but these static fields, so it is never instantiated.
/// </summary>
internal abstract class AlgorithmOids
{
    public static readonly ObjectIdentifier MdC2 = new ObjectIdentifier("1.3.14.3.2.2");
    public static readonly ObjectIdentifier MdC4 = new ObjectIdentifier("1.3.14.3.2.3");
    public static readonly ObjectIdentifier MdC5 = new ObjectIdentifier("1.3.14.3.2.4");
    public static readonly ObjectIdentifier PubKeyMd2 = new ObjectIdentifier("1.3.14.3.2.6");
    public static readonly ObjectIdentifier PubKeyMd4 = new ObjectIdentifier("1.3.14.3.2.7");
    public static readonly ObjectIdentifier PubKeyMdC2 = new ObjectIdentifier("1.3.14.3.2.8");
    public static readonly ObjectIdentifier OiwSecurityAlg9 = new ObjectIdentifier("1.3.14.3.2.9");
    public static readonly ObjectIdentifier PubKeyMdC5 = new ObjectIdentifier("1.3.14.3.2.17");
    public static readonly ObjectIdentifier OiwSecurityAlg26 = new ObjectIdentifier("1.3.14.3.2.26");
    public static readonly ObjectIdentifier OiwSecurityAlg27 = new ObjectIdentifier("1.3.14.3.2.27");
    public static readonly ObjectIdentifier OiwSecurityAlg29 = new ObjectIdentifier("1.3.14.3.2.29");
    public static readonly ObjectIdentifier IsoAlgorithmIdentifier = new ObjectIdentifier("1.3.14.7.2.1.1");
}
