/*
 * Holds a versioned key record and converts it to and from bytes. Read consumes the fields from a
 * BinaryReader in a fixed order, and GetBytes writes them in that same order. Equals and
 * GetHashCode compare by value, including the contents of every data block.
 */
using System.IO;

/// <summary>
/// A signed key record: a version number, a packet, a format kind and a list of data blocks.
/// </summary>
internal sealed class EncryptedKeyInfo : IBytesProvider
{
    private readonly int version;
    private readonly Packet publicKeyInfo;
    private readonly FormatKind algorithmParams;
    private readonly byte[][] blocks;

    public EncryptedKeyInfo(int versionValue, Packet packet, FormatKind kind, byte[][] blockData)
    {
        version = versionValue;
        publicKeyInfo = packet;
        algorithmParams = kind;
        blocks = blockData;
    }

    /// <summary>
    /// The field order is version (big-endian int), packet, format kind, then GetStep() blocks of
    /// GetDepth() bytes each. Short input throws an EndOfStreamException.
    /// </summary>
    internal static EncryptedKeyInfo Read(BinaryReader reader)
    {
        int index;
        byte[][] array;
        FormatKind kind;
        int versionValue = EndianReader.ReadInt32Be(reader);
        Packet packet = Packet.ReadPacket(reader);
        kind = FormatKind.Read(reader);
        // The block count and the block size come from the format kind just read, not from the
        // stream, so the kind must be parsed before any block.
        array = new byte[kind.GetStep()][];
        for (index = 0; index < array.Length; index++)
        {
            array[index] = EndianReader.ReadExactBytes(reader, kind.GetDepth());
        }

        return new EncryptedKeyInfo(versionValue, packet, kind, array);
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
            return true;

        EncryptedKeyInfo other = obj as EncryptedKeyInfo;
        // Blocks are compared element by element through AreEqual, so two records holding separate
        // but equal arrays are equal.
        return other != null && version == other.version && object.Equals(publicKeyInfo, other.publicKeyInfo) && object.Equals(algorithmParams, other.algorithmParams) && AreEqual(blocks, other.blocks);
    }

    public override int GetHashCode()
    {
        int hash = version;
        hash = (31 * hash) + LazyHelper.HashOrZero(publicKeyInfo);
        hash = (31 * hash) + LazyHelper.HashOrZero(algorithmParams);
        // The fields are folded in the order Equals checks them, and each step multiplies the
        // running hash by 31.
        return (31 * hash) + GetArrayHash(blocks);
    }

    public byte[] GetBytes()
    {
        return BinaryBuilder.Create().WriteInt(version).Write(publicKeyInfo.GetBytes()).WriteInt(algorithmParams.GetCode())
            .WriteAll(blocks).ToArray();
    }

    public Packet PublicKeyInfo()
    {
        return publicKeyInfo;
    }

    public int Version()
    {
        return version;
    }

    public FormatKind AlgorithmParams()
    {
        return algorithmParams;
    }

    public byte[][] Blocks()
    {
        // Returns the stored array itself, so a caller that changes it also changes this record
        // and its hash.
        return blocks;
    }

    private static bool AreEqual(byte[][] left, byte[][] right)
    {
        // The same reference, including both null, counts as equal before the lengths are checked.
        if (left == right)
            return true;

        int count = left.Length;
        if (count != right.Length)
            return false;

        for (int index = 0; index < count; index++)
        {
            if (!ByteArrayHelper.achx(left[index], right[index]))
                return false;
        }

        return true;
    }

    private static int GetArrayHash(byte[][] data)
    {
        if (data == null)
            return 0;

        int count = data.Length;
        // Seeded with count + 1, so an empty array (1) hashes differently from null (0). For one
        // block whose hash is h, the result is (2 × 257) ^ h = 514 ^ h.
        int hash = count + 1;
        for (int index = 0; index < count; index++)
        {
            hash *= 257;
            hash ^= ByteArrayHelper.achx(data[index]);
        }

        return hash;
    }
}
