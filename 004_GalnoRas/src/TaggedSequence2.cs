/*
 * Decodes and re-encodes an ASN.1 sequence of three leading items, read as version, sender and
 * recipient, followed by optional tagged items numbered 0 to 8. FromObject returns an existing
 * instance unchanged or parses a sequence through the private constructor. That constructor routes
 * each tagged item into one read-only field. GetContent rebuilds a DER sequence with the leading
 * items first, followed by each present optional in ascending number order.
 */
using System;

internal sealed class TaggedSequence2 : AsnEncodable
{
    private readonly OctetStringWrapper version;
    private readonly GeneralName sender;
    private readonly GeneralName recipient;
    private readonly Asn1GeneralizedTime messageTime;
    private readonly CssValueTerm protectionAlgorithm;
    private readonly DerOctets2 senderKeyId;
    private readonly DerOctets2 recipientKeyId;
    private readonly DerOctets2 transactionId;
    private readonly DerOctets2 senderNonce;
    private readonly DerOctets2 recipientNonce;
    private readonly ShadowStyle freeText;
    private readonly EncodableSequence generalInfo;

    private TaggedSequence2(EncodableSequence sequence)
    {
        // Positions 0 to 2 are read unconditionally; only the items from position 3 onward may be
        // omitted.
        version = OctetStringWrapper.FromObject(sequence[0]);
        sender = GeneralName.GetInstance(sequence[1]);
        recipient = GeneralName.GetInstance(sequence[2]);
        for (int i = 3; i < sequence.GetCount(); i++)
        {
            // Each trailing element must be a tagged object, or the cast throws
            // InvalidCastException.
            Asn1TaggedObject tagged = (Asn1TaggedObject)sequence[i];
            // The number from Size() selects the field. Order is free and a repeated number
            // overwrites the earlier value, so tags 4 then 4 keep the second transactionId.
            switch (tagged.Size())
            {
                case 0:
                    messageTime = Asn1GeneralizedTime.GetInstance(tagged, true);
                    break;
                case 1:
                    protectionAlgorithm = CssValueTerm.CreateFromTerm(tagged, true);
                    break;
                case 2:
                    senderKeyId = DerOctets2.GetInstance(tagged, true);
                    break;
                case 3:
                    recipientKeyId = DerOctets2.GetInstance(tagged, true);
                    break;
                case 4:
                    transactionId = DerOctets2.GetInstance(tagged, true);
                    break;
                case 5:
                    senderNonce = DerOctets2.GetInstance(tagged, true);
                    break;
                case 6:
                    recipientNonce = DerOctets2.GetInstance(tagged, true);
                    break;
                case 7:
                    freeText = ShadowStyle.GetInstance(tagged, true);
                    break;
                case 8:
                    generalInfo = EncodableSequence.FromParser(tagged, true);
                    break;
                default:
                    // Any number outside 0 to 8, such as 9, aborts parsing with an
                    // ArgumentException.
                    throw new ArgumentException("unknown tag number: " + tagged.Size(), "seq");
            }
        }
    }

    /// <summary>
    /// All optional fields stay null, so GetContent encodes only the three leading items.
    /// </summary>
    private TaggedSequence2(OctetStringWrapper version, GeneralName sender, GeneralName recipient)
    {
        this.version = version;
        this.sender = sender;
        this.recipient = recipient;
    }

    public static readonly GeneralName Empty = new GeneralName(IssuerName.GetInstance(new DerSequence()));
    public static readonly int TagVersion = 1;
    public static readonly int TagCount = 2;

    public static TaggedSequence2 FromObject(object obj)
    {
        // An existing instance is returned as the same object.
        if (obj is TaggedSequence2)
        {
            return (TaggedSequence2)obj;
        }

        if (obj is EncodableSequence)
        {
            return new TaggedSequence2((EncodableSequence)obj);
        }

        // A null obj reaches GetType and throws NullReferenceException, not ArgumentException.
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public OctetStringWrapper GetVersion()
    {
        return version;
    }

    public GeneralName GetSender()
    {
        return sender;
    }

    public GeneralName GetRecipient()
    {
        return recipient;
    }

    public Asn1GeneralizedTime GetMessageTime()
    {
        return messageTime;
    }

    public CssValueTerm GetProtectionAlgorithm()
    {
        return protectionAlgorithm;
    }

    public DerOctets2 GetSenderKeyId()
    {
        return senderKeyId;
    }

    public DerOctets2 GetRecipientKeyId()
    {
        return recipientKeyId;
    }

    public DerOctets2 GetTransactionId()
    {
        return transactionId;
    }

    public DerOctets2 GetSenderNonce()
    {
        return senderNonce;
    }

    public DerOctets2 GetRecipientNonce()
    {
        return recipientNonce;
    }

    public ShadowStyle GetFreeText()
    {
        return freeText;
    }

    public PairedValue[] GetGeneralInfo()
    {
        // Null means no general info was present, which is distinct from an empty array.
        if (generalInfo == null)
        {
            return null;
        }

        // A new array is built on each call, converting every element with PairedValue.FromObject.
        PairedValue[] result = new PairedValue[generalInfo.GetCount()];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = PairedValue.FromObject(generalInfo[i]);
        }

        return result;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[] { version, sender, recipient };
        ItemList list = new ItemList(items);
        // Optionals are always written in order 0 to 8, so a sequence parsed with its tags out of
        // order re-encodes in ascending order.
        AddOptional(list, 0, messageTime);
        AddOptional(list, 1, protectionAlgorithm);
        AddOptional(list, 2, senderKeyId);
        AddOptional(list, 3, recipientKeyId);
        AddOptional(list, 4, transactionId);
        AddOptional(list, 5, senderNonce);
        AddOptional(list, 6, recipientNonce);
        AddOptional(list, 7, freeText);
        AddOptional(list, 8, generalInfo);
        return new DerSequence(list);
    }

    private static void AddOptional(ItemList list, int tag, AsnEncodable value)
    {
        if (value != null)
        {
            // Null values are left out; present values are wrapped with the same tag number and
            // true flag used when parsing.
            list.AddRange(new AsnEncodable[] { new ByteValueEntry(true, tag, value) });
        }
    }
}
