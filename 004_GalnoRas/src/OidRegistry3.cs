/// <summary>
/// Holds a fixed tree of object identifiers as shared read-only statics. Each identifier is built
/// by appending arcs to its parent's string form: BaseOid is the root, SignatureOid, DigestOid and
/// KeyOid each add three arcs to it, and every other field adds one arc under its parent. Static
/// initializers run in textual order, so each parent must stay declared above its children. If a
/// child were moved above its parent, it would concatenate a still-unset field and build the wrong
/// identifier.
/// </summary>
internal abstract class OidRegistry3
{
	public static readonly ObjectIdentifier BaseOid = new ObjectIdentifier("0.4.0.127.0.7");

	public static readonly ObjectIdentifier SignatureOid = new ObjectIdentifier(BaseOid + ".2.2.1");

	public static readonly ObjectIdentifier SignatureOidPrimary = new ObjectIdentifier(SignatureOid + ".1");

	public static readonly ObjectIdentifier SignatureOidSecondary = new ObjectIdentifier(SignatureOid + ".2");

	public static readonly ObjectIdentifier DigestOid = new ObjectIdentifier(BaseOid + ".2.2.3");

	public static readonly ObjectIdentifier DigestOidPrimary = new ObjectIdentifier(DigestOid + ".1");

	public static readonly ObjectIdentifier DigestOidPrimaryLeaf = new ObjectIdentifier(DigestOidPrimary + ".1");

	public static readonly ObjectIdentifier DigestOidSecondary = new ObjectIdentifier(DigestOid + ".2");

	public static readonly ObjectIdentifier DigestOidSecondaryLeaf = new ObjectIdentifier(DigestOidSecondary + ".1");

	public static readonly ObjectIdentifier KeyOid = new ObjectIdentifier(BaseOid + ".2.2.2");

	public static readonly ObjectIdentifier KeyOidPrimary = new ObjectIdentifier(KeyOid + ".1");

	public static readonly ObjectIdentifier KeyOidPrimaryLeaf = new ObjectIdentifier(KeyOidPrimary + ".1");

	public static readonly ObjectIdentifier KeyOidPrimarySecondary = new ObjectIdentifier(KeyOidPrimary + ".2");

	public static readonly ObjectIdentifier KeyOidPrimaryTertiary = new ObjectIdentifier(KeyOidPrimary + ".3");

	public static readonly ObjectIdentifier KeyOidPrimaryQuaternary = new ObjectIdentifier(KeyOidPrimary + ".4");

	public static readonly ObjectIdentifier KeyOidSecondary = new ObjectIdentifier(KeyOid + ".2");

	public static readonly ObjectIdentifier KeyOidSecondaryLeaf = new ObjectIdentifier(KeyOidSecondary + ".1");

	public static readonly ObjectIdentifier KeyOidSecondaryLeafAlt = new ObjectIdentifier(KeyOidSecondary + ".2");

	public static readonly ObjectIdentifier KeyOidSecondaryLeafThird = new ObjectIdentifier(KeyOidSecondary + ".3");

	public static readonly ObjectIdentifier KeyOidSecondaryLeafFourth = new ObjectIdentifier(KeyOidSecondary + ".4");

	public static readonly ObjectIdentifier KeyOidSecondaryLeafFifth = new ObjectIdentifier(KeyOidSecondary + ".5");
}
