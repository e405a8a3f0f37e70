/*
 * Holds a MAC value cut into a leading payload and a trailing authTag, and feeds the rejoined
 * bytes into a cipher run over caller data. Parse checks the input length against the context's
 * digest length before cutting. Combine puts the two parts back in order. EncryptPayload takes a
 * cipher from the same context and returns its output and tag arrays.
 */
using System;

internal sealed class AuthenticatedBlock : EncryptedPayloadBase
{
    internal AuthenticatedBlock(CryptoContext3 providerContext, byte[] payload, byte[] authTag) : base(false, providerContext)
    {
        this.payload = payload;
        this.authTag = authTag;
    }

    public static AuthenticatedBlock Parse(CryptoContext3 providerContext, byte[] mac)
    {
        if (providerContext == null)
        {
            throw new ArgumentNullException("providerContext");
        }
        if (mac == null)
        {
            throw new ArgumentNullException("mac");
        }
        int digestLength;
        if (mac.Length != (digestLength = providerContext.dmmd().amou()))
        {
            throw new ArgumentException("The length of mac should equal to digest length.", "mac");
        }
        // Both slices use digestLength - 32 as their boundary, so with a 64-byte digest the cut
        // falls at 32.
        byte[] payload = ByteUtil.bxfw(mac, 0, digestLength - 32);
        byte[] authTag = ByteUtil.bxfw(mac, digestLength - 32, digestLength);
        return new AuthenticatedBlock(providerContext, payload, authTag);
    }

    public byte[] Combine()
    {
        return ByteUtil.bxfz(this.payload, this.authTag);
    }

    internal Tuple<byte[], byte[]> EncryptPayload(byte[] data)
    {
        CipherState2 cipher = this.epad().dmmd().amor(null);
        byte[] output = new byte[cipher.atqs()];
        byte[] tag = new byte[cipher.atqp()];
        cipher.atqe(output, 0, tag, 0, this.Combine(), data);
        return Tuple.Create<byte[], byte[]>(output, tag);
    }

    internal readonly byte[] payload;

    internal readonly byte[] authTag;
}
