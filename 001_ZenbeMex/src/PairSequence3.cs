/*
 * Holds an ASN.1 pair of a required algorithm identifier and optional parameters. It parses the
 * pair from a one- or two-element sequence and writes it back as a DER sequence.
 */
using System;

internal sealed class PairSequence3 : Asn1Encodable {
	private readonly AlgorithmIdentifier2 algorithm;

	private readonly Asn1Encodable parameters;

	public PairSequence3(AlgorithmIdentifier2 obj)
		: this(obj, null) { }

	public PairSequence3(AlgorithmIdentifier2 obj, Asn1Encodable parameters) {
		algorithm = obj ?? throw new ArgumentNullException(StringTable.cgza(1245986991));
		this.parameters = parameters;
	}

	[Obsolete("Use 'GetInstance' instead")]
	public PairSequence3(Asn1Sequence seq) {
		int count = seq.Count;
		// Empty sequences and sequences of three or more elements are rejected. Element 0 becomes
		// the algorithm, and element 1, if present, the parameters.
		if (count < 1 || count > 2) {
			throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(),
				StringTable.cgza(1245986980));
		}
		algorithm = AlgorithmIdentifier2.czgd(seq[0]);
		if (count > 1) {
			parameters = seq[1];
		}
	}

	public static PairSequence3 FromObject(object obj) {
		// A null input gives null, and an existing instance is returned unchanged. Anything else
		// is turned into a sequence and checked by the constructor, which can throw.
		if (obj == null) {
			return null;
		}
		PairSequence3 result = obj as PairSequence3;
		if (result != null) {
			return result;
		}
		return new PairSequence3(Asn1Sequence.brye(obj));
	}

	public static PairSequence3 Create(Source2 obj, bool isExplicit) {
		return new PairSequence3(Asn1Sequence.brye(obj, isExplicit));
	}

	public static PairSequence3 CreateOptional(Source2 taggedObj, bool isExplicit) {
		return new PairSequence3(Asn1Sequence.bryf(taggedObj, isExplicit));
	}

	public AlgorithmIdentifier2 FirstItem() {
		return algorithm;
	}

	public Asn1Encodable SecondItem() {
		return parameters;
	}

	public Asn1Object SecondEncoded() {
		// Returns null when no parameters were given.
		return parameters?.ToAsn1Object();
	}

	public override Asn1Object ToAsn1Object() {
		// Capacity 2 covers the algorithm plus the optional parameters.
		Asn1Vector vector = new Asn1Vector(2);
		vector.acer(algorithm);
		vector.acet(parameters);
		return new DerSequence(vector);
	}
}
