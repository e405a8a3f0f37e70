/*
 * Holds a 32-byte key and hands it to CryptoOps for derivation and checking. The key comes from a
 * random source, from 32 bytes at an offset in a buffer, or from a stream. The stream must supply
 * all 32 bytes, or the constructor throws EndOfStreamException. GetKeyHandle wraps a 32-byte value
 * derived from the key in a KeyHandle2. VerifySignature throws InvalidOperationException when
 * CryptoOps.Verify rejects the data.
 */
using System;

internal sealed class KeyBlock2 : FlaggedEquatable
{
    public static readonly int KeyLength = 32;

    public static readonly int DigestLength = 32;

    private readonly byte[] key = new byte[KeyLength];

    public KeyBlock2(RandomSource3 random)
        : base(true)
    {
        CryptoOps.GenerateKey(random, key);
    }

    public KeyBlock2(byte[] buffer, int offset)
        : base(true)
    {
        // The buffer needs at least 32 bytes after offset, or Array.Copy throws.
        Array.Copy(buffer, offset, key, 0, KeyLength);
    }

    public KeyBlock2(System.IO.Stream stream)
        : base(true)
    {
        #region Validate
        if (KeyLength != StreamHelpers.ReadInto(stream, key))
        {
            throw new System.IO.EndOfStreamException(StringPool.Lookup(-188370944));
        }
        #endregion
    }

    public void CopyKeyTo(byte[] buffer, int offset)
    {
        Array.Copy(key, 0, buffer, offset, KeyLength);
    }

    public byte[] GetKeyCopy()
    {
        return ByteUtil.Clone(this.key);
    }

    public KeyHandle2 GetKeyHandle()
    {
        byte[] handleBytes = new byte[32];
        CryptoOps.DerivePublicKey(key, 0, handleBytes, 0);
        return new KeyHandle2(handleBytes, 0);
    }

    public void VerifySignature(KeyHandle2 handle, byte[] data, int offset)
    {

        byte[] handleBytes = new byte[32];
        handle.CopyTo(handleBytes, 0);
        if (!CryptoOps.Verify(key, 0, handleBytes, 0, data, offset))
        {
            throw new InvalidOperationException(StringPool.Lookup(-188370690));
        }
    }
}
