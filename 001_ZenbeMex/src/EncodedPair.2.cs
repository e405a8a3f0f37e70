/*
 * Models an ASN.1 value made of exactly two parts, a PairedWrapper followed by a Blob. Instances
 * come either straight from the two parts or from parsing a sequence through FromObject, Create or
 * CreateRaw, which all end in the private sequence constructor. ToNode writes the same two parts
 * back out as a DER sequence, in the same order, so parsing and encoding mirror each other.
 */
using System;

internal sealed class EncodedPair : Asn1Encodable {
    public EncodedPair(PairedWrapper first, byte[] data) : this(first, new Blob(data)) {
    }

    public EncodedPair(PairedWrapper first, Blob second) {
        this.first = first ?? throw new ArgumentNullException(StringTable.GetString(1245997745));
        this.second = second ?? throw new ArgumentNullException(StringTable.GetString(1245997742));
    }

    private EncodedPair(Asn1Sequence sequence) {
        int num = sequence.Count;
        if (num != 2) {
            // Any element count other than two is rejected, so a three-element sequence fails here
            // instead of losing its last element.
            throw new ArgumentException(StringTable.GetString(1246002690) + num, StringTable.GetString(1245997723));
        }
        this.first = PairedWrapper.FromObject((object)sequence[0]);
        this.second = Blob.GetInstance((object)sequence[1]);
    }

    public static EncodedPair FromObject(object obj) {
        if (obj == null) {
            return null;
        }
        EncodedPair pair;
        // An existing EncodedPair is returned as the same instance, with no parsing.
        if ((pair = (obj as EncodedPair)) != null) {
            return pair;
        }
        return new EncodedPair(Asn1Sequence.GetInstance(obj));
    }

    public static EncodedPair Create(Source2 source, bool explicitly) {
        return new EncodedPair(Asn1Sequence.GetInstance(source, explicitly));
    }

    public static EncodedPair CreateRaw(Source2 source, bool explicitly) {
        return new EncodedPair(Asn1Sequence.GetRawInstance(source, explicitly));
    }

    public PairedWrapper GetFirst() {
        return this.first;
    }

    public Blob GetSecond() {
        return this.second;
    }

    public override Asn1Object ToNode() {
        return new DerSequence(this.first, this.second);
    }

    private readonly PairedWrapper first;

    private readonly Blob second;
}
