/*
 * Models an ASN.1 sequence of up to three tagged parts: a printable name under tag 1, a reference
 * element under tag 2, and under tag 3 either a GeneralName target or an Envelope. GetInstance
 * parses it from an EncodableSequence, and the public constructors build it directly. GetContent
 * encodes it back as a DER sequence, writing tags 1 and 2 only when set and tag 3 always.
 */
using System;
using System.Collections;

internal sealed class TaggedAlternatives : AsnEncodable
{
    private readonly string mName;
    private readonly Asn1Element mReference;
    private readonly GeneralName mTarget;
    private readonly Envelope mEnvelope;

    private TaggedAlternatives(EncodableSequence seq)
    {
        // A sequence of 1 to 3 items is accepted. Tags are not checked for order or repeats, so a
        // repeated tag overwrites the earlier field.
        if (seq.GetCount() < 1 || seq.GetCount() > 3)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount());
        }

        IEnumerator en = seq.GetEnumerator();
        while (en.MoveNext())
        {
            Asn1TaggedObject tObj = Asn1TaggedObject.GetInstance(en.Current);
            // The value from Size() selects the field; any value other than 1, 2 or 3 throws
            // ArgumentException.
            int tag = tObj.Size();

            switch (tag)
            {
                case 1:
                    {
                        mName = PrintableString.GetInstance(tObj, true).Text();

                        break;
                    }
                case 2:
                    {
                        mReference = Asn1Element.WrapTagged(tObj, true);

                        break;
                    }
                case 3:
                    {
                        PdfObject asn1Object = tObj.GetBaseObject();

                        // A nested tagged object under tag 3 becomes the GeneralName target, and
                        // anything else becomes the Envelope, so each tag 3 item sets exactly one
                        // of the two.
                        if (asn1Object is Asn1TaggedObject)
                        {
                            mTarget = GeneralName.GetInstance(asn1Object);
                        }
                        else
                        {
                            mEnvelope = Envelope.FromObject(asn1Object);
                        }

                        break;
                    }
                default:
                    {
                        throw new ArgumentException("Bad tag number: " + tObj.Size());
                    }
            }
        }
    }

    public TaggedAlternatives(string name, Asn1Element reference, Envelope envelope)
    {
        this.mName = name;
        this.mReference = reference;
        this.mTarget = null;
        this.mEnvelope = envelope;
    }

    public TaggedAlternatives(string name, Asn1Element reference, GeneralName target)
    {
        this.mName = name;
        this.mReference = reference;
        this.mTarget = target;
        this.mEnvelope = null;
    }

    public static TaggedAlternatives GetInstance(object obj)
    {
        // Null comes back as null and an existing instance is returned unchanged; any other type
        // throws ArgumentException naming that type.
        if (obj == null || obj is TaggedAlternatives)
        {
            return (TaggedAlternatives)obj;
        }

        if (obj is EncodableSequence)
        {
            return new TaggedAlternatives((EncodableSequence)obj);
        }

        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public string GetName()
    {
        return mName;
    }

    public Asn1Element GetReference()
    {
        return mReference;
    }

    public GeneralName GetTarget()
    {
        return mTarget;
    }

    public Envelope GetEnvelope()
    {
        return mEnvelope;
    }

    public override PdfObject GetContent()
    {
        ItemList v = new ItemList(new AsnEncodable[0]);
        if (mName != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, new PrintableString(mName, true)) });
        }

        if (mReference != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 2, mReference) });
        }

        // Tag 3 is always written: the target when it is present, otherwise the envelope, even if
        // the envelope is null.
        if (mTarget != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 3, mTarget) });
        }
        else
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 3, mEnvelope) });
        }

        return new DerSequence(v);
    }
}
