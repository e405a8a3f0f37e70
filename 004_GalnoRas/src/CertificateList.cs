/*
 * Holds a sequence of certificate entries and converts between it and typed CertificateEntry2
 * arrays. Entries come in as a typed array, as an untyped collection checked for type, or through
 * FromObject from an existing sequence whose elements are test-parsed first. GetCertificates
 * parses each element again on every call, and GetContent hands back the stored sequence itself.
 */
using System;
using System.Collections;

internal sealed class CertificateList : AsnEncodable
{
    #region Fields

    private readonly EncodableSequence sequence;

	#endregion

    #region Constructors

    private CertificateList(EncodableSequence certificates)
	{
		if (certificates == null)
			throw new ArgumentNullException("seq");

        // The parsed entry is not kept; the loop only makes any exception from GetInstance surface
        // at construction rather than later in GetCertificates.
        foreach (AsnEncodable c in certificates)
		{
			CertificateEntry2 x = CertificateEntry2.GetInstance(c.GetContent());
		}

		this.sequence = certificates;
	}

    public CertificateList(params CertificateEntry2[] certificates)
	{
		if (certificates == null)
			throw new ArgumentNullException("certificates");

        this.sequence = new DerSequence(certificates);
	}

    public CertificateList(IEnumerable certificates)
    {
        if (certificates == null)
			throw new ArgumentNullException("certificates");

        // Every item must be a CertificateEntry2 before the items are copied into the DER
        // sequence.
        if (!CollectionUtilities.AllAreOfType(certificates, typeof(CertificateEntry2)))
            throw new ArgumentException("Must contain only 'X509CertificateStructure' objects", "certificates");

        this.sequence = new DerSequence(ItemList.FromSequence(certificates));
    }

	#endregion
	
	#region Static Methods

    public static CertificateList FromObject(object obj)
	{
        // A null input yields null, and an existing list is returned as the same instance rather
        // than copied.
        if (obj == null || obj is CertificateList)
			return (CertificateList)obj;

		if (obj is EncodableSequence)
			return new CertificateList((EncodableSequence)obj);

		throw new ArgumentException("Unknown object in 'CertificateValues' factory: "
			+ obj.GetType().Name, "obj");
	}

	#endregion
    #region Methods

    public CertificateEntry2[] GetCertificates()
    {
        var l = new CertificateEntry2[this.sequence.GetCount()];

        for (var i = 0; i < this.sequence.GetCount(); i++)
        {
            l[i] = CertificateEntry2.GetInstance(this.sequence[i]);
        }

        return l;
    }
    public override PdfObject GetContent() => this.sequence;

	#endregion
}
