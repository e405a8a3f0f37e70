/*
 * Holds an ASN.1 pair of an algorithm identifier and a parameter value, encoded as a two-element
 * sequence in that order. Instances are built from a decoded sequence or from the two parts
 * directly, and ToAsn1Object writes them back as a DER sequence.
 */
using System;

internal sealed class KeyAgreementPair : Asn1Encodable {
    private readonly AlgorithmIdentifier2 algorithmId;
    private readonly Asn1Converter parameters;
    /// <summary>
    /// Any sequence whose length is not exactly 2 is rejected, with the actual count added to the
    /// message.
    /// </summary>
    [Obsolete("Use 'GetInstance' instead")]
    public KeyAgreementPair(Asn1Sequence sequence) {
        int count = sequence.Count;
        if (count != 2) {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246084677));
        }
        this.algorithmId = AlgorithmIdentifier2.czgd((object)sequence[0]);
        this.parameters = Asn1Converter.egcd((object)sequence[1]);
    }

    public KeyAgreementPair(AlgorithmIdentifier2 algorithmId, Asn1Converter parameters) {
        // Neither part may be null.
        this.algorithmId = algorithmId ?? throw new ArgumentNullException(StringTable.cgza(1246084658));
        this.parameters = parameters ?? throw new ArgumentNullException(StringTable.cgza(1246084655));
    }

    public static KeyAgreementPair GetInstanceFromObject(object obj) {
        // A null input gives null, and an existing instance is returned as is instead of being
        // re-parsed.
        if (obj == null) {
            return null;
        }
        return obj is KeyAgreementPair ? (KeyAgreementPair)obj : new KeyAgreementPair(Asn1Sequence.brye(obj));
    }

    public static KeyAgreementPair GetInstance(Source2 source, bool explicitly) {
        return new KeyAgreementPair(Asn1Sequence.brye(source, explicitly));
    }

    /// <summary>
    /// Differs from GetInstance only in using bryf to read the sequence from the source.
    /// </summary>
    public static KeyAgreementPair GetOptional(Source2 source, bool explicitly) {
        return new KeyAgreementPair(Asn1Sequence.bryf(source, explicitly));
    }

    public AlgorithmIdentifier2 GetAlgorithmId() {
        return this.algorithmId;
    }

    public Asn1Converter GetParameters() {
        return this.parameters;
    }

    public override Asn1Object ToAsn1Object() {
        return new DerSequence((Asn1Encodable)this.algorithmId, (Asn1Encodable)this.parameters);
    }
}
