/*
 * Holds an ASN.1 pair of an object identifier and an optional value, encoded as a DER sequence of
 * the identifier followed by the value only when it is non-null. FromObject returns an existing
 * instance unchanged and builds one from a sequence, reading the value only when there are at
 * least two elements. It throws for any other type.
 */
using System;

internal sealed class PairedValue : AsnEncodable
{
	public ObjectIdentifier GetIdentifier()
	{
		return this.identifier;
	}

	public AsnEncodable GetValue()
	{
		return this.value;
	}
	private PairedValue(EncodableSequence seq) {
		this.identifier = ObjectIdentifier.afqf(seq[0]);
		if (seq.GetCount() > 1) {
			this.value = seq[1];
		}
	}
	public PairedValue(ObjectIdentifier rdn) {
		this.identifier = rdn;
		this.value = null;
	}
	public PairedValue(ObjectIdentifier rdn, AsnEncodable otherDN) {
		this.identifier = rdn;
		this.value = otherDN;
	}
	public static PairedValue FromObject(object obj) {
		if (obj is PairedValue) {
			return (PairedValue)obj;
		}
		if (obj is EncodableSequence) {
			return new PairedValue((EncodableSequence)obj);
		}
		throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
	}
	public override PdfObject GetContent() {
		ItemList list = new ItemList(new AsnEncodable[] { this.identifier });
		if (this.value != null) {
			list.AddRange(new AsnEncodable[] { this.value });
		}
		return new DerSequence(list);
	}
	private readonly ObjectIdentifier identifier;
	private readonly AsnEncodable value;
}
