/*
 * Represents a two-element ASN.1 sequence that holds a salt as octets and an iteration count. It
 * is built either from raw values or, through FromObject, from a parsed sequence. GetContent
 * writes the two parts back as a DER sequence in the same order, salt first.
 */
using System;

internal sealed class EncodedSaltCount : AsnEncodable
{
    private readonly DerOctets2 _salt;

    private readonly OctetStringWrapper _iterationCount;

    private EncodedSaltCount(EncodableSequence seq)
    {
        if (seq.GetCount() != 2)
        {
            throw new ArgumentException("Wrong number of elements in sequence", "seq");
        }
        _salt = DerOctets2.GetInstance((object)seq[0]);
        _iterationCount = OctetStringWrapper.FromObject((object)seq[1]);
    }

    public EncodedSaltCount(byte[] salt, int iterationCount)
    {
        _salt = new BinaryPartWriter(salt);
        _iterationCount = new OctetStringWrapper(iterationCount);
    }

    public static EncodedSaltCount FromObject(object obj)
    {
        // A null argument yields null, and an existing instance is returned unchanged. Only an
        // EncodableSequence is parsed, and its constructor rejects any element count other than
        // two.
        if (obj is EncodedSaltCount || obj == null)
        {
            return (EncodedSaltCount)obj;
        }
        if (obj is EncodableSequence)
        {
            return new EncodedSaltCount((EncodableSequence)obj);
        }
        throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public byte[] GetSalt()
    {
        return _salt.GetEncoded();
    }

    public BigNumber GetIterationCount()
    {
        return _iterationCount.ToBigInteger();
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[2] { _salt, _iterationCount });
    }
}
