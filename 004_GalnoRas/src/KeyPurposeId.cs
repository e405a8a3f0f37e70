internal sealed partial class KeyPurposeId : ObjectIdentifier
{
	/// <summary>
	/// Built at type initialization by appending ".0" to the extended key usage extension's
	/// identifier, so it relies on Asn1Extension.ExtendedKeyUsage being initialized first.
	/// </summary>
	public static readonly KeyPurposeId AnyExtendedKeyUsage = new KeyPurposeId(string.Concat(Asn1Extension.ExtendedKeyUsage.GetId(), ".0"));

	/// <summary>
	/// The following purposes share one arc and differ only in the last component; SmartCardLogon
	/// alone comes from a separate arc.
	/// </summary>
	public static readonly KeyPurposeId ServerAuth = new KeyPurposeId("1.3.6.1.5.5.7.3.1");

	public static readonly KeyPurposeId ClientAuth = new KeyPurposeId("1.3.6.1.5.5.7.3.2");

	public static readonly KeyPurposeId CodeSigning = new KeyPurposeId("1.3.6.1.5.5.7.3.3");

	public static readonly KeyPurposeId EmailProtection = new KeyPurposeId("1.3.6.1.5.5.7.3.4");

	public static readonly KeyPurposeId IpsecEndSystem = new KeyPurposeId("1.3.6.1.5.5.7.3.5");

	public static readonly KeyPurposeId IpsecTunnel = new KeyPurposeId("1.3.6.1.5.5.7.3.6");

	public static readonly KeyPurposeId IpsecUser = new KeyPurposeId("1.3.6.1.5.5.7.3.7");

	public static readonly KeyPurposeId TimeStamping = new KeyPurposeId("1.3.6.1.5.5.7.3.8");

	public static readonly KeyPurposeId OcspSigning = new KeyPurposeId("1.3.6.1.5.5.7.3.9");

	public static readonly KeyPurposeId SmartCardLogon = new KeyPurposeId("1.3.6.1.4.1.311.20.2.2");
}
