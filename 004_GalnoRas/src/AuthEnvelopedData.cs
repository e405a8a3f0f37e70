/*
 * Holds the parts of an authenticated enveloped-data ASN.1 structure and converts them to and from
 * a sequence. The private constructor reads sequence elements strictly in order with one shared
 * index. Optional elements are recognised by being tagged objects. GetContent writes the fields
 * back in the same order, wrapping each optional field that is present under tag 0, 1 or 2.
 */
using System;

internal sealed class AuthEnvelopedData : AsnEncodable
{
    private OctetStringWrapper version;

    private OriginatorInfo originatorInfo;

    private Asn1Collection recipientInfos;

    private EncryptedContentInfo2 encryptedContentInfo;

    private Asn1Collection authAttributes;

    private DerOctets2 mac;

    private Asn1Collection unauthAttributes;

    public AuthEnvelopedData(OriginatorInfo entityInfo, Asn1Collection contentEncryptionAlgorithm, EncryptedContentInfo2 encryptedContent, Asn1Collection authAttrs, DerOctets2 mac, Asn1Collection unauthAttrs)
    {
        // Objects built through this constructor always carry version 0.
        version = new OctetStringWrapper(0);
        originatorInfo = entityInfo;
        // The parameter named contentEncryptionAlgorithm is what fills recipientInfos.
        recipientInfos = contentEncryptionAlgorithm;
        encryptedContentInfo = encryptedContent;
        authAttributes = authAttrs;
        this.mac = mac;
        unauthAttributes = unauthAttrs;
    }

    /// <summary>
    /// Each read advances num, so a skipped optional element shifts every later position by one.
    /// </summary>
    private AuthEnvelopedData(EncodableSequence seq)
    {
        int num = 0;
        PdfObject obj = seq[num++].GetContent();
        version = (OctetStringWrapper)(object)obj;
        obj = seq[num++].GetContent();
        // A tagged second element is taken as originator info, and the next element is then read
        // as the recipient infos. An untagged second element is used as the recipient infos
        // directly.
        if (obj is Asn1TaggedObject asn)
        {
            originatorInfo = OriginatorInfo.GetInstance(asn, false);
            obj = seq[num++].GetContent();
        }
        recipientInfos = Asn1Collection.GetInstance(obj);
        obj = seq[num++].GetContent();
        encryptedContentInfo = EncryptedContentInfo2.FromObject(obj);
        obj = seq[num++].GetContent();
        // A tagged element after the encrypted content holds the auth attributes, and the mac
        // follows it.
        if (obj is Asn1TaggedObject asn2)
        {
            authAttributes = Asn1Collection.GetInstance(asn2, false);
            obj = seq[num++].GetContent();
        }
        mac = DerOctets2.GetInstance(obj);
        // The unauth attributes are read only when elements remain after the mac, and that element
        // must be a tagged object.
        if (seq.GetCount() > num)
        {
            obj = seq[num++].GetContent();
            unauthAttributes = Asn1Collection.GetInstance((Asn1TaggedObject)(object)obj, false);
        }
    }

    public static AuthEnvelopedData GetInstance(Asn1TaggedObject obj, bool explicitly)
    {
        // Unwraps the tagged object into a sequence, using the explicitly flag, and then parses it
        // through the object overload.
        return GetInstance(EncodableSequence.FromParser(obj, explicitly));
    }

    public static AuthEnvelopedData GetInstance(object? obj)
    {
        // A null argument returns null, and an existing instance is returned unchanged.
        if (obj == null || obj is AuthEnvelopedData)
        {
            return (AuthEnvelopedData)obj;
        }
        if (obj is EncodableSequence instance)
        {
            return new AuthEnvelopedData(instance);
        }
        // Any other input type throws, and the message names the rejected type.
        throw new ArgumentException("Invalid AuthEnvelopedData: " + obj.GetType().Name);
    }

    public OctetStringWrapper GetVersion()
    {
        return version;
    }

    public OriginatorInfo GetOriginatorInfo()
    {
        return originatorInfo;
    }

    public Asn1Collection GetRecipientInfos()
    {
        return recipientInfos;
    }

    public EncryptedContentInfo2 GetEncryptedContent()
    {
        return encryptedContentInfo;
    }

    public Asn1Collection GetAuthAttributes()
    {
        return authAttributes;
    }

    public DerOctets2 GetMac()
    {
        return mac;
    }

    public Asn1Collection GetUnauthAttributes()
    {
        return unauthAttributes;
    }

    public override PdfObject GetContent()
    {
        // The version is always the first item, followed by the other fields in the order the
        // private constructor reads them.
        ItemList items = new ItemList(new AsnEncodable[1] { version });
        if (originatorInfo != null)
        {
            items.AddRange(new ByteValueEntry(false, 0, originatorInfo));
        }
        items.AddRange(recipientInfos, encryptedContentInfo);
        if (authAttributes != null)
        {
            items.AddRange(new ByteValueEntry(false, 1, authAttributes));
        }
        items.AddRange(mac);
        if (unauthAttributes != null)
        {
            items.AddRange(new ByteValueEntry(false, 2, unauthAttributes));
        }
        return new BerSequence(items);
    }
}
