/*
 * Pairs an algorithm key with a key size and turns the pair into a CryptoStreamFactory. The
 * one-argument constructor takes its size from a static table of six keys: three CipherSuites
 * entries and three WellKnownNames entries, mapped to 128, 192 and 256.
 */
using System.Collections.Generic;

internal sealed class KeySizeFactory
{
    private static readonly IDictionary<ResourceKey2, int> DefaultKeySizes;

    private readonly ResourceKey2 algorithm;

    private readonly int keySize;

    static KeySizeFactory()
    {
        DefaultKeySizes = new Dictionary<ResourceKey2, int>();
        DefaultKeySizes[CipherSuites.dwpo] = 128;
        DefaultKeySizes[CipherSuites.dwpx] = 192;
        DefaultKeySizes[CipherSuites.dwqg] = 256;
        DefaultKeySizes[WellKnownNames.aouc] = 128;
        DefaultKeySizes[WellKnownNames.aoud] = 192;
        DefaultKeySizes[WellKnownNames.aoue] = 256;
    }

    public KeySizeFactory(ResourceKey2 algorithmKey)
        :this(algorithmKey, GetDefaultKeySize(algorithmKey))
    {
    }

    public KeySizeFactory(ResourceKey2 algorithmKey, int size)
    {
        algorithm = algorithmKey;
        keySize = size;
    }

    private static int GetDefaultKeySize(ResourceKey2 algorithmKey)
    {
        // Any key not in the table gets -1. For example, CipherSuites.dwpx gives 192, and an
        // unlisted key passes -1 on to CryptoStreamFactory unchanged.
        if (!DefaultKeySizes.TryGetValue(algorithmKey, out var value))
        {
            return -1;
        }
        return value;
    }

    public IStyledNode CreateKey()
    {
        return new CryptoStreamFactory(algorithm, keySize, null);
    }
}
