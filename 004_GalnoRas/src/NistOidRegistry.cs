/// <summary>
/// Builds a fixed set of 32 object identifiers once, in the static constructor, and exposes them as
/// read-only static fields. Every identifier grows from one base arc by appending dotted suffixes
/// to the string form of an identifier that is already built. The result has a base, two
/// intermediate arcs, and leaf identifiers under the base or under those arcs. The assignments are
/// ordered so that each prefix is assigned before anything built from it.
/// </summary>
internal sealed class NistOidRegistry
{
    static NistOidRegistry()
    {
        // Every other identifier is derived from this one. Moving this line down would make the
        // following concatenations read a field that is still null.
        NistAlgorithmArcOid = new ObjectIdentifier("2.16.840.1.101.3.4");
        // Skips any stored intermediate arc and appends two components at once, giving the base
        // followed by .2.1. The four lines differ only in their last component.
        NistAlgorithmArc21Oid = new ObjectIdentifier(NistAlgorithmArcOid + ".2.1");
        NistAlgorithmArc22Oid = new ObjectIdentifier(NistAlgorithmArcOid + ".2.2");
        NistAlgorithmArc23Oid = new ObjectIdentifier(NistAlgorithmArcOid + ".2.3");
        NistAlgorithmArc24Oid = new ObjectIdentifier(NistAlgorithmArcOid + ".2.4");
        // First intermediate arc under the base. It is assigned before the twenty-one identifiers
        // built from it on the following lines.
        NistSignatureArcOid = new ObjectIdentifier(NistAlgorithmArcOid + ".1");
        // Built by string concatenation, so the result depends on ObjectIdentifier's string form
        // being its dotted value. In that case this becomes 2.16.840.1.101.3.4.1.1.
        NistSignatureArc1Oid = new ObjectIdentifier(NistSignatureArcOid + ".1");
        NistSignatureArc2Oid = new ObjectIdentifier(NistSignatureArcOid + ".2");
        NistSignatureArc3Oid = new ObjectIdentifier(NistSignatureArcOid + ".3");
        NistSignatureArc4Oid = new ObjectIdentifier(NistSignatureArcOid + ".4");
        NistSignatureArc5Oid = new ObjectIdentifier(NistSignatureArcOid + ".5");
        NistSignatureArc6Oid = new ObjectIdentifier(NistSignatureArcOid + ".6");
        NistSignatureArc7Oid = new ObjectIdentifier(NistSignatureArcOid + ".7");
        // Numbering continues in separate runs of seven: 21 to 27 here and 41 to 47 below. The
        // numbers in the gaps are not assigned.
        NistSignatureArc21Oid = new ObjectIdentifier(NistSignatureArcOid + ".21");
        NistSignatureArc22Oid = new ObjectIdentifier(NistSignatureArcOid + ".22");
        NistSignatureArc23Oid = new ObjectIdentifier(NistSignatureArcOid + ".23");
        NistSignatureArc24Oid = new ObjectIdentifier(NistSignatureArcOid + ".24");
        NistSignatureArc25Oid = new ObjectIdentifier(NistSignatureArcOid + ".25");
        NistSignatureArc26Oid = new ObjectIdentifier(NistSignatureArcOid + ".26");
        NistSignatureArc27Oid = new ObjectIdentifier(NistSignatureArcOid + ".27");
        NistSignatureArc41Oid = new ObjectIdentifier(NistSignatureArcOid + ".41");
        NistSignatureArc42Oid = new ObjectIdentifier(NistSignatureArcOid + ".42");
        NistSignatureArc43Oid = new ObjectIdentifier(NistSignatureArcOid + ".43");
        NistSignatureArc44Oid = new ObjectIdentifier(NistSignatureArcOid + ".44");
        NistSignatureArc45Oid = new ObjectIdentifier(NistSignatureArcOid + ".45");
        NistSignatureArc46Oid = new ObjectIdentifier(NistSignatureArcOid + ".46");
        NistSignatureArc47Oid = new ObjectIdentifier(NistSignatureArcOid + ".47");
        // Second intermediate arc, the third component under the base. Four identifiers, .1
        // through .4, are appended to it on the next lines.
        NistKemArcOid = new ObjectIdentifier(NistAlgorithmArcOid + ".3");
        NistKemArc1Oid = new ObjectIdentifier(NistKemArcOid + ".1");
        NistKemArc2Oid = new ObjectIdentifier(NistKemArcOid + ".2");
        NistKemArc3Oid = new ObjectIdentifier(NistKemArcOid + ".3");
        NistKemArc4Oid = new ObjectIdentifier(NistKemArcOid + ".4");
    }
    /// <summary>
    /// These static readonly fields are assigned only in the static constructor, which the runtime
    /// runs before the type is first used. Their values do not change afterwards.
    /// </summary>
    public static readonly ObjectIdentifier NistAlgorithmArcOid;
    public static readonly ObjectIdentifier NistAlgorithmArc21Oid;
    public static readonly ObjectIdentifier NistAlgorithmArc22Oid;
    public static readonly ObjectIdentifier NistAlgorithmArc23Oid;
    public static readonly ObjectIdentifier NistAlgorithmArc24Oid;
    public static readonly ObjectIdentifier NistSignatureArcOid;
    public static readonly ObjectIdentifier NistSignatureArc1Oid;
    public static readonly ObjectIdentifier NistSignatureArc2Oid;
    public static readonly ObjectIdentifier NistSignatureArc3Oid;
    public static readonly ObjectIdentifier NistSignatureArc4Oid;
    public static readonly ObjectIdentifier NistSignatureArc5Oid;
    public static readonly ObjectIdentifier NistSignatureArc6Oid;
    public static readonly ObjectIdentifier NistSignatureArc7Oid;
    public static readonly ObjectIdentifier NistSignatureArc21Oid;
    public static readonly ObjectIdentifier NistSignatureArc22Oid;
    public static readonly ObjectIdentifier NistSignatureArc23Oid;
    public static readonly ObjectIdentifier NistSignatureArc24Oid;
    public static readonly ObjectIdentifier NistSignatureArc25Oid;
    public static readonly ObjectIdentifier NistSignatureArc26Oid;
    public static readonly ObjectIdentifier NistSignatureArc27Oid;
    public static readonly ObjectIdentifier NistSignatureArc41Oid;
    public static readonly ObjectIdentifier NistSignatureArc42Oid;
    public static readonly ObjectIdentifier NistSignatureArc43Oid;
    public static readonly ObjectIdentifier NistSignatureArc44Oid;
    public static readonly ObjectIdentifier NistSignatureArc45Oid;
    public static readonly ObjectIdentifier NistSignatureArc46Oid;
    public static readonly ObjectIdentifier NistSignatureArc47Oid;
    public static readonly ObjectIdentifier NistKemArcOid;
    public static readonly ObjectIdentifier NistKemArc1Oid;
    public static readonly ObjectIdentifier NistKemArc2Oid;
    public static readonly ObjectIdentifier NistKemArc3Oid;
    public static readonly ObjectIdentifier NistKemArc4Oid;
}
