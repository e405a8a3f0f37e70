/*
 * Holds the fields of an authenticated-data ASN.1 structure, which can be built from parts, parsed
 * from a sequence and encoded back. The public constructor works out the version from the
 * originator info and requires the digest algorithm and the authenticated attributes together.
 * GetInstance and FromTagged send sequences to the private parsing constructor. GetContent writes
 * the fields in the same order that parser reads them, so the two have to change together.
 */
using System;

internal sealed class AuthenticatedData : AsnEncodable
{
    private OctetStringWrapper version;
    private OriginatorInfo originatorInfo;
    private Asn1Collection recipientInfos;
    private CssValueTerm macAlgorithm;
    private CssValueTerm digestAlgorithm;
    private SequenceItem encapsulatedContentInfo;
    private Asn1Collection authAttrs;
    private DerOctets2 mac;
    private Asn1Collection unauthAttrs;

    public AuthenticatedData(OriginatorInfo originatorInfo, Asn1Collection recipientInfos,
        CssValueTerm macAlgorithm, CssValueTerm digestAlgorithm, SequenceItem encapsulatedContent,
        Asn1Collection authAttrs, DerOctets2 mac, Asn1Collection unauthAttrs)
    {
        // Rejects the case where exactly one of the two is null; both null or both set pass.
        if ((digestAlgorithm != null || authAttrs != null) &&
            (digestAlgorithm == null || authAttrs == null))
            throw new ArgumentException("digestAlgorithm and authAttrs must be set together");

        // The caller never supplies the version; ComputeVersion derives it from the certificates
        // and revocations in originatorInfo.
        this.version = new OctetStringWrapper(ComputeVersion(originatorInfo));
        this.originatorInfo = originatorInfo;
        this.macAlgorithm = macAlgorithm;
        this.digestAlgorithm = digestAlgorithm;
        this.recipientInfos = recipientInfos;
        this.encapsulatedContentInfo = encapsulatedContent;
        this.authAttrs = authAttrs;
        this.mac = mac;
        this.unauthAttrs = unauthAttrs;
    }

    private AuthenticatedData(EncodableSequence seq)
    {
        // index walks the sequence. Each optional field is recognised by being an
        // Asn1TaggedObject, and index moves past it only when it is present, so the required
        // fields that follow are read from the right slot.
        int index = 0;

        this.version = (OctetStringWrapper)seq[index++];

        AsnEncodable tmp = seq[index++];
        if (tmp is Asn1TaggedObject)
        {
            this.originatorInfo = OriginatorInfo.GetInstance((Asn1TaggedObject)tmp, false);
            tmp = seq[index++];
        }

        this.recipientInfos = Asn1Collection.GetInstance(tmp);
        this.macAlgorithm = CssValueTerm.CreateFromObject(seq[index++]);
        tmp = seq[index++];
        if (tmp is Asn1TaggedObject)
        {
            this.digestAlgorithm = CssValueTerm.CreateFromTerm((Asn1TaggedObject)tmp, false);
            tmp = seq[index++];
        }

        this.encapsulatedContentInfo = SequenceItem.Wrap(tmp);
        tmp = seq[index++];
        if (tmp is Asn1TaggedObject)
        {
            this.authAttrs = Asn1Collection.GetInstance((Asn1TaggedObject)tmp, false);
            tmp = seq[index++];
        }

        this.mac = DerOctets2.GetInstance(tmp);
        // Whatever follows mac is read as the tagged unauthenticated attributes; with no trailing
        // element the field stays null.
        if (seq.GetCount() > index)
        {
            this.unauthAttrs = Asn1Collection.GetInstance((Asn1TaggedObject)seq[index], false);
        }
    }

    public static AuthenticatedData FromTagged(Asn1TaggedObject obj, bool explicitly)
    {
        // explicitly is passed to EncodableSequence.FromParser, which unwraps the tagged object
        // before GetInstance parses it.
        return GetInstance(EncodableSequence.FromParser(obj, explicitly));
    }

    public static AuthenticatedData GetInstance(object obj)
    {
        // Null and existing instances come back unchanged, and only an EncodableSequence is
        // parsed. Anything else throws with its type name; null has already returned, so GetType
        // is safe to call there.
        if (obj == null || obj is AuthenticatedData)
        {
            return (AuthenticatedData)obj;
        }

        if (obj is EncodableSequence)
        {
            return new AuthenticatedData((EncodableSequence)obj);
        }

        throw new ArgumentException("Invalid AuthenticatedData: " + obj.GetType().Name);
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

    public CssValueTerm GetMacAlgorithm()
    {
        return macAlgorithm;
    }

    public CssValueTerm GetDigestAlgorithm()
    {
        return digestAlgorithm;
    }

    public SequenceItem GetEncapsulatedContent()
    {
        return encapsulatedContentInfo;
    }

    public Asn1Collection GetAuthAttributes()
    {
        return authAttrs;
    }

    public DerOctets2 GetMac()
    {
        return mac;
    }

    public Asn1Collection GetUnauthAttributes()
    {
        return unauthAttrs;
    }

    public override PdfObject GetContent()
    {
        // Optional fields are added only when non-null, each wrapped in a ByteValueEntry numbered
        // 0 to 3 in field order, matching the tagged checks in the parsing constructor.
        ItemList v = new ItemList(new AsnEncodable[] { version });

        if (originatorInfo != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, originatorInfo) });
        }

        v.AddRange(new AsnEncodable[] { recipientInfos, macAlgorithm });

        if (digestAlgorithm != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, digestAlgorithm) });
        }

        v.AddRange(new AsnEncodable[] { encapsulatedContentInfo });

        if (authAttrs != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 2, authAttrs) });
        }

        v.AddRange(new AsnEncodable[] { mac });

        if (unauthAttrs != null)
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 3, unauthAttrs) });
        }

        return new BerSequence(v);
    }

    /// <summary>
    /// Returns 0 without originatorInfo. Among certificates, a tagged entry of Size 2 sets 1 and
    /// the scan goes on, while one of Size 3 sets 3 and stops. Any tagged revocation of Size 1 then
    /// sets 3. Example: tagged certificate sizes 2 then 3 give 3, and size 2 alone gives 1 unless a
    /// Size 1 tagged revocation raises it to 3.
    /// </summary>
    public static int ComputeVersion(OriginatorInfo originatorInfo)
    {
        if (originatorInfo == null)
        {
            return 0;
        }

        var ver = 0;
        foreach (object obj in originatorInfo.GetCertificates())
        {
            if (!(obj is Asn1TaggedObject)) continue;

            var o = (Asn1TaggedObject)obj;
            if (o.Size() == 2)
            {
                ver = 1;
                continue;
            }

            if (o.Size() == 3)
            {
                ver = 3;
                break;
            }
        }

        foreach (object o in originatorInfo.GetRevocations())
        {
            if (o is Asn1TaggedObject)
            {
                var o1 = (Asn1TaggedObject)o;
                if (o1.Size() == 1)
                {
                    ver = 3;
                    break;
                }
            }
        }

        return ver;
    }
}
