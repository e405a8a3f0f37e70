/*
 * Wraps a content key under a configured key and packages the wrapped bytes with a spec and an
 * algorithm descriptor. SetAlgorithmName must be called before SetKey, because SetKey immediately
 * builds the CertificateChain from the current name and key size, and a later name change does not
 * rebuild it. Convert looks up a wrapper by the chain's certificate id, initialises it with true
 * and the wrapping key plus random source, wraps the raw key bytes, and returns them in a
 * QuadrupleSequence with _spec and the chain.
 */
using System;

internal sealed class KeyWrapConverter : IConverter2
{
    private KeyParameter _key;

    private string _algorithmName;

    private CompositeSpec _spec;

    private CertificateChain _algorithm;

    internal KeyWrapConverter()
    {
    }

    internal void SetSpec(CompositeSpec value)
    {
        _spec = value;
    }

    internal void SetKey(KeyParameter value)
    {
        _key = value;
        _algorithm = CreateAlgorithm(_algorithmName, _key);
    }

    internal void SetAlgorithmName(string value)
    {
        _algorithmName = value;
    }

    public EncryptionResult Convert(KeyParameter contentKey, RandomSource3 random)
    {
        byte[] keyBytes = contentKey.GetKeyBytes();
        IStreamCodec2 wrapper = CryptoFactory.CreateWrapper(_algorithm.GetCertificate().GetId());
        wrapper.Init(true, new CipherParameters2(_key, random));
        ByteSource2 wrappedKey = new ByteSequence(wrapper.Wrap(keyBytes, 0, keyBytes.Length));
        return new EncryptionResult(new QuadrupleSequence(_spec, _algorithm, wrappedKey));
    }

    private static CertificateChain CreateAlgorithm(string algorithmName, KeyParameter key)
    {
        // Names are compared against looked-up strings in a fixed order; the first match wins, and
        // a name matching none throws ArgumentException at the end.
        if (TypeNameFormatter2.Matches(algorithmName, StringTable2.Lookup(-2076455742)))
        {
            return new CertificateChain(Algorithms.PrimaryWrap, EmptyBufferFactory.Instance);
        }
        if (TypeNameFormatter2.Matches(algorithmName, StringTable2.Lookup(-2076455688)))
        {
            return new CertificateChain(Algorithms.SecondaryWrap, new HeaderBlock(58));
        }
        if (TypeNameFormatter2.Matches(algorithmName, StringTable2.Lookup(-2076846778)))
        {
            // Key size in bits picks the variant: a GetKeyLength of 24 gives 192 and KeyWrap192,
            // while any size other than 128, 192 or 256 throws ArgumentException.
            int num = key.GetKeyLength() * 8;
            ResourceKey2 keyWrapAlgorithm = (num) switch
            {
                128 => (ResourceKey2)CipherSuites.KeyWrap128,
                192 => (ResourceKey2)CipherSuites.KeyWrap192,
                256 => (ResourceKey2)CipherSuites.KeyWrap256,
                _ => throw new ArgumentException(StringTable2.Lookup(-2077992531)),
            };
            return new CertificateChain(keyWrapAlgorithm);
        }
        if (TypeNameFormatter2.Matches(algorithmName, StringTable2.Lookup(-2077992504)))
        {
            return new CertificateChain(KeyRegistry.DefaultKeyWrap);
        }
        if (TypeNameFormatter2.Matches(algorithmName, StringTable2.Lookup(-2077992507)))
        {
            // Same size rule as above, mapped to a different set of algorithm keys.
            int num = key.GetKeyLength() * 8;
            ResourceKey2 keyWrapAlgorithm = (num) switch
            {
                128 => (ResourceKey2)WellKnownNames.FourthName,
                192 => (ResourceKey2)WellKnownNames.FifthName,
                256 => (ResourceKey2)WellKnownNames.SixthName,
                _ => throw new ArgumentException(StringTable2.Lookup(-2077992458)),
            };
            return new CertificateChain(keyWrapAlgorithm);
        }
        throw new ArgumentException(StringTable2.Lookup(-2077992940));
    }
}
