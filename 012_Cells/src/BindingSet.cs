/*
 * Reads an ASN.1 sequence of four required elements and an optional fifth into typed fields, and
 * can rebuild a DER sequence from them. FromObject is the entry point: it returns an existing
 * instance unchanged or parses an ElementSet through the private constructor, which reads
 * positions 0 to 3 in order. GetIdentity writes the fields back in that same order.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;

internal sealed class BindingSet : SerializableBase
{
    private readonly KindValue subject;

    private readonly ArgumentPair key;

    private readonly IsoDateTimeValue leftAddress;

    private readonly IsoDateTimeValue rightAddress;

    private readonly AlertData extraInfo;

    private BindingSet(ElementSet seq)
    {
        this.subject = KindValue.FromObject(seq[0]);
        this.key = ArgumentPair.Parse(seq[1]);
        this.leftAddress = IsoDateTimeValue.FromObject(seq[2]);
        this.rightAddress = IsoDateTimeValue.FromObject(seq[3]);
        // The fifth element is optional; when it is absent, extraInfo stays null and GetExtraInfo
        // returns null.
        if (seq.Count() > 4)
        {
            this.extraInfo = AlertData.FromObject(seq[4]);
        }
    }

    public static BindingSet FromObject(object obj)
    {
        if (obj is BindingSet)
        {
            return (BindingSet)obj;
        }
        if (obj is ElementSet)
        {
            return new BindingSet((ElementSet)obj);
        }
        // Input that is neither a BindingSet nor an ElementSet is rejected with an
        // ArgumentException.
        throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188232813));
    }

    public KindValue GetSubject()
    {
        return this.subject;
    }

    public ArgumentPair GetKey()
    {
        return this.key;
    }

    public IsoDateTimeValue GetLeftAddress()
    {
        return this.leftAddress;
    }

    public IsoDateTimeValue GetRightAddress()
    {
        return this.rightAddress;
    }

    public AlertData GetExtraInfo()
    {
        return this.extraInfo;
    }

    public override Asn1Object GetIdentity()
    {
        // Element order here matches the index positions the constructor reads, so a round trip
        // through FromObject keeps each field in place.
        ElementCollection items = new ElementCollection(subject, key, leftAddress, rightAddress);

        items.AddOptional(extraInfo);

        return new DerSequence(items);
    }
}
