/// <summary>
/// Holds object identifiers built from the root 1.3.6.1.4.1.311. Each derived identifier is
/// constructed from the root concatenated with a dotted suffix such as ".20.2" for CertTypeOid.
/// </summary>
internal abstract class MicrosoftOids
{
	public static readonly ObjectIdentifier MicrosoftOid = new ObjectIdentifier("1.3.6.1.4.1.311");
	public static readonly ObjectIdentifier CertTypeOid = new ObjectIdentifier(MicrosoftOid + ".20.2");
	public static readonly ObjectIdentifier ContextOid = new ObjectIdentifier(MicrosoftOid + ".21.1");
	public static readonly ObjectIdentifier PolicyOid = new ObjectIdentifier(MicrosoftOid + ".21.2");
	public static readonly ObjectIdentifier KeyOid = new ObjectIdentifier(MicrosoftOid + ".21.7");
	public static readonly ObjectIdentifier ExtensionOid = new ObjectIdentifier(MicrosoftOid + ".21.10");
}
