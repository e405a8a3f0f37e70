/*
 * Derives key bytes from keyMaterial and initVector by repeated digests and wraps them as cipher
 * parameters. The Create methods take sizes in bits and divide them by 8 with truncation, so 12
 * bits give 1 byte.
 */
using System;

internal sealed class KeyFactory : ByteCodec2
{
    private readonly BlockCipher _hash = new DigestCipher();

    public KeyFactory()
    {
    }

    public override void SetKeyData(byte[] key, byte[] iv, int num)
    {
        // The num argument is ignored, and 1 is always passed on.
        base.SetKeyData(key, iv, 1);
    }

    public void TransformDefault(byte[] key, byte[] iv)
    {
        base.SetKeyData(key, iv, 1);
    }

    private byte[] KeyGeneration(int size)
    {
        var hashedData = new byte[_hash.Length()];

        var key = new byte[size];
        var n = 0;

        // Each round digests keyMaterial and then initVector and takes up to one digest length.
        // Later rounds feed the previous digest in first. For example, a 20-byte digest and a size
        // of 32 give 20 bytes, then 12 from the second round.
        while (true)
        {
            _hash.WriteBytes(keyMaterial, 0, keyMaterial.Length);
            _hash.WriteBytes(initVector, 0, initVector.Length);
            _hash.CopyTo(hashedData, 0);

            var count = size > hashedData.Length ? hashedData.Length : size;

            Array.Copy(hashedData, 0, key, n, count);
            n += count;

            size -= count;
            // A size of 0 still runs one round and returns an empty key.
            if (size == 0)
            {
                break;
            }

            _hash.Flush();
            _hash.WriteBytes(hashedData, 0, hashedData.Length);
        }

        return key;
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override CipherParameters CreateFromSize(int aa)
    {
        return CreateByIndex(aa);
    }

    public override CipherParameters CreateFromNameAndSize(string algName, int a)
    {
        a /= 8;
        var seed = KeyGeneration(a);
        return BlockSplitter.CreateParameters(algName, seed, 0, a);
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override CipherParameters CreateFromRange(int aa, int dd)
    {
        var a = aa / 8;
        var d = dd / 8;
        // Derives one seed of a + d bytes. Its first a bytes become the key, and the seed with
        // offset a and length d goes to CascadeStream.
        var seed = KeyGeneration(a + d);
        return new CascadeStream(new KeyBytes(seed, 0, a), seed, a, d);
    }

    public override CipherParameters CreateFromNameAndRange(string string1, int d, int e)
    {
        var b = d / 8;
        var c = e / 8;
        var seed = KeyGeneration(b + c);
        return new CascadeStream(BlockSplitter.CreateParameters(string1, seed, 0, b), seed, b, c);
    }

    public override CipherParameters CreateByIndex(int algorithm)
    {
        var j = algorithm / 8;
        return new KeyBytes(KeyGeneration(j), 0, j);
    }
}
