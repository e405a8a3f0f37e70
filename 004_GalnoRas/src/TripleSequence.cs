/*
 * Models an ASN.1 sequence of exactly three elements: a MixedCode followed by two integer-valued
 * OctetStringWrapper fields. GetInstance turns a generic encodable sequence into this type, and
 * GetContent encodes the fields back into a DerSequence in the same order.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class TripleSequence : AsnEncodable
{
    internal MixedCode First;

    internal OctetStringWrapper Second;

    internal OctetStringWrapper Third;

    private TripleSequence(EncodableSequence seq)
    {
        // Any size other than three is rejected with the actual count in the message; for example,
        // a two-element sequence gives Bad sequence size: 2.
        bool flag = seq.GetCount() != 3;
        if (flag)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }
        First = MixedCode.FromObject(seq[0]);
        Second = OctetStringWrapper.FromObject(seq[1]);
        Third = OctetStringWrapper.FromObject(seq[2]);
    }

    public TripleSequence(MixedCode first, int second, int third)
    {
        First = first;
        Second = new OctetStringWrapper(second);
        Third = new OctetStringWrapper(third);
    }

    public static TripleSequence GetInstance(object obj)
    {
        // A null comes back as null and an existing instance is returned unchanged; only an
        // EncodableSequence is parsed, and any other type throws ArgumentException.
        bool flag = obj == null || obj is TripleSequence;
        TripleSequence result;
        if (flag)
        {
            result = (TripleSequence)obj;
        }
        else
        {
            EncodableSequence sequence = obj as EncodableSequence;
            bool flag2 = sequence != null;
            if (flag2)
            {
                result = new TripleSequence(EncodableSequence.FromObject(sequence));
            }
            else
            {
                throw new ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
            }
        }
        return result;
    }

    public MixedCode GetFirst()
    {
        return First;
    }

    public BigNumber GetSecond()
    {
        return Second.ToBigInteger();
    }

    public BigNumber GetThird()
    {
        return Third.ToBigInteger();
    }

    public override PdfObject GetContent()
    {
        // This order must match the order the private constructor reads, or a round trip would
        // swap the fields.
        AsnEncodable[] elements = new AsnEncodable[]
        {
            First,
            Second,
            Third
        };
        return new DerSequence(elements);
    }
}
