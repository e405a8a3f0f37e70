/// <summary>
/// Holds a fixed table of object identifiers built by appending arcs to a shared base. DerivedOidA
/// and ExtendedOid hang directly off BaseOid, DerivedOidB hangs off DerivedOidA, and ExtendedOid1
/// to ExtendedOid15 hang off ExtendedOid, while CommonOid stands apart. Static fields initialize in
/// textual order, top to bottom, and each derived field reads an earlier one. Moving a derived
/// field above its parent would read the parent before it is set.
/// </summary>
internal abstract class ObjectIdentifiers
{
    public static readonly ObjectIdentifier BaseOid = new ObjectIdentifier("1.3.36.8");
    public static readonly ObjectIdentifier DerivedOidA = new ObjectIdentifier(ObjectIdentifiers.BaseOid + ".1");
    public static readonly ObjectIdentifier DerivedOidB = new ObjectIdentifier(ObjectIdentifiers.DerivedOidA + ".1");
    /// <summary>
    /// Fifteen siblings below share this parent and differ only in their last arc, 1 to 15.
    /// </summary>
    public static readonly ObjectIdentifier ExtendedOid = new ObjectIdentifier(ObjectIdentifiers.BaseOid + ".3");
    public static readonly ObjectIdentifier ExtendedOid1 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".1");
    public static readonly ObjectIdentifier ExtendedOid2 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".2");
    public static readonly ObjectIdentifier ExtendedOid3 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".3");
    public static readonly ObjectIdentifier ExtendedOid4 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".4");
    public static readonly ObjectIdentifier ExtendedOid5 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".5");
    public static readonly ObjectIdentifier ExtendedOid6 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".6");
    public static readonly ObjectIdentifier ExtendedOid7 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".7");
    public static readonly ObjectIdentifier ExtendedOid8 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".8");
    public static readonly ObjectIdentifier ExtendedOid9 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".9");
    public static readonly ObjectIdentifier ExtendedOid10 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".10");
    public static readonly ObjectIdentifier ExtendedOid11 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".11");
    public static readonly ObjectIdentifier ExtendedOid12 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".12");
    public static readonly ObjectIdentifier ExtendedOid13 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".13");
    public static readonly ObjectIdentifier ExtendedOid14 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".14");
    public static readonly ObjectIdentifier ExtendedOid15 = new ObjectIdentifier(ObjectIdentifiers.ExtendedOid + ".15");
    /// <summary>
    /// Built from a literal with no parent in this table.
    /// </summary>
    public static readonly ObjectIdentifier CommonOid = new ObjectIdentifier("0.2.262.1.10.12.0");
}
