/// <summary>
/// Exposes a fixed set of ASN.1 object identifiers as static read-only fields so other code can
/// refer to them by name. Every field except ATTRIBUTE_OID_48 is copied from ObjectIdentifiers5.
/// ATTRIBUTE_OID_48 is built here from its dotted-decimal string. The class is abstract and has no
/// instance members, so it only groups these values.
/// </summary>
internal abstract class Pkcs7
{
    public static readonly ObjectIdentifier SMIME_OID_16 = ObjectIdentifiers5.SmimeOid16;
    public static readonly ObjectIdentifier RC4_KEY = ObjectIdentifiers5.Rc4Key;
    public static readonly ObjectIdentifier SMIME_OID_17 = ObjectIdentifiers5.SmimeOid17;
    public static readonly ObjectIdentifier DES_KEY = ObjectIdentifiers5.DesKey;
    public static readonly ObjectIdentifier TRIPLE_DES_KEY = ObjectIdentifiers5.TripleDesKey;
    public static readonly ObjectIdentifier CERT_TYPES = ObjectIdentifiers5.CertTypes;
    public static readonly ObjectIdentifier CERT_TYPE_CERT = ObjectIdentifiers5.CertTypeCert;
    public static readonly ObjectIdentifier CRL_TYPES = ObjectIdentifiers5.CrlTypes;
    public static readonly ObjectIdentifier KEY_ENCAPSULATION = ObjectIdentifiers5.KeyEncapsulation;
    public static readonly ObjectIdentifier SMIME_OID_24 = ObjectIdentifiers5.SmimeOid24;
    public static readonly ObjectIdentifier SMIME_OID_25 = ObjectIdentifiers5.SmimeOid25;
    public static readonly ObjectIdentifier SMIME_OID_26 = ObjectIdentifiers5.SmimeOid26;
    public static readonly ObjectIdentifier SMIME_OID_27 = ObjectIdentifiers5.SmimeOid27;
    public static readonly ObjectIdentifier ATTRIBUTE_OID_48 = new ObjectIdentifier("1.2.840.113549.1.9.16.2.48");
}
