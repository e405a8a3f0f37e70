/// <summary>
/// Defines a root object identifier and children made by appending arcs: .1, .2 and .4 under the
/// root, and .1 under each of those. Static initializers run in textual order, so every parent must
/// be declared before its children.
/// </summary>
internal sealed class PdfOids
{
	public static readonly ObjectIdentifier RootOid = new ObjectIdentifier("1.3.36.8");

	public static readonly ObjectIdentifier Sub2Oid = new ObjectIdentifier(RootOid?.ToString() + ".2");

	public static readonly ObjectIdentifier Sub1Oid = new ObjectIdentifier(RootOid?.ToString() + ".1");

	public static readonly ObjectIdentifier Sub4Oid = new ObjectIdentifier(RootOid?.ToString() + ".4");

	public static readonly ObjectIdentifier Sub2Sub1Oid = new ObjectIdentifier(Sub2Oid?.ToString() + ".1");

	public static readonly ObjectIdentifier Sub4Sub1Oid = new ObjectIdentifier(Sub4Oid?.ToString() + ".1");

	public static readonly ObjectIdentifier Sub1Sub1Oid = new ObjectIdentifier(Sub1Oid?.ToString() + ".1");
}
