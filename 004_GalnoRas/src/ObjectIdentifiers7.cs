/// <summary>
/// Holds shared ObjectIdentifier instances for well-known dotted OIDs: X.500 name attributes under
/// 2.5.4, SHA-1 and RIPEMD-160 digest and signature identifiers, and the PKIX arc with its id-pe
/// and id-ad branches. The child identifiers are made by adding a suffix to the parent's string
/// form, such as IdPkix plus ".48". That works only because static field initializers run in the
/// order they are written, so every parent must stay above its children. The last two fields are
/// not new objects: they point to the same instances as IdAdOcsp and IdAdCAIssuers.
/// </summary>
internal abstract class ObjectIdentifiers7
{
	public static readonly ObjectIdentifier CommonName = new ObjectIdentifier("2.5.4.3");

	public static readonly ObjectIdentifier CountryName = new ObjectIdentifier("2.5.4.6");

	public static readonly ObjectIdentifier LocalityName = new ObjectIdentifier("2.5.4.7");

	public static readonly ObjectIdentifier StateOrProvinceName = new ObjectIdentifier("2.5.4.8");

	public static readonly ObjectIdentifier OrganizationName = new ObjectIdentifier("2.5.4.10");

	public static readonly ObjectIdentifier OrganizationalUnitName = new ObjectIdentifier("2.5.4.11");

	public static readonly ObjectIdentifier TelephoneNumber = new ObjectIdentifier("2.5.4.20");

	public static readonly ObjectIdentifier Name = new ObjectIdentifier("2.5.4.41");

	public static readonly ObjectIdentifier IdSha1 = new ObjectIdentifier("1.3.14.3.2.26");

	public static readonly ObjectIdentifier RipeMD160 = new ObjectIdentifier("1.3.36.3.2.1");

	public static readonly ObjectIdentifier RipeMD160WithRsaEncryption = new ObjectIdentifier("1.3.36.3.3.1.2");

	public static readonly ObjectIdentifier IdEARsa = new ObjectIdentifier("2.5.8.1.1");

	public static readonly ObjectIdentifier IdPkix = new ObjectIdentifier("1.3.6.1.5.5.7");

	public static readonly ObjectIdentifier IdPe = new ObjectIdentifier(IdPkix + ".1");

	public static readonly ObjectIdentifier IdAd = new ObjectIdentifier(IdPkix + ".48");

	public static readonly ObjectIdentifier IdAdCAIssuers = new ObjectIdentifier(IdAd + ".2");

	public static readonly ObjectIdentifier IdAdOcsp = new ObjectIdentifier(IdAd + ".1");

	public static readonly ObjectIdentifier OcspAccessMethod = IdAdOcsp;

	public static readonly ObjectIdentifier CrlAccessMethod = IdAdCAIssuers;
}
