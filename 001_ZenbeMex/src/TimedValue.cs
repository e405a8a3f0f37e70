/*
 * Holds an identifier, a time and optional metadata. It is built either from a serialized argument
 * list of two or three entries or from typed values, and it serializes back into a collection in
 * the same order. Each constructor runs the same time conversion that GetTime uses, so if that
 * conversion throws, it throws when the object is built.
 */
using System;

#pragma warning disable 1591

/// <summary>
/// An identifier together with a time and optional extra data.
/// </summary>
internal sealed class TimedValue : NodeBase2
{
    private readonly CertificateChain2 mIdentifier;
    private readonly GeneralizedTime mTime;
    private readonly HeaderBlock mMetadata;

    private TimedValue(ArgumentList args)
    {
        int count = args.Count;
        // Only two or three entries are accepted. Four entries throw, and the message includes the
        // count.
        if (count < 2 || count > 3)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077922768));

        mIdentifier = CertificateChain2.FromObject(args[0]);
        mTime = GeneralizedTime.FromObject(args[1]);
        // The result is discarded. Only the conversion itself matters here.
        mTime.ToDateTime(2049);

        if (count > 2)
            mMetadata = HeaderBlock.FromObject(args[2]);
    }

    public TimedValue(CertificateChain2 identifier, DateTime time)
        : this(identifier, time, null)
    {
    }

    public TimedValue(CertificateChain2 identifier, DateTime time, BigNumber metadata)
        : this(identifier, (GeneralizedTime)DateConverter.ToGeneralizedTime(time), metadata)
    {
    }

    public TimedValue(CertificateChain2 identifier, GeneralizedTime time)
        : this(identifier, time, null)
    {
    }

    public TimedValue(CertificateChain2 identifier, GeneralizedTime time, BigNumber metadata)
    {
        mIdentifier = identifier ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922771));
        mTime = time ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922726));
        // Metadata is wrapped only when given, so mMetadata stays null otherwise.
        if (metadata != null)
            mMetadata = new HeaderBlock(metadata);
        mTime.ToDateTime(2049);
    }

    public static TimedValue FromObject(object value)
    {
        if (value == null)
            return null;

        TimedValue timedValue = value as TimedValue;
        // An existing instance is returned as is, and any other object is parsed as an argument
        // list.
        if (timedValue != null)
            return timedValue;

        return new TimedValue(ArgumentList.FromObject(value));
    }

    public static TimedValue FromObject(SourceStream source, bool isExplicit)
    {
        return new TimedValue(ArgumentList.FromObject(source, isExplicit));
    }

    public static TimedValue FromAttributes(SourceStream source, bool isExplicit)
    {
        return new TimedValue(ArgumentList.FromAttributes(source, isExplicit));
    }

    public CertificateChain2 GetIdentifier()
    {
        return mIdentifier;
    }

    public DateTime GetTime()
    {
        return mTime.ToDateTime(2049);
    }

    public GeneralizedTime GetTimeBase()
    {
        return mTime;
    }

    public BigNumber GetMetadataValue()
    {
        // Returns null when no metadata was set.
        return mMetadata?.GetValue();
    }

    public HeaderBlock GetMetadataRaw()
    {
        return mMetadata;
    }

    public override AsnObject ToSerialized()
    {
        ItemList5 items = new ItemList5(3);
        items.Add(mIdentifier, mTime);
        // The metadata goes in last through AddOptional, since it may be null.
        items.AddOptional(mMetadata);
        return new ValueCollection2(items);
    }
}
