/*
 * A signing and verifying base whose subclasses supply the core algorithm. Every operation goes
 * through CreateTransform, which wraps that algorithm in a DigestSigner and initializes it.
 * Encrypt and Verify use a DefaultCipherAlgorithm digest over a fixed slice of the data. Derive
 * and DeriveKey use a Sha1Hasher and return the initialized writer for the caller to feed. The
 * flags object is cast to ICipherParameters, so a FlagHolder that does not implement it throws
 * InvalidCastException.
 */
using System;

internal abstract class CipherBase3 : IEncryptor
{
    public abstract bool IsValid(FlagHolder flags);

    protected abstract SignerBase2 CreateAlgorithm();

    public virtual byte[] Encrypt(RandomSource2 random, FlagHolder flags, byte[] data)
    {
        IBufferWriter3 writer = CreateTransform(new DefaultCipherAlgorithm(), true, new RandomPair((ICipherParameters)flags, random));
        // Only the 20 bytes starting at offset 16 of data are fed to the signer; the rest of the
        // array is ignored.
        writer.BlockUpdate(data, 16, 20);
        return writer.Buffer;
    }

    public bool Verify(byte[] signature, FlagHolder flags, byte[] data)
    {
        IBufferWriter3 writer = CreateTransform(new DefaultCipherAlgorithm(), false, (ICipherParameters)flags);
        writer.BlockUpdate(data, 16, 20);
        return writer.Verify(signature);
    }

    public virtual IBufferWriter3 Derive(RandomSource2 random, FlagHolder flags)
    {
        return CreateTransform(new Sha1Hasher(), true, new RandomPair((ICipherParameters)flags, random));
    }

    public virtual IBufferWriter3 DeriveKey(FlagHolder flags)
    {
        return CreateTransform(new Sha1Hasher(), false, (ICipherParameters)flags);
    }

    protected virtual IBufferWriter3 CreateTransform(IByteStream digest, bool forSigning, ICipherParameters parameters)
    {
        IBufferWriter3 writer = new DigestSigner(CreateAlgorithm(), digest);
        writer.Initialize(forSigning, parameters);
        return writer;
    }
}
