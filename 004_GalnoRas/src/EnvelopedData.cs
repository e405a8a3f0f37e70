/*
 * Holds the parts of an enveloped-data ASN.1 structure: version, optional originator info,
 * recipient infos, encrypted content info and optional unprotected attributes. It is built either
 * from those parts, with the version derived from them, or from a parsed sequence read by
 * position. GetContent writes the parts back out as a BER sequence in that same order.
 */
using System;
using System.Collections.Generic;
internal sealed class EnvelopedData : AsnEncodable {
	private OctetStringWrapper version;
	private OriginatorInfo originatorInfo;
	private Asn1Collection recipientInfos;
	private EncryptedContentInfo2 encryptedContentInfo;
	private Asn1Collection unprotectedAttributes;
	public EnvelopedData(OriginatorInfo originatorInfo, Asn1Collection recipientInfos, EncryptedContentInfo2 encryptedContentInfo, Asn1Collection unprotectedAttributes) {
		// The version is 2 when either optional part is present. Otherwise it starts at 0 and
		// becomes 2 as soon as one recipient's primitive value differs from that version.
		if (originatorInfo != null || unprotectedAttributes != null) {
			version = new OctetStringWrapper(2);
		} else {
			version = new OctetStringWrapper(0);
			foreach (object item in recipientInfos) {
				var wrapper = Asn1Wrapper.Create(item);
				if (!wrapper.ToPrimitive().Equals(version)) {
					version = new OctetStringWrapper(2);
					break;
				}
			}
		}
		this.originatorInfo = originatorInfo;
		this.recipientInfos = recipientInfos;
		this.encryptedContentInfo = encryptedContentInfo;
		this.unprotectedAttributes = unprotectedAttributes;
	}
	public EnvelopedData(EncodableSequence sequence) {
		var index = 0;
		version = (OctetStringWrapper)sequence[index++];
		// The second element is originator info only when it is tagged; otherwise it is already
		// the recipient infos, so the index advances only in the tagged case.
		object element = sequence[index++];
		if (element is Asn1TaggedObject) {
			originatorInfo = OriginatorInfo.GetInstance((Asn1TaggedObject)element, false);
			element = sequence[index++];
		}
		recipientInfos = Asn1Collection.GetInstance(element);
		encryptedContentInfo = EncryptedContentInfo2.FromObject(sequence[index++]);
		// Any element left after the encrypted content is read as the tagged unprotected
		// attributes.
		if (sequence.GetCount() > index) {
			unprotectedAttributes = Asn1Collection.GetInstance((Asn1TaggedObject)sequence[index], false);
		}
	}
	public static EnvelopedData ParseTagged(Asn1TaggedObject tagged, bool explicitly) {
		return FromObject(EncodableSequence.FromParser(tagged, explicitly));
	}
	public static EnvelopedData FromObject(object obj) {
		// Null passes through as null and an existing instance is returned as it is; only a
		// sequence is parsed, and anything else throws with its type name.
		if (obj == null || obj is EnvelopedData) {
			return (EnvelopedData)obj;
		}
		if (obj is EncodableSequence) {
			return new EnvelopedData((EncodableSequence)obj);
		}
		throw new ArgumentException("Invalid EnvelopedData: " + obj.GetType().Name);
	}
	public OctetStringWrapper GetVersion() {
		return version;
	}
	public OriginatorInfo GetOriginatorInfo() {
		return originatorInfo;
	}
	public Asn1Collection GetRecipients() {
		return recipientInfos;
	}
	public EncryptedContentInfo2 GetEncryptedContent() {
		return encryptedContentInfo;
	}
	public Asn1Collection GetUnprotectedAttributes() {
		return unprotectedAttributes;
	}
	public override PdfObject GetContent() {
		var items = new ItemList(new AsnEncodable[] { version });
		// Optional parts are written only when set, so the sequence matches what the sequence
		// constructor expects to read back.
		if (originatorInfo != null) {
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, originatorInfo) });
		}
		items.AddRange(new AsnEncodable[] { recipientInfos, encryptedContentInfo });
		if (unprotectedAttributes != null) {
			items.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, unprotectedAttributes) });
		}
		return new BerSequence(items);
	}
}
