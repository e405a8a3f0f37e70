/*
 * Builds cipher streams. A decoder is initialized with a key and wrapped with an initialization
 * vector and a sampler sized to its block in bits. The result is handed to a CryptoStream2
 * together with the random source. A vector set through SetInitVector, or generated on the first
 * CreateCipherStream call, is stored and reused by every later call.
 */
using System;

internal sealed class CipherStreamFactory2
{
    private readonly RandomSource mRandom;
    private IRandomSourceFactory mSamplerFactory;
    private byte[] mInitVector;

    public CipherStreamFactory2()
        : this(ObjectFactory.CreateDefault(), false)
    {
    }

    public CipherStreamFactory2(RandomSource random, bool flag)
    {
        if (random == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246142951));
        }

        this.mRandom = random;
        this.mSamplerFactory = new DefaultTransform(this.mRandom, flag);
    }

    public CipherStreamFactory2(IRandomSourceFactory samplerFactory)
    {
        this.mRandom = null;
        this.mSamplerFactory = samplerFactory;
    }

    public CipherStreamFactory2 SetInitVector(byte[] initVector)
    {
        this.mInitVector = initVector;
        return this;
    }

    public CryptoStream2 CreateCipherStream(IStreamDecoder decoder, KeyMaterial6 key, bool flag)
    {
        if (this.mInitVector == null)
        {
            // A generated vector is decoder.Size() bytes long, with a seed in its first eight
            // bytes and zeros after them; e.g. Size() 16 gives 16 bytes and a 128-bit sampler.
            this.mInitVector = new byte[decoder.Size()];
            ByteWordConverter.WriteUInt64((ulong)SeedSource.NextSeed(), this.mInitVector, 0);
        }

        decoder.Initialize(true, key);
        return new CryptoStream2(this.mRandom, new CipherWrapper(decoder, this.mInitVector, this.mSamplerFactory.CreateSampler(decoder.Size() * 8)), flag);
    }
}
