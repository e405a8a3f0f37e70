internal abstract class SecgOids
{
	#region Static Fields
	/// <summary>
	/// Must stay first. C# runs static field initializers in textual order, so if this line moved
	/// below the others, each of them would concatenate null and build from a bare suffix such as
	/// ".1".
	/// </summary>
	public static readonly ObjectIdentifier secgEllipticCurve = new ObjectIdentifier("1.3.132.0");

	public static readonly ObjectIdentifier secgArc1 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".1");

	public static readonly ObjectIdentifier secgArc2 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".2");

	public static readonly ObjectIdentifier secgArc3 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".3");

	public static readonly ObjectIdentifier secgArc4 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".4");

	public static readonly ObjectIdentifier secgArc5 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".5");

	public static readonly ObjectIdentifier secgArc6 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".6");

	public static readonly ObjectIdentifier secgArc7 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".7");

	public static readonly ObjectIdentifier secgArc8 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".8");

	public static readonly ObjectIdentifier secgArc9 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".9");

	public static readonly ObjectIdentifier secgArc10 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".10");

	public static readonly ObjectIdentifier secgArc15 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".15");

	public static readonly ObjectIdentifier secgArc16 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".16");

	public static readonly ObjectIdentifier secgArc17 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".17");

	public static readonly ObjectIdentifier secgArc22 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".22");

	public static readonly ObjectIdentifier secgArc23 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".23");

	public static readonly ObjectIdentifier secgArc24 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".24");

	public static readonly ObjectIdentifier secgArc25 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".25");

	public static readonly ObjectIdentifier secgArc26 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".26");

	public static readonly ObjectIdentifier secgArc27 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".27");

	public static readonly ObjectIdentifier secgArc28 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".28");

	public static readonly ObjectIdentifier secgArc29 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".29");

	public static readonly ObjectIdentifier secgArc30 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".30");

	public static readonly ObjectIdentifier secgArc31 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".31");

	public static readonly ObjectIdentifier secgArc32 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".32");

	public static readonly ObjectIdentifier secgArc33 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".33");

	public static readonly ObjectIdentifier secgArc34 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".34");

	public static readonly ObjectIdentifier secgArc35 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".35");

	public static readonly ObjectIdentifier secgArc36 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".36");

	public static readonly ObjectIdentifier secgArc37 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".37");

	public static readonly ObjectIdentifier secgArc38 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".38");

	public static readonly ObjectIdentifier secgArc39 = new ObjectIdentifier(SecgOids.secgEllipticCurve + ".39");

	/// <summary>
	/// These two refer to the same objects as pxp.ceuf and pxp.ceul and are not derived from the
	/// arc above.
	/// </summary>
	public static readonly ObjectIdentifier primaryCurveOid = pxp.ceuf;

	public static readonly ObjectIdentifier secondaryCurveOid = pxp.ceul;
	#endregion
}
