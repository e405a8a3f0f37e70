/*
 * Immutable node holding two required parts and two optional ones. It is created from explicit
 * parts, from an existing object, or from a SourceStream through ArgumentList. ToComposite writes
 * it back as a four-slot composite.
 */
using System;

internal sealed partial class DocumentPair : NodeBase2
{
    private readonly HeaderBlock primary;
    private readonly ContainerWrapper secondary;
    private readonly EncryptionInfo2 tertiary;
    private readonly ByteSource2 quaternary;

    public DocumentPair(HeaderBlock primary, ContainerWrapper secondary)
        : this(primary, secondary, (EncryptionInfo2)null, (ByteSource2)null)
    {
    }

    public DocumentPair(HeaderBlock primary, ContainerWrapper secondary, EncryptionInfo2 tertiary, ByteSource2 quaternary)
    {
        // Primary and secondary reject null with ArgumentNullException. Tertiary and quaternary
        // may stay null, which is how the two-argument constructor leaves them.
        this.primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907414));
        this.secondary = secondary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907417));
        this.tertiary = tertiary;
        this.quaternary = quaternary;
    }

    public static DocumentPair FromObject(object value)
    {
        // Null yields null, and an existing DocumentPair is returned as is, so only other objects
        // go through ArgumentList.amml.
        if (value == null)
        {
            return null;
        }
        DocumentPair pair = value as DocumentPair;
        if (pair != null)
        {
            return pair;
        }
        return new DocumentPair(ArgumentList.amml(value));
    }

    public static DocumentPair FromSource(SourceStream source, bool flag)
    {
        return new DocumentPair(ArgumentList.amml(source, flag));
    }

    /// <summary>
    /// Differs from FromSource only by using ArgumentList.ammm instead of amml.
    /// </summary>
    public static DocumentPair FromSourceFlagged(SourceStream source, bool flag)
    {
        return new DocumentPair(ArgumentList.ammm(source, flag));
    }

    public HeaderBlock Primary()
    {
        return primary;
    }

    public ContainerWrapper Secondary()
    {
        return secondary;
    }

    public EncryptionInfo2 Tertiary()
    {
        return tertiary;
    }

    public ByteSource2 Quaternary()
    {
        return quaternary;
    }

    public override AsnObject ToComposite()
    {
        // eivr receives the two required parts and eivt the two optional parts, which may be null.
        ItemList5 items = new ItemList5(4);
        items.eivr((NodeBase2)primary, (NodeBase2)secondary);
        items.eivt((NodeBase2)tertiary, (NodeBase2)quaternary);
        return new ValueCollection2(items);
    }
}
