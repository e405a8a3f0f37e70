/// <summary>
/// Holds 21 shared ObjectIdentifier instances built from dotted-decimal strings, all under the arc
/// 1.2.643.2.2. The class is abstract and has only static fields, so it cannot be instantiated
/// directly and is used through those fields. Field names run the digits together without dots, so
/// Oid1264322301 stands for 1.2.643.2.2.30.1; go by the string. OidAlias1264322360 and
/// OidAlias1264322361 are separate instances built from the same strings as Oid1264322360 and
/// Oid1264322361.
/// </summary>
internal abstract class ObjectIdentifiers6
{
	public static readonly ObjectIdentifier Oid12643229 = new ObjectIdentifier("1.2.643.2.2.9");

	public static readonly ObjectIdentifier Oid126432221 = new ObjectIdentifier("1.2.643.2.2.21");

	public static readonly ObjectIdentifier Oid126432220 = new ObjectIdentifier("1.2.643.2.2.20");

	public static readonly ObjectIdentifier Oid126432219 = new ObjectIdentifier("1.2.643.2.2.19");

	public static readonly ObjectIdentifier Oid12643224 = new ObjectIdentifier("1.2.643.2.2.4");

	public static readonly ObjectIdentifier Oid12643223 = new ObjectIdentifier("1.2.643.2.2.3");

	public static readonly ObjectIdentifier Oid1264322301 = new ObjectIdentifier("1.2.643.2.2.30.1");

	public static readonly ObjectIdentifier Oid1264322322 = new ObjectIdentifier("1.2.643.2.2.32.2");

	public static readonly ObjectIdentifier Oid1264322323 = new ObjectIdentifier("1.2.643.2.2.32.3");

	public static readonly ObjectIdentifier Oid1264322324 = new ObjectIdentifier("1.2.643.2.2.32.4");

	public static readonly ObjectIdentifier Oid1264322325 = new ObjectIdentifier("1.2.643.2.2.32.5");

	public static readonly ObjectIdentifier Oid1264322331 = new ObjectIdentifier("1.2.643.2.2.33.1");

	public static readonly ObjectIdentifier Oid1264322332 = new ObjectIdentifier("1.2.643.2.2.33.2");

	public static readonly ObjectIdentifier Oid1264322333 = new ObjectIdentifier("1.2.643.2.2.33.3");

	public static readonly ObjectIdentifier Oid1264322351 = new ObjectIdentifier("1.2.643.2.2.35.1");

	public static readonly ObjectIdentifier Oid1264322352 = new ObjectIdentifier("1.2.643.2.2.35.2");

	public static readonly ObjectIdentifier Oid1264322353 = new ObjectIdentifier("1.2.643.2.2.35.3");

	public static readonly ObjectIdentifier Oid1264322360 = new ObjectIdentifier("1.2.643.2.2.36.0");

	public static readonly ObjectIdentifier Oid1264322361 = new ObjectIdentifier("1.2.643.2.2.36.1");

	public static readonly ObjectIdentifier OidAlias1264322360 = new ObjectIdentifier("1.2.643.2.2.36.0");

	public static readonly ObjectIdentifier OidAlias1264322361 = new ObjectIdentifier("1.2.643.2.2.36.1");
}
