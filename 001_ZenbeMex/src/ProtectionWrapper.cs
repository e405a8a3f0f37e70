/*
 * Pairs content bytes with optional KeyInfo and composes them into a ValueCollection2, passing the
 * key only when one is set. The factory methods turn objects or streams into byte arrays through
 * ArgumentList before wrapping them.
 */
using System;

internal sealed class ProtectionWrapper : NodeBase2
{
    private readonly ByteSource2 content;
    private readonly KeyInfo keyInfo;
    /// <summary>
    /// Wraps the bytes with no key, so Compose builds the collection from the content alone.
    /// </summary>
    public ProtectionWrapper(byte[] data) : this(data, null)
    {
    }
    public ProtectionWrapper(byte[] data, KeyInfo key)
    {
        content = ByteSequence.FromBytes(data);
        keyInfo = key;
    }
    public ProtectionWrapper(ByteSource2 source, KeyInfo key)
    {
        // Only the ByteSource2 constructor rejects null content; the byte-array constructors hand
        // the data to ByteSequence.FromBytes unchecked.
        content = source ?? throw new ArgumentNullException(
            StringTable2.Lookup(-2077921455));
        keyInfo = key;
    }
    /// <summary>
    /// A null argument yields null, and an existing wrapper is returned as the same instance.
    /// </summary>
    public static ProtectionWrapper FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is ProtectionWrapper wrapper)
        {
            return wrapper;
        }
        return new ProtectionWrapper(ArgumentList.GetBytes(value));
    }
    public static ProtectionWrapper FromStream(SourceStream stream, bool explicitTag)
    {
        return new ProtectionWrapper(ArgumentList.GetBytes(stream, explicitTag));
    }
    public static ProtectionWrapper FromStreamCopy(SourceStream stream, bool explicitTag)
    {
        return new ProtectionWrapper(ArgumentList.CopyBytes(stream, explicitTag));
    }
    public ByteSource2 GetPrimary()
    {
        return content;
    }
    public byte[] GetPrimaryBytes()
    {
        return ByteArrayHelper.Clone(content.GetBytes());
    }
    public KeyInfo GetSecondary()
    {
        return keyInfo;
    }
    public override AsnObject Compose()
    {
        if (keyInfo != null)
        {
            return new ValueCollection2(content, keyInfo);
        }
        return new ValueCollection2(content);
    }
}
