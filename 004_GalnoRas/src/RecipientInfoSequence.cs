/*
 * Wraps an ASN.1 pair of a version and a collection of recipient entries. It is parsed from a
 * sequence that must have exactly two elements, or built from an array with version 0. Arrays are
 * cloned on the way in and out, and GetContent re-encodes the version followed by the entries as a
 * DER sequence.
 */
using System;

internal sealed class RecipientInfoSequence : AsnEncodable {
    private CertificateEntry2[] recipients;
    private OctetStringWrapper version = new OctetStringWrapper(0);
    private RecipientInfoSequence(EncodableSequence sequence) {
        // A null or empty sequence is rejected before the size check; any count other than 2 is
        // then rejected.
        if (sequence == null || sequence.GetCount() == 0)
            throw new ArgumentException("null or empty sequence passed.");
        if (sequence.GetCount() != 2)
            throw new ArgumentException("Incorrect sequence size: " + sequence.GetCount());
        version = OctetStringWrapper.FromObject(sequence[0]);
        Asn1Collection entries = Asn1Collection.GetInstance((object)sequence[1]);
        recipients = new CertificateEntry2[entries.GetCount()];
        for (int i = 0; i < recipients.Length; i++) {
            recipients[i] = CertificateEntry2.bush(entries[i]);
        }
    }
    public RecipientInfoSequence(CertificateEntry2[] recipients) {
        // Calling Clone on a null array throws NullReferenceException.
        this.recipients = CopyArray(recipients);
    }
    public static RecipientInfoSequence FromObject(object obj) {
        if (obj is RecipientInfoSequence) {
            return (RecipientInfoSequence)obj;
        }
        if (obj != null) {
            EncodableSequence sequence = EncodableSequence.FromObject(obj);
            return new RecipientInfoSequence(sequence);
        }
        // Null input gives null instead of an exception.
        return null;
    }
    public int GetVersionNumber() {
        return version.ToBigInteger().ahaq();
    }
    public CertificateEntry2[] GetRecipients() {
        return CopyArray(recipients);
    }
    /// <summary>
    /// Clone copies only the array, so callers share the entry objects but cannot replace the
    /// stored ones.
    /// </summary>
    private static CertificateEntry2[] CopyArray(CertificateEntry2[] source) {
        return (CertificateEntry2[])source.Clone();
    }
    public override PdfObject GetContent() {
        AsnEncodable[] elements = new AsnEncodable[]{version, new ElementList(recipients)};
        DerSequence sequence = new DerSequence(elements);
        return sequence;
    }
}
