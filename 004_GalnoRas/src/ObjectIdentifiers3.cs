/// <summary>
/// Holds 26 object identifiers as static fields, created once when the type is first used. The
/// class is abstract and has no instance members, so it acts only as a namespace for these
/// constants.
/// </summary>
internal abstract class ObjectIdentifiers3
{
    #region Fields

    /// <summary>
    /// Two identifiers under the 1.2.840.113533.7.66 arc.
    /// </summary>
    public static readonly ObjectIdentifier Oid01 = new ObjectIdentifier("1.2.840.113533.7.66.13");
    public static readonly ObjectIdentifier Oid02 = new ObjectIdentifier("1.2.840.113533.7.66.30");
    /// <summary>
    /// Fourteen identifiers under the PKIX id-it arc 1.3.6.1.5.5.7.4. Arcs 4.8 and 4.9 are absent,
    /// so the field numbers do not follow the last component.
    /// </summary>
    public static readonly ObjectIdentifier Oid03 = new ObjectIdentifier("1.3.6.1.5.5.7.4.1");
    public static readonly ObjectIdentifier Oid04 = new ObjectIdentifier("1.3.6.1.5.5.7.4.2");
    public static readonly ObjectIdentifier Oid05 = new ObjectIdentifier("1.3.6.1.5.5.7.4.3");
    public static readonly ObjectIdentifier Oid06 = new ObjectIdentifier("1.3.6.1.5.5.7.4.4");
    public static readonly ObjectIdentifier Oid07 = new ObjectIdentifier("1.3.6.1.5.5.7.4.5");
    public static readonly ObjectIdentifier Oid08 = new ObjectIdentifier("1.3.6.1.5.5.7.4.6");
    public static readonly ObjectIdentifier Oid09 = new ObjectIdentifier("1.3.6.1.5.5.7.4.7");
    public static readonly ObjectIdentifier Oid10 = new ObjectIdentifier("1.3.6.1.5.5.7.4.10");
    public static readonly ObjectIdentifier Oid11 = new ObjectIdentifier("1.3.6.1.5.5.7.4.11");
    public static readonly ObjectIdentifier Oid12 = new ObjectIdentifier("1.3.6.1.5.5.7.4.12");
    public static readonly ObjectIdentifier Oid13 = new ObjectIdentifier("1.3.6.1.5.5.7.4.13");
    public static readonly ObjectIdentifier Oid14 = new ObjectIdentifier("1.3.6.1.5.5.7.4.14");
    public static readonly ObjectIdentifier Oid15 = new ObjectIdentifier("1.3.6.1.5.5.7.4.15");
    public static readonly ObjectIdentifier Oid16 = new ObjectIdentifier("1.3.6.1.5.5.7.4.16");
    /// <summary>
    /// Seven identifiers under the PKIX registration-control arc 1.3.6.1.5.5.7.5.1.
    /// </summary>
    public static readonly ObjectIdentifier Oid17 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.1");
    public static readonly ObjectIdentifier Oid18 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.2");
    public static readonly ObjectIdentifier Oid19 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.3");
    public static readonly ObjectIdentifier Oid20 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.4");
    public static readonly ObjectIdentifier Oid21 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.5");
    public static readonly ObjectIdentifier Oid22 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.6");
    public static readonly ObjectIdentifier Oid23 = new ObjectIdentifier("1.3.6.1.5.5.7.5.1.7");
    /// <summary>
    /// Two identifiers under the registration-info arc 1.3.6.1.5.5.7.5.2.
    /// </summary>
    public static readonly ObjectIdentifier Oid24 = new ObjectIdentifier("1.3.6.1.5.5.7.5.2.1");
    public static readonly ObjectIdentifier Oid25 = new ObjectIdentifier("1.3.6.1.5.5.7.5.2.2");
    /// <summary>
    /// One content type under the PKCS #9 S/MIME arc.
    /// </summary>
    public static readonly ObjectIdentifier Oid26 = new ObjectIdentifier("1.2.840.113549.1.9.16.1.21");

    #endregion
}
