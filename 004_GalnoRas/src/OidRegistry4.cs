/// <summary>
/// Provides a set of 1.3.6.1.4.1.22554 Object Identifiers.
/// </summary>
internal abstract class OidRegistry4
{
    /// <summary>
    /// 1.3.6.1.4.1.22554
    /// </summary>
    public static readonly ObjectIdentifier BaseOid = new ObjectIdentifier("1.3.6.1.4.1.22554");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1
    /// </summary>
    public static readonly ObjectIdentifier ProductOid = new ObjectIdentifier(BaseOid + ".1");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1
    /// </summary>
    public static readonly ObjectIdentifier ProductNodeOid = new ObjectIdentifier(ProductOid + ".1");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.1
    /// </summary>
    public static readonly ObjectIdentifier ConfigOid = new ObjectIdentifier(ProductOid + ".2.1");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.2
    /// </summary>
    public static readonly ObjectIdentifier StatusOid = new ObjectIdentifier(ProductOid + ".2.2");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.3
    /// </summary>
    public static readonly ObjectIdentifier ControlOid = new ObjectIdentifier(ProductOid + ".2.3");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.4
    /// </summary>
    public static readonly ObjectIdentifier EventOid = new ObjectIdentifier(ProductOid + ".2.4");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1.1
    /// </summary>
    public static readonly ObjectIdentifier ProductNameOid = new ObjectIdentifier(ProductNodeOid + ".1");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1.2
    /// </summary>
    public static readonly ObjectIdentifier ProductInfoOid = new ObjectIdentifier(ProductNodeOid + ".2");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.1.1
    /// </summary>
    public static readonly ObjectIdentifier ConfigNameOid = new ObjectIdentifier(ConfigOid + ".1");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.2.1.2
    /// </summary>
    public static readonly ObjectIdentifier ConfigInfoOid = new ObjectIdentifier(ConfigOid + ".2");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1.2.1.2
    /// </summary>
    public static readonly ObjectIdentifier InfoVersionOid = new ObjectIdentifier(ProductInfoOid + ".1.2");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1.2.1.22
    /// </summary>
    public static readonly ObjectIdentifier InfoSizeOid = new ObjectIdentifier(ProductInfoOid + ".1.22");

    /// <summary>
    /// 1.3.6.1.4.1.22554.1.1.2.1.42
    /// </summary>
    public static readonly ObjectIdentifier InfoTypeOid = new ObjectIdentifier(ProductInfoOid + ".1.42");

    /// <summary>
    /// Static initializers run in textual order, so ConfigInfoOid must stay declared above this
    /// line. If it were null here, string concatenation would treat it as empty and the result
    /// would be just ".1.2". Following the pattern of the documented siblings, this gives
    /// 1.3.6.1.4.1.22554.1.2.1.2.1.2.
    /// </summary>
    public static readonly ObjectIdentifier ConfigVersionOid = new ObjectIdentifier(ConfigInfoOid + ".1.2");

    /// <summary>
    /// Uses the same ".1.22" suffix that InfoSizeOid puts under ProductInfoOid, here appended to
    /// ConfigInfoOid, giving 1.3.6.1.4.1.22554.1.2.1.2.1.22.
    /// </summary>
    public static readonly ObjectIdentifier ConfigSizeOid = new ObjectIdentifier(ConfigInfoOid + ".1.22");

    /// <summary>
    /// Uses the same ".1.42" suffix as InfoTypeOid, appended to ConfigInfoOid, giving
    /// 1.3.6.1.4.1.22554.1.2.1.2.1.42.
    /// </summary>
    public static readonly ObjectIdentifier ConfigTypeOid = new ObjectIdentifier(ConfigInfoOid + ".1.42");
}
