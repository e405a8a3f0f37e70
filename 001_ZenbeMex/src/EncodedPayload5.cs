/*
 * Pairs an algorithm with a byte payload. It can be built from a two-element sequence, from an
 * algorithm and raw bytes, or from an algorithm and an existing payload. FromObject returns null
 * for null, returns the same instance when given one, and otherwise parses the value as a
 * sequence.
 */
using System;

internal sealed class EncodedPayload5 : NodeBase2
{
    private readonly CertificateChain algorithm;
    private readonly ByteSource2 payload;

    private EncodedPayload5(ArgumentList sequence)
    {
        int count = sequence.Count;
        // Exactly two elements are needed: element 0 becomes the algorithm and element 1 the
        // payload, the order ToAsn1Object writes them back in.
        if (count != 2)
            throw new ArgumentException("Bad sequence size: " + count, "seq");

        algorithm = CertificateChain.Wrap(sequence[0]);
        payload = ByteSource2.cqyu(sequence[1]);
    }

    public EncodedPayload5(CertificateChain algorithm, byte[] data)
    {
        // A null algorithm throws ArgumentNullException; the raw bytes are wrapped through
        // ByteSequence.FromBytes.
        this.algorithm = algorithm ?? throw new ArgumentNullException("algID");
        payload = ByteSequence.FromBytes(data);
    }

    public EncodedPayload5(CertificateChain algorithm, ByteSource2 payload)
    {
        this.algorithm = algorithm ?? throw new ArgumentNullException("algID");
        this.payload = payload ?? throw new ArgumentNullException("keyStream");
    }

    public static EncodedPayload5 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        EncodedPayload5 payloadValue = value as EncodedPayload5;
        if (payloadValue != null)
        {
            return payloadValue;
        }

        return new EncodedPayload5(ArgumentList.FromObject(value));
    }

    public static EncodedPayload5 FromBer(SourceStream stream, bool isExplicit)
    {
        return new EncodedPayload5(ArgumentList.FromStream(stream, isExplicit));
    }

    public static EncodedPayload5 FromDer(SourceStream stream, bool isExplicit)
    {
        return new EncodedPayload5(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public ByteSource2 GetParameters()
    {
        return payload;
    }

    public CertificateChain GetAlgorithm()
    {
        return algorithm;
    }

    public byte[] GetValueBytes()
    {
        return payload.cqyw();
    }

    public override AsnObject ToAsn1Object()
    {
        return new ValueCollection2((NodeBase2)algorithm, (NodeBase2)payload);
    }
}
