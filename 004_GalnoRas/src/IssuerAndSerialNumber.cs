/*
 * Holds an issuer name and a serial number. The pair can be built from a two-element sequence or
 * from its parts, and GetContent encodes it back as a DER sequence in the same order.
 */
using System;

internal sealed class IssuerAndSerialNumber : AsnEncodable {
    private IssuerName issuer;
    private OctetStringWrapper serialNumber;

    /// <summary>
    /// Element 0 must be accepted by IssuerName.GetInstance, and element 1 must already be an
    /// OctetStringWrapper, or the cast throws InvalidCastException.
    /// </summary>
    public IssuerAndSerialNumber(EncodableSequence sequence) {
        this.issuer = IssuerName.GetInstance((object)sequence[0]);
        this.serialNumber = (OctetStringWrapper)(object)sequence[1];
    }

    public IssuerAndSerialNumber(IssuerName issuer, BigNumber serialNumber) {
        this.issuer = issuer;
        this.serialNumber = new OctetStringWrapper(serialNumber);
    }

    public IssuerAndSerialNumber(IssuerName issuer, OctetStringWrapper serialNumber) {
        this.issuer = issuer;
        this.serialNumber = serialNumber;
    }

    /// <summary>
    /// An existing instance is returned as is. A null argument matches neither check and reaches
    /// obj.GetType(), which throws NullReferenceException rather than the ArgumentException.
    /// </summary>
    public static IssuerAndSerialNumber FromObject(object obj) {
        if (obj is IssuerAndSerialNumber) {
            return (IssuerAndSerialNumber)obj;
        }
        if (obj is EncodableSequence) {
            return new IssuerAndSerialNumber((EncodableSequence)obj);
        }
        throw new ArgumentException("Illegal object in IssuerAndSerialNumber: " + obj.GetType().Name);
    }

    public IssuerName GetIssuer() {
        return this.issuer;
    }

    public OctetStringWrapper GetSerialNumber() {
        return this.serialNumber;
    }

    public override PdfObject GetContent() {
        // Issuer first, then serial number, the same order the sequence constructor reads, so
        // encoding and reading again gives the same pair.
        AsnEncodable[] items = new AsnEncodable[2];
        items[0] = this.issuer;
        items[1] = this.serialNumber;
        return new DerSequence(items);
    }
}
