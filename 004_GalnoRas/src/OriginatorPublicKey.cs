/*
 * Holds an ASN.1 structure pairing an algorithm with a public key bit string. It is built from
 * values, from a sequence whose elements 0 and 1 hold the algorithm and key, or from a tagged
 * object via FromCertificate. GetContent writes a DER sequence in the same algorithm-then-key
 * order.
 */
using System;
internal sealed class OriginatorPublicKey : AsnEncodable {
	private readonly CssValueTerm algorithm;
	private readonly DerBitString publicKey;
	public OriginatorPublicKey(CssValueTerm algorithm, byte[] publicKey) {
		this.algorithm = algorithm;
		this.publicKey = new DerBitString(publicKey);
	}
	public OriginatorPublicKey(EncodableSequence sequence) {
		this.algorithm = CssValueTerm.CreateFromObject(sequence[0]);
		// If element 1 is not a DerBitString, this cast throws InvalidCastException.
		this.publicKey = (DerBitString)sequence[1];
	}
	public static OriginatorPublicKey FromCertificate(Asn1TaggedObject taggedObject, bool explicitly) {
		return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
	}
	public static OriginatorPublicKey FromObject(object obj) {
		// Null comes back as null, and an existing instance is returned as it is.
		if(obj==null || obj is OriginatorPublicKey)
			return (OriginatorPublicKey)obj;
		if(obj is EncodableSequence)
			return new OriginatorPublicKey((EncodableSequence)obj);
		// Any other type throws ArgumentException that names the type.
		throw new ArgumentException("Invalid OriginatorPublicKey: "+obj.GetType().Name);
	}
	public CssValueTerm GetAlgorithm() {
		return this.algorithm;
	}
	public DerBitString GetPublicKey() {
		return this.publicKey;
	}
	public override PdfObject GetContent() {
		return new DerSequence(new AsnEncodable[] { this.algorithm, this.publicKey });
	}
}
