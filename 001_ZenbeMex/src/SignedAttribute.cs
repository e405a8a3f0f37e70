/*
 * Holds the parts of an ASN.1 structure and writes them back out as a NodeCollection2 sequence.
 * The constructor checks which parts are required, derives the category from source through
 * ComputeCategory, and keeps every part in read-only fields. The static factories first convert
 * their input through ArgumentList. ToAsn1Object writes the category first, then the parts in a
 * fixed order, giving the nullable ones the numbers 0 to 3.
 */
using System;

internal sealed partial class SignedAttribute : NodeBase2
{
    private readonly HeaderBlock category;
    private readonly ValuePair5 source;
    private readonly Asn1Collection values;
    private readonly CertificateChain first;
    private readonly CertificateChain second;
    private readonly ContentPart policy;
    private readonly Asn1Collection secondaryValues;
    private readonly ByteSource2 metadata;
    private readonly Asn1Collection extra;
    /// <summary>
    /// second and secondaryValues must be both null or both set; first, values, policy and metadata
    /// are required, while source and extra may be null. The category is computed from source
    /// before any field is assigned.
    /// </summary>
    public SignedAttribute(ValuePair5 source, Asn1Collection values, CertificateChain first, CertificateChain second, ContentPart policy, Asn1Collection secondaryValues, ByteSource2 metadata, Asn1Collection extra)
    {
        if ((second == null) != (secondaryValues == null))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077926386));
        }
        this.category = ComputeCategory(source);
        this.source = source;
        this.first = first ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926315));
        this.second = second;
        this.values = values ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926334));
        this.policy = policy ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926273));
        this.secondaryValues = secondaryValues;
        this.metadata = metadata ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926284));
        this.extra = extra;
    }
    /// <summary>
    /// Null gives null and an existing instance is returned as is; anything else goes through
    /// ArgumentList.amml to the single-argument constructor.
    /// </summary>
    public static SignedAttribute FromObject(object value)
    {
        if (value == null)
            return null;
        if (value is SignedAttribute result)
            return result;
        return new SignedAttribute(ArgumentList.amml(value));
    }
    public static SignedAttribute Create(SourceStream stream, bool explicitTagged)
    {
        return new SignedAttribute(ArgumentList.amml(stream, explicitTagged));
    }
    public static SignedAttribute CreateRequired(SourceStream stream, bool explicitTagged)
    {
        return new SignedAttribute(ArgumentList.ammm(stream, explicitTagged));
    }
    public HeaderBlock Category()
    {
        return category;
    }
    public ValuePair5 Container()
    {
        return source;
    }
    public Asn1Collection Values()
    {
        return values;
    }
    public CertificateChain First()
    {
        return first;
    }
    public CertificateChain Second()
    {
        return second;
    }
    public ContentPart Policy()
    {
        return policy;
    }
    public Asn1Collection SecondaryValues()
    {
        return secondaryValues;
    }
    public ByteSource2 Metadata()
    {
        return metadata;
    }
    public Asn1Collection Extra()
    {
        return extra;
    }
    /// <summary>
    /// Items are added in this order: category, source numbered 0, values with first, second
    /// numbered 1, policy, secondaryValues numbered 2, metadata, and extra numbered 3.
    /// </summary>
    public override AsnObject ToAsn1Object()
    {
        ItemList5 left = new ItemList5(9);
        left.eivr(category);
        left.eivr(false, 0, source);
        left.eivr(values, first);
        left.eivr(false, 1, second);
        left.eivr(policy);
        left.eivr(false, 2, secondaryValues);
        left.eivr(metadata);
        left.eivr(false, 3, extra);
        return new NodeCollection2(left);
    }
    public static int GetCategoryValue(ValuePair5 source)
    {
        return ComputeCategory(source).ewhn();
    }
    /// <summary>
    /// Null source gives ewhb. Any entry in the second collection whose SourceStream form passes
    /// acfb(1) gives ewhe. In the first collection, acfb(3) returns ewhe at once, while acfb(2)
    /// anywhere gives ewhc after the scan. For example, entries passing acfb(2) then acfb(3) yield
    /// ewhe. Entries whose SourceStream.acex form is null are skipped.
    /// </summary>
    private static HeaderBlock ComputeCategory(ValuePair5 source)
    {
        bool found;
        if (source != null)
        {
            Asn1Collection list = source.GetSecond();
            if (list != null)
            {
                foreach (NodeBase2 prop in list)
                {
                    SourceStream propKey = SourceStream.acex(prop);
                    if (propKey != null && propKey.acfb(1))
                    {
                        return HeaderBlock.ewhe;
                    }
                }
            }
            {
                Asn1Collection props = source.GetFirst();
                if (props != null)
                {
                    found = false;
                    foreach (NodeBase2 prop in props)
                    {
                        SourceStream propKey = SourceStream.acex(prop);
                        if (propKey != null)
                        {
                            if (propKey.acfb(3))
                            {
                                return HeaderBlock.ewhe;
                            }
                            found = found || propKey.acfb(2);
                        }
                    }
                    if (found)
                    {
                        return HeaderBlock.ewhc;
                    }
                }
            }
        }
        return HeaderBlock.ewhb;
    }
}
