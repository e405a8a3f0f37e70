/*
 * Represents an ASN.1 structure with a version, an issuer algorithm, an octet-string recipient id,
 * optional attributes tagged 0 and an optional bit-string signature tagged 1. It is built either
 * from parts or by parsing an element set. The parser reads the three fixed fields in order and
 * then tagged items. GetIdentity writes the fields back as a DER sequence in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Web;
using SD = System.Drawing;

internal sealed class EncryptedDataInfo : SerializableBase
{
	private readonly Header version;

	private readonly Algorithm issuer;

	private readonly BlobValue recipientId;

	private readonly AttributeSet2 attributes;

	private readonly DerBitString signature;
	public EncryptedDataInfo(Algorithm a, SerializableBase b, AttributeSet2 e, byte[] g)
	{
		// The version is anva when signature bytes are given and anuz when they are not.
		Header v = new Header(g != null ? BigNumber2.anva : BigNumber2.anuz);

		this.version = v;
		issuer = a;

		recipientId = new AsnOctetString(b);

		attributes = e;

		if (g != null)
		{
			signature = new DerBitString(g);
		}
		else
		{
			signature = null;
		}
	}

	private EncryptedDataInfo(ElementSet a)
	{
		System.Collections.IEnumerator b = a.GetEnumerator();

		// The first three elements are read in a fixed order through agjc before any tagged items.
		this.version = Header.abwv(ReaderHelper.agjc(b));

		int contentTypeTag;
		Source nr;
		int previousTag = -1;

		int version = ReadVersion(this.version);

		issuer = Algorithm.cbac(ReaderHelper.agjc(b));
		recipientId = BlobValue.FromObject(ReaderHelper.agjc(b));

		while (b.MoveNext())
		{
			nr = (Source)b.Current;

			contentTypeTag = nr.GetCount();

			// Tags must strictly increase, so a duplicate tag or an order such as 1 followed by 0
			// is rejected.
			if (contentTypeTag <= previousTag)
			{
				throw new ArgumentException("Verify EntryOut content.", "encodedForm");
			}

			previousTag = contentTypeTag;

			switch (contentTypeTag)
			{
				case 0:
					attributes = AttributeSet2.acko(nr, false);
					break;

				case 1:

					// A signature is accepted only when the version read earlier is at least 1.
					if (version < 1)
					{
						throw new ArgumentException("0b0001 not supported", StringPool.Lookup(-188345913));
					}

					signature = DerBitString.FromEncodable(nr, false);
					break;

				default:
					throw new ArgumentException("Unknown content type tag in EntryOut property value", StringPool.Lookup(-188345925));
			}
		}
	}

	public static EncryptedDataInfo FromReader(Source a, bool b)
	{
		return FromObject(ElementSet.FromAsn1Object(a, b));
	}

	public static EncryptedDataInfo FromObject(object a)
	{
		// Null input gives null, and an existing instance is returned unchanged instead of being
		// reparsed.
		if (a == null)
		{
			return null;
		}

		if (a is EncryptedDataInfo)
		{
			return (EncryptedDataInfo)a;
		}

		return new EncryptedDataInfo(ElementSet.FromObject(a));
	}

	private static int ReadVersion(Header a)
	{
		BigNumber2 version = a.abwx();

		// Only versions between anuz and anva inclusive are accepted.
		if (version.anwc(BigNumber2.anuz) < 0 || version.anwc(BigNumber2.anva) > 0)
		{
			throw new ArgumentException("Unexpected BER-OPTIONAL InsertedContent version", "tagged");
		}

		return version.anwg();
	}

	public AttributeSet2 GetAttributes()
	{
		return attributes;
	}

	public bool HasSignature()
	{
		return signature != null;
	}

	public Algorithm GetIssuer()
	{
		return issuer;
	}

	public Asn1Object GetRecipientId()
	{
		return Asn1Object.ageq(recipientId.bjvb());
	}

	/// <summary>
	/// Returns null when no signature is present.
	/// </summary>
	public Asn1Object GetSignatureBlob()
	{ 
		if (signature != null)
			return Asn1Object.ageq(signature.GetBytesStrict());
		return null;
	}

	public DerBitString GetSignature()
	{
		return signature;
	}

	public override Asn1Object GetIdentity()
	{
		SerializableBase[] elements = new SerializableBase[3];

		elements[0] = this.version;
		elements[1] = issuer;
		elements[2] = recipientId;

		ElementCollection forms = new ElementCollection(elements);

		// The optional fields are added with tags 0 and 1 after the three fixed elements, matching
		// the order the parser expects.
		forms.xgz(false, 0, attributes);

		forms.xgz(false, 1, signature);

		DerSequence resu=new DerSequence(forms);

		return resu;
	}
}
