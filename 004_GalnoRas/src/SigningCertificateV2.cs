/// <summary>
/// Holds a signing-certificate structure as an ASN.1 sequence of certificate identifiers plus an
/// optional sequence of policy entries. It is built either from its parts or from a parsed sequence
/// through GetInstance. The getters convert sequence elements into typed objects on each call, and
/// GetContent re-encodes both parts as a DER sequence.
/// </summary>
internal sealed class SigningCertificateV2 : AsnEncodable {
    private readonly EncodableSequence certs;
    private readonly EncodableSequence policies;
    private SigningCertificateV2(EncodableSequence seq) {
        // Accepts one or two elements: the first holds the certificates and an optional second
        // holds the policies. Zero elements, or three or more, throw.
        if (seq.GetCount() < 1 || seq.GetCount() > 2) {
            throw new System.ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }
        certs = EncodableSequence.FromObject(seq[0].GetContent());
        if (seq.GetCount() > 1) {
            policies = EncodableSequence.FromObject(seq[1].GetContent());
        }
    }
    public SigningCertificateV2(EssCertificateIdentifierV2[] certificates) {
        certs = new DerSequence(certificates);
    }
    public SigningCertificateV2(EssCertificateIdentifierV2[] certificates, PairNode[] policyInformation) {
        certs = new DerSequence(certificates);
        if (policyInformation != null) {
            policies = new DerSequence(policyInformation);
        }
    }
    /// <summary>
    /// Null and existing instances pass through unchanged, sequences are parsed, and any other type
    /// throws.
    /// </summary>
    public static SigningCertificateV2 GetInstance(object obj) {
        if (obj == null || obj is SigningCertificateV2) {
            return (SigningCertificateV2)obj;
        }
        if (obj is EncodableSequence) {
            return new SigningCertificateV2((EncodableSequence)obj);
        }
        throw new System.ArgumentException("unknown object in 'SigningCertificateV2' factory : " + obj.GetType().Name + ".");
    }
    public EssCertificateIdentifierV2[] GetCerts() {
        EssCertificateIdentifierV2[] obj = new EssCertificateIdentifierV2[certs.GetCount()];
        for (int num = 0; num != certs.GetCount(); num++) {
            obj[num] = EssCertificateIdentifierV2.FromObject(certs[num]);
        }
        return obj;
    }
    public PairNode[] GetPolicies() {
        // Absent policies yield null rather than an empty array.
        if (policies == null) {
            return null;
        }
        PairNode[] obj = new PairNode[policies.GetCount()];
        for (int num = 0; num != policies.GetCount(); num++) {
            obj[num] = PairNode.FromObject(policies[num]);
        }
        return obj;
    }
    public override PdfObject GetContent() {
        // Certificates always come first, and policies are appended only when present, which
        // matches the one-or-two element shape the parsing constructor accepts.
        ItemList vector = new ItemList(new AsnEncodable[] { certs });
        if (policies != null) {
            vector.AddRange(new AsnEncodable[] { policies });
        }
        return new DerSequence(vector);
    }
}
