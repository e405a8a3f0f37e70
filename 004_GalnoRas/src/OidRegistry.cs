/// <summary>
/// Holds a base object identifier and two children, formed by appending ".1" and ".2" to the base's
/// string form.
/// </summary>
internal sealed class OidRegistry
{
	public static readonly ObjectIdentifier OidBase = new ObjectIdentifier("1.3.6.1.5.5.7.11");

	public static readonly ObjectIdentifier OidFirst = new ObjectIdentifier(OidBase + ".1");

	public static readonly ObjectIdentifier OidSecond = new ObjectIdentifier(OidBase + ".2");
}
