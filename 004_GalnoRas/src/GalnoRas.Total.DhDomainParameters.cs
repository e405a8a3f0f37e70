/*
 * Holds Diffie-Hellman domain parameters as an ASN.1 sequence and converts them in both
 * directions. Parsing accepts a sequence of three to five items: prime, generator and order in
 * that order, then an optional subgroup factor and optional validation parameters. GetContent
 * writes the same order back and leaves out whichever optional values are null, so a parsed object
 * re-encodes with the same item layout. GetInstance is the shared entry point for raw sequences,
 * and FromEncodedObject uses it for tagged objects.
 */
using System;
using System.Collections;

internal sealed class DhDomainParameters : AsnEncodable
{
	/// <summary>
	/// p, g and q are required. j and validationParms may be null, and a null one is then left out
	/// of the encoding.
	/// </summary>
	public DhDomainParameters(OctetStringWrapper p, OctetStringWrapper g, OctetStringWrapper q, OctetStringWrapper j, DhValidationParams validationParms)
	{
		if (p == null)
		{
			throw new ArgumentNullException("p");
		}
		if (g == null)
		{
			throw new ArgumentNullException("g");
		}
		if (q == null)
		{
			throw new ArgumentNullException("q");
		}
		this.prime = p;
		this.generator = g;
		this.order = q;
		this.subgroupFactor = j;
		this.validationParameters = validationParms;
	}

	private DhDomainParameters(EncodableSequence seq)
	{
		// Fewer than three items cannot hold the required values, and more than five exceed every
		// optional field.
		if (seq.GetCount() < 3 || seq.GetCount() > 5)
		{
			throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
		}
		IEnumerator enumerator = seq.GetEnumerator();
		this.prime = OctetStringWrapper.FromObject(DhDomainParameters.GetNext(enumerator));
		this.generator = OctetStringWrapper.FromObject(DhDomainParameters.GetNext(enumerator));
		this.order = OctetStringWrapper.FromObject(DhDomainParameters.GetNext(enumerator));
		// The fourth item, if there is one, is read as the subgroup factor only when it is an
		// OctetStringWrapper; otherwise it falls through to the validation-parameter check. With
		// four items whose last is not an OctetStringWrapper, subgroupFactor stays null.
		AsnEncodable next = DhDomainParameters.GetNext(enumerator);
		if (next != null && next is OctetStringWrapper)
		{
			this.subgroupFactor = OctetStringWrapper.FromObject(next);
			next = DhDomainParameters.GetNext(enumerator);
		}
		if (next != null)
		{
			this.validationParameters = DhValidationParams.FromObject(next.GetContent());
		}
	}

	public static DhDomainParameters FromEncodedObject(Asn1TaggedObject obj, bool explicitly)
	{
		return DhDomainParameters.GetInstance((object)EncodableSequence.FromParser(obj, explicitly));
	}

	public static DhDomainParameters GetInstance(object obj)
	{
		// A null argument returns null, and an existing instance is returned as the same object.
		if (obj == null || obj is DhDomainParameters)
		{
			return (DhDomainParameters)obj;
		}
		if (obj is EncodableSequence)
		{
			return new DhDomainParameters((EncodableSequence)obj);
		}
		throw new ArgumentException("Invalid DHDomainParameters: " + obj.GetType().FullName, "obj");
	}

	private static AsnEncodable GetNext(IEnumerator e)
	{
		// Returns null once the sequence is exhausted, which the constructor uses to detect absent
		// optional items.
		if (!e.MoveNext())
		{
			return null;
		}
		return (AsnEncodable)e.Current;
	}

	public OctetStringWrapper GetPrime()
	{
		return this.prime;
	}

	public OctetStringWrapper GetGenerator()
	{
		return this.generator;
	}

	public OctetStringWrapper GetOrder()
	{
		return this.order;
	}

	public OctetStringWrapper GetSubgroupFactor()
	{
		return this.subgroupFactor;
	}

	public DhValidationParams GetValidationParameters()
	{
		return this.validationParameters;
	}

	public override PdfObject GetContent()
	{
		ItemList items = new ItemList(new AsnEncodable[]
		{
			this.prime,
			this.generator,
			this.order
		});
		if (this.subgroupFactor != null)
		{
			items.AddRange(new AsnEncodable[]
			{
				this.subgroupFactor
			});
		}
		if (this.validationParameters != null)
		{
			items.AddRange(new AsnEncodable[]
			{
				this.validationParameters
			});
		}
		return new DerSequence(items);
	}

	private readonly OctetStringWrapper prime;

	private readonly OctetStringWrapper generator;

	private readonly OctetStringWrapper order;

	private readonly OctetStringWrapper subgroupFactor;

	private readonly DhValidationParams validationParameters;
}
