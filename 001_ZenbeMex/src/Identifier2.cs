/*
 * Holds an octet-string identifier, built from raw bytes, from another byte source or from a Sha1
 * digest of a pair record's second part, and encodes it as an ASN.1 octet sequence. The
 * constructor and GetOctets both pass the bytes through ByteArrayHelper.Clone. A null byte array
 * throws ArgumentNullException.
 */
using System;

internal class Identifier2 : NodeBase2
{
    public Identifier2(byte[] d)
    {
        this.octets = ByteArrayHelper.Clone(d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077952069)));
    }

    public Identifier2(ByteSource2 d) : this(d.GetOctets())
    {
    }

    [Obsolete("Use 'X509ExtensionUtilities' methods instead")]
    public Identifier2(PairRecord d)
    {
        this.octets = Identifier2.ComputeKeyHash(d);
    }

    /// <summary>
    /// Null gives null, and an existing instance is returned as it is. Pair records are hashed,
    /// cache keys are converted and resolved again recursively, and anything else goes through
    /// ByteSource2.GetInstance.
    /// </summary>
    public static Identifier2 FromObject(object d)
    {
        if (d == null)
        {
            return null;
        }
        Identifier2 identifier = d as Identifier2;
        if (identifier != null)
        {
            return identifier;
        }
        PairRecord pairRecord = d as PairRecord;
        if (pairRecord != null)
        {
            return new Identifier2(pairRecord);
        }
        CacheKey cacheKey = d as CacheKey;
        if (cacheKey != null)
        {
            return Identifier2.FromObject(CacheKey.ConvertKey(cacheKey));
        }
        return new Identifier2(ByteSource2.GetInstance(d));
    }

    public static Identifier2 FromAsn1(SourceStream d, bool e)
    {
        return new Identifier2(ByteSource2.GetInstance(d, e));
    }

    public static Identifier2 FromPrimitive(SourceStream d, bool e)
    {
        return new Identifier2(ByteSource2.GetTaggedInstance(d, e));
    }

    public static Identifier2 FromBuffer(OrderedMap2 d)
    {
        return Identifier2.FromObject(OrderedMap2.LookupEntry(d, OrderedMap2.ConstantKey2));
    }

    public byte[] GetOctets()
    {
        return ByteArrayHelper.Clone(this.octets);
    }

    public override AsnObject ToAsn1Object()
    {
        return ByteSequence.FromBytes(this.octets);
    }

    public static Identifier2 FromExtension(PairRecord d)
    {
        return new Identifier2(d);
    }

    /// <summary>
    /// Keeps the last 8 bytes of the digest and sets the high four bits of the first byte to 0100.
    /// For example, a first byte of 0xAB becomes 0x0B and then 0x4B.
    /// </summary>
    public static Identifier2 FromExtensionHash(PairRecord d)
    {
        byte[] hash = Identifier2.ComputeKeyHash(d);
        byte[] array = new byte[8];
        Array.Copy(hash, hash.Length - 8, array, 0, array.Length);
        array[0] &= 15;
        array[0] |= 64;
        return new Identifier2(array);
    }

    private static byte[] ComputeKeyHash(PairRecord d)
    {
        return Checksum.ComputeDigest(BoolKinds.Sha1, d.GetSecond().GetBytes());
    }

    private readonly byte[] octets;
}
