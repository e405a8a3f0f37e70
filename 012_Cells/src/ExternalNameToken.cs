/*
 * Holds a name, a WorkbookReference and either an AreaReference or a CellReference2, and converts
 * them to and from a DER sequence of context-tagged elements. FromObject parses an ElementSet
 * through the private constructor. There, tags 1, 2 and 3 select the name, the workbook reference
 * and the area-or-cell reference. GetIdentity rebuilds the sequence, writing tag 1 only when a
 * name is set and tag 3 from whichever reference is present. Both public constructors set exactly
 * one of the two references and leave the other null.
 */
using System;

internal sealed class ExternalNameToken
    : SerializableBase
{
    private readonly string											name;
    private readonly WorkbookReference								workbookRef;
    private readonly AreaReference									areaRef;
    private readonly CellReference2									cellRef;

    private ExternalNameToken(
        ElementSet seq)
    {
		int num = default;
        // One to three elements are accepted; a count of 0 or 4 throws before any element is read.
        if (seq.Count() < 1 || seq.Count() > 3)
        {
            throw new System.ArgumentException("Bad sequence size: " + seq.Count());
        }
        var enumerator = seq.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var instance = Source.Cast(enumerator.Current);
            // The value from GetCount is used as the element's tag number; a repeated tag
            // overwrites the value read earlier.
            num = instance.GetCount();
            switch (num)
            {
            case 1:
                name = PointerTypeRef.oxp(instance, true).oxq();
                break;

            case 2:
                workbookRef = WorkbookReference.bvao(instance, true);
                break;

            case 3:
                var consume = instance.GetInner();
                // Under tag 3, an inner element that is itself a Source is read as an area
                // reference; anything else is read as a single cell reference.
                if (consume is Source)
                {
                    areaRef = AreaReference.aajr(consume);
                }
                else
                {
                    cellRef = CellReference2.afhk(consume);
                }
                break;

            default:
                throw new System.ArgumentException("Bad tag number: " + instance.GetCount());
            }
        }
    }

    /// <summary>Constructor from a given details.</summary>
    /// <param name="issuerName">The issuer name.</param>
    /// <param name="serialNumber">The serial number.</param>
    public ExternalNameToken(
        string		issuerName,
        WorkbookReference		serialNumber,
        CellReference2			issuerU)
    {
        this.name = issuerName;
        this.workbookRef = serialNumber;
        this.areaRef = null;
        this.cellRef = issuerU;
    }

    /// <summary>Constructor from a given details.</summary>
    /// <param name="issuerName">The issuer name.</param>
    /// <param name="serialNumber">The serial number.</param>
    public ExternalNameToken(
        string		issuerName,
        WorkbookReference		serialNumber,
        AreaReference		issuerUID)
    {
        this.name = issuerName;
        this.workbookRef = serialNumber;
        this.areaRef = issuerUID;
        this.cellRef = null;
    }

    public static ExternalNameToken FromObject(
        object obj)
    {
		// Null yields null, and an existing token is returned unchanged.
		if (obj == null || obj is ExternalNameToken)
		{
			return obj as ExternalNameToken;
		}
        if (obj is ElementSet)
        {
            return new ExternalNameToken((ElementSet) obj);
        }

        throw new System.ArgumentException("Invalid IssuerSerial: " + StreamUtil.GetTypeName(obj), "obj");
    }

    public string GetName()
    {
        return name;
    }

    public WorkbookReference GetWorkbookRef()
    {
        return workbookRef;
    }

    public AreaReference GetAreaRef()
    {
        return areaRef;
    }

    public CellReference2 GetCellRef()
    {
        return cellRef;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection asn1EncodableVector = new ElementCollection();
        if (name != null)
        {
            asn1EncodableVector.xgz(new AsnContextTag(true, 1, new PointerTypeRef(name, true)));
        }
        // Tag 2 is added through the xgz overload taking a flag and tag number, while tags 1 and 3
        // are wrapped in AsnContextTag explicitly.
        asn1EncodableVector.xgz(true, 2,workbookRef);
        if (areaRef != null)
        {
            asn1EncodableVector.xgz(new AsnContextTag(true, 3, areaRef));
        }
        else
        {
            // When areaRef is null, cellRef is written under tag 3 even if it is null as well.
            asn1EncodableVector.xgz(new AsnContextTag(true, 3, cellRef));
        }
        return new DerSequence(asn1EncodableVector);
    }
}
