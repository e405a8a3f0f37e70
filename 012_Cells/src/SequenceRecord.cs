/*
 * Holds an ASN.1 sequence with three or four elements: an identifier, an algorithm, a bit-string
 * payload and optional extensions. A record is either built from its parts or parsed from an
 * ElementSet through Parse or ParseTagged. GetIdentity encodes it again as a DerSequence, and each
 * pair of getters returns the same field.
 */
using System;

internal sealed class SequenceRecord : SerializableBase
{
	private readonly DocumentModel identifier;

	private readonly Algorithm parameters;

	private readonly DerBitString payload;

	private readonly ElementSet extensions;

	public SequenceRecord(DocumentModel identifier, Algorithm parameters, DerBitString payload, ElementSet extensions)
	{
		this.identifier = identifier;
		this.parameters = parameters;
		this.payload = payload;
		this.extensions = extensions;
	}

	private SequenceRecord(ElementSet sequence)
	{
		// Elements are read by position, so the sequence needs at least three of them. A fourth,
		// if present, is unwrapped as an explicitly tagged set; otherwise extensions stays null.
		identifier = DocumentModel.FromObject((object)sequence[0]);
		parameters = Algorithm.CreateFromObject((object)sequence[1]);
		payload = (DerBitString)(object)sequence[2];
		if (sequence.Count() > 3)
		{
			extensions = ElementSet.FromAsn1Object((Source)(object)sequence[3], true);
		}
	}

	public static SequenceRecord ParseTagged(Source source, bool explicitTagging)
	{
		return Parse(ElementSet.FromAsn1Object(source, explicitTagging));
	}

	public static SequenceRecord Parse(object obj)
	{
		// Null returns null, and an existing record is returned unchanged. Anything that is not an
		// ElementSet throws ArgumentException with its type name.
		if (obj == null || obj is SequenceRecord)
		{
			return (SequenceRecord)obj;
		}
		if (obj is ElementSet)
		{
			return new SequenceRecord((ElementSet)obj);
		}
		throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188350450));
	}

	public DocumentModel GetIdentifier()
	{
		return identifier;
	}

	public DocumentModel GetIdentifierValue()
	{
		return identifier;
	}

	public Algorithm GetParameters()
	{
		return parameters;
	}

	public Algorithm GetParametersValue()
	{
		return parameters;
	}

	public DerBitString GetPayload()
	{
		return payload;
	}

	public DerBitString GetPayloadValue()
	{
		return payload;
	}

	public byte[] GetPayloadBytes()
	{
		return payload.GetBytesStrict();
	}

	public ElementSet GetExtensions()
	{
		return extensions;
	}

	public ElementSet GetExtensionsValue()
	{
		return extensions;
	}

	public override Asn1Object GetIdentity()
	{
		// The three required elements are always written. extensions goes to xgz with true and 0
		// even when it is null.
		ElementCollection elements = new ElementCollection(new SerializableBase[3] { identifier, parameters, payload });
		elements.xgz(true, 0, extensions);
		return new DerSequence(elements);
	}
}
