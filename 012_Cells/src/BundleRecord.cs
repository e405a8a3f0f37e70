/*
 * Holds a record of header, certificate, optional seal, nonce and payload, built from its parts or
 * read back in that order from an element set, and written out as a DER sequence in the same
 * order. Wrap turns a parsed object into an instance.
 */
using System;

internal sealed class BundleRecord : SerializableBase {
    private Header header;
    private CertificateInfo certificate;
    private BlobValue seal;
    private Algorithm nonce;
    private ElementSet payload;

    public BundleRecord(CertificateInfo sp, BlobValue pn, Algorithm pv, ElementSet eev) {
        // A record built from parts always carries header 3.
        this.header = new Header(3);
        this.certificate = sp;
        this.seal = pn;
        this.nonce = pv;
        this.payload = eev;
    }

    /// <summary>
    /// Reads elements by a running index, so the order header, certificate, optional seal, nonce,
    /// payload must match what GetIdentity writes.
    /// </summary>
    public BundleRecord(ElementSet sec) {
        int num = 0;
        this.header = (Header) sec[num++];
        this.certificate = CertificateInfo.FromTagged((Source) sec[num++], true);
        // The seal is read only when the next element is a Source; otherwise the index stays put
        // and that element is read as the nonce.
        if (sec[num] is Source) {
            this.seal = BlobValue.FromObject((Source) sec[num++], true);
        }

        this.nonce = Algorithm.GetInstance(sec[num++]);
        this.payload = (ElementSet) sec[num++];
    }

    public static BundleRecord FromSource(Source source, bool z) {
        return Wrap(ElementSet.FromAsn1Object(source, z));
    }

    public static BundleRecord Wrap(object obj) {
        // Null passes through as null and an existing instance comes back unchanged; only element
        // sets are parsed, and anything else throws with its type name.
        if (obj == null || obj is BundleRecord) {
            return (BundleRecord) obj;
        }

        if (obj is ElementSet) {
            return new BundleRecord((ElementSet) obj);
        }

        throw new ArgumentException(StringPool.Lookup(-188232516) + StreamUtil.GetTypeName(obj));
    }

    public Header GetHeader() {
        return this.header;
    }

    public CertificateInfo GetCertificate() {
        return this.certificate;
    }

    public BlobValue GetSeal() {
        return this.seal;
    }

    public Algorithm GetNonce() {
        return this.nonce;
    }

    public ElementSet GetPayload() {
        return this.payload;
    }

    public override Asn1Object GetIdentity() {
        // The certificate goes under context tag 0 and the seal under tag 1, between the header
        // and the nonce.
        ElementCollection consArray = new ElementCollection(new SerializableBase[2] {this.header, new AsnContextTag(true, 0, this.certificate)});
        consArray.AddTagged(true, 1, this.seal);
        consArray.Add(new SerializableBase[2] {this.nonce, this.payload});
        return new DerSequence(consArray);
    }
}
