/*
 * Holds the seven parts of an ASN.1 structure and converts between them and a DER sequence.
 * Constructors build it from parts, with a version of 3 or 1 chosen from issuer.aovx(), or parse
 * the parts back from a sequence, which GetInstance uses. Two parts are optional tagged sets, and
 * GetIdentity writes all parts in the same order the parser reads them.
 */
using System;
using System.Collections;

internal sealed class ItemInspector : SerializableBase
{
	private Header version;

	private ImageSource issuer;

	private Algorithm validity;

	private AttributeSet2 optionalLead;

	private Algorithm extensions;

	private BlobValue subject;

	private AttributeSet2 optionalTail;

	public ItemInspector(ImageSource issuer, Algorithm validity, AttributeSet2 optionalLead, Algorithm extensions, BlobValue subject, AttributeSet2 optionalTail)
	{
		version = new Header(issuer.aovx() ? 3 : 1);
		this.issuer = issuer;
		this.validity = validity;
		this.optionalLead = optionalLead;
		this.extensions = extensions;
		this.subject = subject;
		this.optionalTail = optionalTail;
	}

	/// <summary>
	/// Same as the first constructor, with both optional parts converted by
	/// AttributeSet2.FromObject.
	/// </summary>
	public ItemInspector(ImageSource issuer, Algorithm validity, TaggedObjectSource optionalLead, Algorithm extensions, BlobValue subject, TaggedObjectSource optionalTail)
	{
		version = new Header(issuer.aovx() ? 3 : 1);
		this.issuer = issuer;
		this.validity = validity;
		this.optionalLead = AttributeSet2.FromObject(optionalLead);
		this.extensions = extensions;
		this.subject = subject;
		this.optionalTail = AttributeSet2.FromObject(optionalTail);
	}

	[Obsolete("Use 'GetInstance' instead")]
	public ItemInspector(ElementSet seq)
	{
		// Parts are read in fixed order, and only the final MoveNext result is tested, because the
		// trailing set may be absent.
		IEnumerator enumerator = seq.GetEnumerator();
		enumerator.MoveNext();
		version = (Header)enumerator.Current;
		enumerator.MoveNext();
		issuer = ImageSource.aovx(enumerator.Current);
		enumerator.MoveNext();
		validity = Algorithm.CreateFromObject(enumerator.Current);
		enumerator.MoveNext();
		object current = enumerator.Current;
		// The element after validity is the optional lead set only when it is a Source; otherwise
		// it is already the extensions.
		if (current is Source)
		{
			optionalLead = AttributeSet2.FromAsn1((Source)current, false);
			enumerator.MoveNext();
			extensions = Algorithm.CreateFromObject(enumerator.Current);
		}
		else
		{
			optionalLead = null;
			extensions = Algorithm.CreateFromObject(current);
		}
		enumerator.MoveNext();
		subject = BlobValue.FromObject(enumerator.Current);
		if (enumerator.MoveNext())
		{
			optionalTail = AttributeSet2.FromAsn1((Source)enumerator.Current, false);
		}
		else
		{
			optionalTail = null;
		}
	}

	/// <summary>
	/// Returns null for null and the same object for an existing instance, parses an ElementSet,
	/// and throws ArgumentException naming the type of anything else.
	/// </summary>
	public static ItemInspector GetInstance(object obj)
	{
		if (obj == null || obj is ItemInspector)
		{
			return (ItemInspector)obj;
		}
		if (obj is ElementSet)
		{
			return new ItemInspector((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188235351));
	}

	public Header GetVersion()
	{
		return version;
	}

	public ImageSource GetIssuer()
	{
		return issuer;
	}

	public AttributeSet2 GetOptionalLead()
	{
		return optionalLead;
	}

	public Algorithm GetValidity()
	{
		return validity;
	}

	public BlobValue GetSubject()
	{
		return subject;
	}

	public Algorithm GetExtensions()
	{
		return extensions;
	}

	public AttributeSet2 GetOptionalTail()
	{
		return optionalTail;
	}

	/// <summary>
	/// Version, issuer and validity come first, then the optional lead with tag 0, extensions and
	/// subject, and the optional tail with tag 1.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection elements = new ElementCollection(new SerializableBase[] { version, issuer, validity });
		elements.xgz(false, 0, optionalLead);
		elements.xgz(new SerializableBase[] { extensions, subject });
		elements.xgz(false, 1, optionalTail);
		return new DerSequence(elements);
	}
}
