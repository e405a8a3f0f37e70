/*
 * Represents a time-stamp request that is either built from its fields or parsed from a sequence,
 * and is encoded back by GetContent. When parsing, the first two entries are read as version and
 * message imprint, and the rest are sorted by runtime type into policy, nonce, certificate request
 * flag and extensions. Encoding writes version and imprint first, then each optional field that is
 * present, in a fixed order. Accuracy returns the policy field.
 */
using System;

internal sealed class TimeStampRequest : AsnEncodable
{
	private readonly OctetStringWrapper version;

	private readonly MessageImprint messageImprint;

	private readonly ObjectIdentifier policy;

	private readonly OctetStringWrapper nonce;

	private readonly DerBoolean certReq;

	private readonly Asn1Extension extensions;

	private TimeStampRequest(EncodableSequence sequence)
	{
		int count = sequence.GetCount();
		int index = 0;
		version = OctetStringWrapper.FromObject(sequence[index++]);
		messageImprint = global::MessageImprint.FromObject(sequence[index++]);
		// Optional entries may come in any order. An entry of an unmatched type is ignored, and a
		// repeated type overwrites the earlier value.
		for (int i = index; i < count; i++)
		{
			if (sequence[i] is ObjectIdentifier)
			{
				policy = ObjectIdentifier.GetInstance(sequence[i]);
			}
			else if (sequence[i] is OctetStringWrapper)
			{
				nonce = OctetStringWrapper.FromObject(sequence[i]);
			}
			else if (sequence[i] is DerBoolean)
			{
				certReq = DerBoolean.GetInstance((object)sequence[i]);
			}
			else if (sequence[i] is Asn1TaggedObject)
			{
				Asn1TaggedObject tagged = (Asn1TaggedObject)(object)sequence[i];
				// Tagged objects whose Size is not 0 are skipped.
				if (tagged.Size() == 0)
				{
					extensions = Asn1Extension.GetInstance(tagged, false);
				}
			}
		}
	}

	public TimeStampRequest(MessageImprint messageImprint, ObjectIdentifier policy, OctetStringWrapper nonce, DerBoolean certReq, Asn1Extension extensions)
	{
		// Requests built from fields always carry version 1.
		version = new OctetStringWrapper(1);
		this.messageImprint = messageImprint;
		this.policy = policy;
		this.nonce = nonce;
		this.certReq = certReq;
		this.extensions = extensions;
	}

	public static TimeStampRequest Parse(object obj)
	{
		// Null returns null, and an existing request is returned unchanged; any other type throws
		// with the type's full name.
		if (obj == null || obj is TimeStampRequest)
		{
			return (TimeStampRequest)obj;
		}
		if (obj is EncodableSequence)
		{
			return new TimeStampRequest((EncodableSequence)obj);
		}
		throw new ArgumentException("Unknown object in 'TimeStampReq' factory: " + obj.GetType().FullName);
	}

	public OctetStringWrapper Version()
	{
		return version;
	}

	public MessageImprint MessageImprint()
	{
		return messageImprint;
	}

	public ObjectIdentifier Accuracy()
	{
		return policy;
	}

	public OctetStringWrapper Nonce()
	{
		return nonce;
	}

	public DerBoolean CertReq()
	{
		return certReq;
	}

	public Asn1Extension Extensions()
	{
		return extensions;
	}

	public override PdfObject GetContent()
	{
		ItemList vector = new ItemList(new AsnEncodable[] { version, messageImprint });
		if (policy != null)
		{
			vector.AddRange(new AsnEncodable[] { policy });
		}
		if (nonce != null)
		{
			vector.AddRange(new AsnEncodable[] { nonce });
		}
		// A false flag is left out exactly as if it were absent.
		if (certReq != null && certReq.IsTrue())
		{
			vector.AddRange(new AsnEncodable[] { certReq });
		}
		if (extensions != null)
		{
			// Extensions are wrapped with false and 0, matching the zero check used when parsing.
			vector.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, (AsnEncodable)extensions) });
		}
		return new DerSequence(vector);
	}
}
