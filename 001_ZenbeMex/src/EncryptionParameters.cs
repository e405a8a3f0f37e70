/*
 * Holds a ByteSource2, two CertificateChain values and a HeaderBlock as one encoded node. It is
 * built either from existing objects or by parsing a four-element ArgumentList taken from a
 * generic object or a stream. It is encoded back as a ValueCollection2 with the four parts in the
 * same order.
 */
using System;

internal sealed class EncryptionParameters
    : NodeBase2
{
    private readonly ByteSource2 algorithm;
    private readonly CertificateChain key;
    private readonly HeaderBlock iv;
    private readonly CertificateChain macKey;

    /// <summary>
    /// Parsing constructor: the list must hold exactly four elements, read by position in the order
    /// that ToComponent writes them; any other count throws ArgumentException with the count
    /// appended to the message.
    /// </summary>
    private EncryptionParameters(ArgumentList set)
    {
        int count = set.Count;
        if (count != 4)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077927235));
        }

        algorithm = ByteSource2.cqyu((object)set[0]);
        key = CertificateChain.Wrap(set[1]);
        iv = HeaderBlock.ewhj((object)set[2]);
        macKey = CertificateChain.Wrap(set[3]);
    }

    /// <summary>
    /// Convenience overload: it wraps the raw bytes with ByteSequence.FromBytes and the int in a
    /// new HeaderBlock, then passes them to the checked constructor below.
    /// </summary>
    public EncryptionParameters(byte[] algorithm, CertificateChain key, int iv, CertificateChain macKey)
        : this((ByteSource2)ByteSequence.FromBytes(algorithm), key, new HeaderBlock(iv), macKey)
    {
    }

    public EncryptionParameters(ByteSource2 algorithm, CertificateChain key, HeaderBlock iv, CertificateChain macKey)
    {
        // Every component is required; the first null found throws ArgumentNullException naming
        // that parameter.
        this.algorithm = algorithm ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927254));
        this.key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927257));
        this.iv = iv ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927204));
        this.macKey = macKey ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927223));
    }

    /// <summary>
    /// A null input gives null and an existing instance is returned unchanged; anything else is
    /// turned into an ArgumentList and parsed, so a list without exactly four elements throws.
    /// </summary>
    public static EncryptionParameters FromObject(object obj)
    {
        if (obj == null)
            return null;

        if (obj is EncryptionParameters parameters)
            return parameters;

        return new EncryptionParameters(ArgumentList.amml(obj));
    }

    /// <summary>
    /// Both stream factories always build a new instance and differ only in which ArgumentList
    /// helper reads the stream.
    /// </summary>
    public static EncryptionParameters FromStreamSource(SourceStream obj, bool isExplicit)
    {
        return new EncryptionParameters(ArgumentList.amml(obj, isExplicit));
    }

    public static EncryptionParameters FromStream(SourceStream obj, bool isExplicit)
    {
        return new EncryptionParameters(ArgumentList.ammm(obj, isExplicit));
    }

    public HeaderBlock GetIv()
    {
        return iv;
    }

    public CertificateChain GetMacKey()
    {
        return macKey;
    }

    public CertificateChain GetKey()
    {
        return key;
    }

    public ByteSource2 GetAlgorithm()
    {
        return algorithm;
    }

    public override AsnObject ToComponent()
    {
        return new ValueCollection2(new NodeBase2[] { algorithm, key, iv, macKey });
    }
}
