/// <summary>
/// Holds a root object identifier and four children. Each child is built by appending ".1" through
/// ".4" to the root's string form.
/// </summary>
internal abstract class ObjectIdentifiers2
{
	public static readonly ObjectIdentifier RootOid = new ObjectIdentifier("1.3.6.1.5.5.8.1");

	public static readonly ObjectIdentifier RootOidChild1 = new ObjectIdentifier(RootOid + ".1");

	public static readonly ObjectIdentifier RootOidChild2 = new ObjectIdentifier(RootOid + ".2");

	public static readonly ObjectIdentifier RootOidChild3 = new ObjectIdentifier(RootOid + ".3");

	public static readonly ObjectIdentifier RootOidChild4 = new ObjectIdentifier(RootOid + ".4");
}
