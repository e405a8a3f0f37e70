/*
 * Holds a 20-byte SHA-1 digest, either read from a packet stream or given as an array, and writes
 * it out as a modification detection code packet. The array constructor and GetDigest both clone,
 * so callers never share the stored array.
 */
using System;

/// <summary>
/// Holds a 20-byte SHA-1 digest packet.
/// </summary>
internal sealed class Sha1Digest : CryptoHeaderBase
{
    private readonly byte[] digest;

    internal Sha1Digest(ByteReader input)
    {
        if (input == null)
        {
            throw new ArgumentNullException("bcpgIn");
        }

        this.digest = new byte[20];
        input.ReadFully(this.digest);
    }

    public Sha1Digest(byte[] digest)
    {
        if (digest == null)
        {
            throw new ArgumentNullException("digest");
        }

        this.digest = (byte[])digest.Clone();
    }

    public byte[] GetDigest()
    {
        return (byte[])this.digest.Clone();
    }

    public override void WriteDigest(ByteWriter output)
    {
        output.WritePacket(PacketTag.ModificationDetectionCode, this.digest, false);
    }
}
